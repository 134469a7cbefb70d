using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor
{
	/// <summary>
	/// Checks and installs the strategy platform's AutoX extension (the client of the remote API):
	/// the copy shipped beside the program against the one in the platform's folder.
	/// </summary>
	public static class TSExtInstaller
	{
		public enum ValidationResult
		{
			OK,
			TradeStationNotFound,
			InvalidTORLAFEN,
			OldVersion
		}

		/// <summary>The extension's file, shipped beside the program.</summary>
		public const string ExtensionFile = "AutoXClient.exe";

		const string TradeStationKey = @"Software\TradeStation Technologies\TradeStation";

		static string ShippedExtension
		{
			get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ExtensionFile); }
		}

		/// <summary>The platform's installation folder as the platform registers it; null if none.</summary>
		static string TradeStationFolder
		{
			get
			{
				foreach (RegistryKey root in new RegistryKey[] { Registry.CurrentUser, Registry.LocalMachine })
				{
					try
					{
						using (RegistryKey key = root.OpenSubKey(TradeStationKey))
						{
							string path = key != null ? key.GetValue("InstallDir") as string : null;
							if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
								return path;
						}
					}
					catch (Exception) { }
				}
				return null;
			}
		}

		public static ValidationResult Check()
		{
			if (!File.Exists(ShippedExtension))
				return ValidationResult.InvalidTORLAFEN;
			string folder = TradeStationFolder;
			if (folder == null)
				return ValidationResult.TradeStationNotFound;
			string installed = Path.Combine(folder, ExtensionFile);
			if (!File.Exists(installed) || Version(installed) < Version(ShippedExtension))
				return ValidationResult.OldVersion;
			return ValidationResult.OK;
		}

		static Version Version(string file)
		{
			return new Version(FileVersionInfo.GetVersionInfo(file).FileVersion ?? "0.0");
		}

		public static void InstallWithConfirmation()
		{
			string folder = TradeStationFolder;
			if (folder == null || !File.Exists(ShippedExtension))
				return;
			if (!MessageDialog.Confirm(string.Format("Install AutoX Extension into {0}?", folder), "AutoX Extension", true))
				return;
			try
			{
				File.Copy(ShippedExtension, Path.Combine(folder, ExtensionFile), true);
				MessageDialog.Alert("AutoX Extension has been installed", "AutoX Extension", false);
			}
			catch (Exception e)
			{
				MessageDialog.Alert("Cannot install AutoX Extension: " + e.Message, "AutoX Extension", false);
			}
		}
	}
}

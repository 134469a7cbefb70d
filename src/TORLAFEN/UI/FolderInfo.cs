/*
 * Builds per-user data folder paths for the application. Once InitializeProfileFolders has set the
 * company\title\type subpath, both properties put it under the matching special folder. Before
 * that call, both return the executable's directory. Every path ends with a backslash.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	public class FolderInfo
	{
		public FolderInfo() { }
		public static void InitializeProfileFolders(String appTitle, String appType, String companyName)
		{
			// Any null or empty part throws, so the subpath is either unset or holds all three
			// parts, and a failed call leaves the previous subpath in place.
			if (String.IsNullOrEmpty(appTitle) || String.IsNullOrEmpty(appType) || String.IsNullOrEmpty(companyName))
				throw new ArgumentNullException();
			_appFolderPart = companyName + "\\" + appTitle + "\\" + appType + "\\";
		}
		private static String _appFolderPart = String.Empty;
		public static String AppDataFolder { get { return GetFolderPath(Environment.SpecialFolder.ApplicationData); } }
		public static String AppLocalDataFolder { get { return GetFolderPath(Environment.SpecialFolder.LocalApplicationData); } }
		private static String GetFolderPath(Environment.SpecialFolder specialFolder)
		{
			if (String.IsNullOrEmpty(_appFolderPart))
				return Path.GetDirectoryName(Application.ExecutablePath) + "\\";
			return Environment.GetFolderPath(specialFolder) + "\\" + _appFolderPart;
		}
	}
}

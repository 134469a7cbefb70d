/*
 * Tracks installed versions in the current user's registry to find the version to fall back to.
 * Update compares the running version with the stored CurrentVersion and, when they differ,
 * records the change in a semicolon-separated PreviousVersion history. Get then returns the last
 * entry of that history. The result sits in a static field, so every instance shares it, and Get
 * returns null until some Update succeeds.
 */
using System;
using Microsoft.Win32;
using TORLAFEN.API.UI.Plugins;

namespace TORLAFEN.API.UI
{
	public class UpdateLastGoodVersion : IUpdateLastGoodVersion, IGetLastGoodVersion
	{
		private readonly IGetCurrentVersion _getCurrentVersion;
		private static string _lastGoodVersion = null;

		public UpdateLastGoodVersion(IGetCurrentVersion getCurrentVersion)
		{
			if(null == getCurrentVersion)
				throw new ArgumentNullException("getCurrentVersion");

			_getCurrentVersion = getCurrentVersion;
		}

		public string Get()
		{
			return _lastGoodVersion;
		}

		public void Update()
		{
			string currentVersion = GetCurrentVersion();
			try
			{
                RegistryKey appClientKey = Registry.CurrentUser.OpenSubKey(Plugins.Plugins.AppClientRegistryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
				if(null == appClientKey)
				{
                    appClientKey = Registry.CurrentUser.CreateSubKey(Plugins.Plugins.AppClientRegistryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
				}
				string savedVersion = GetCleared((string)appClientKey.GetValue("CurrentVersion"));
				string versionHistory = GetCleared((string)appClientKey.GetValue("PreviousVersion"));
				if(currentVersion != savedVersion)
				{
					appClientKey.SetValue("CurrentVersion", currentVersion);
					// Example: with history "1.0;1.1", saved "1.2" and current "1.1", the current
					// version equals the last entry. This is a step back, so "1.1" is removed and
					// "1.0" is left. With history "1.0", saved "1.1" and current "1.2", "1.1" is
					// appended instead.
					if(currentVersion != GetLastInHistory(versionHistory))
					{
						versionHistory = string.IsNullOrEmpty(versionHistory) ? savedVersion: versionHistory + ";" + savedVersion;
					}
					else
					{
						versionHistory = GetHistoryWithoutLast(versionHistory);
					}
					appClientKey.SetValue("PreviousVersion", versionHistory);
				}
				_lastGoodVersion = GetLastInHistory(versionHistory);
				return;

			}
			catch(System.Security.SecurityException )
			{}
			catch(UnauthorizedAccessException )
			{}
			// Reached only after a registry security error was swallowed, in which case the last
			// good version keeps its earlier value.
			Log.WriteLine(Severity.Error, "Cannot check previous version from registry, security error");
		}

		private string GetCleared(string version)
		{
			// Null becomes an empty string, and spaces and semicolons are trimmed from both ends
			// before the value is compared or split.
			return (version??"").Trim(' ', ';');
		}

		private string GetLastInHistory(string versionHistoryStr)
		{
			int idx = versionHistoryStr.LastIndexOf(';');
			if(0 >= idx)
				return versionHistoryStr;
			return versionHistoryStr.Substring(idx + 1);
		}

		private string GetHistoryWithoutLast(string versionHistoryStr)
		{
			int idx = versionHistoryStr.LastIndexOf(';');
			if(0 >= idx)
				return "";
			return versionHistoryStr.Remove(idx);
		}

		internal string GetCurrentVersion()
		{
			return _getCurrentVersion.Get();
		}
	}
}

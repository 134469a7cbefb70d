/*
 * Fetches plugin update information for the current API version, offers the user a rollback of the
 * plugins that need one, and otherwise disables them. An UpdateManager is created per check and
 * disposed at the end. A WebException during the fetch loops on a Retry/Exit prompt. Check returns
 * false only when no plugin list was obtained without an exception; every other outcome, including
 * caught exceptions, returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.API.UI.UpdateManager;
using TORLAFEN.UI;
using Release = TORLAFEN.API.UI.Plugins.Plugins;

namespace TORLAFEN.API.UI
{
	public class CheckPluginsRollback : ICheckPluginsRollback
	{
		private readonly ICreateUpdateManager _createUpdateManager;
		private readonly IGetCurrentVersion _getCurrentVersion;
		private readonly IShowRollbackPluginsAlert _showRollbackPluginsAlert;
		private readonly ICreateUpdateJob _createUpdateJob;
		private readonly IGetPluginsForRollback _getPluginsForRollback;
		private readonly ICreateUpdateDialog _createUpdateDialog;

		public CheckPluginsRollback(ICreateUpdateManager createUpdateManager, IGetCurrentVersion getCurrentVersion,
			IShowRollbackPluginsAlert showRollbackPluginsAlert, ICreateUpdateJob createUpdateJob, IGetPluginsForRollback getPluginsForRollback,
            ICreateUpdateDialog createUpdateDialog)
		{
			if (createUpdateManager == null) throw new ArgumentNullException("createUpdateManager");
			if (getCurrentVersion == null) throw new ArgumentNullException("getCurrentVersion");
			if (showRollbackPluginsAlert == null) throw new ArgumentNullException("showRollbackPluginsAlert");
			if (createUpdateJob == null) throw new ArgumentNullException("createUpdateJob");
			if (getPluginsForRollback == null) throw new ArgumentNullException("getPluginsForRollback");
		    if (createUpdateDialog == null) throw new ArgumentNullException("createUpdateDialog");

		    _createUpdateManager = createUpdateManager;
			_getCurrentVersion = getCurrentVersion;
			_showRollbackPluginsAlert = showRollbackPluginsAlert;
			_createUpdateJob = createUpdateJob;
			_getPluginsForRollback = getPluginsForRollback;
		    _createUpdateDialog = createUpdateDialog;
		}

	    public bool Check()
		{
			return NormalCheck();
		}

		private bool NormalCheck()
		{
			try
			{
				using (var updateManager = _createUpdateManager.Create())
				{
					string apiVersion = _getCurrentVersion.Get();
					Maybe<PluginUpdateInfoResult> pluginUpdates = GetPluginUpdateInfoResult(updateManager, apiVersion);

					if (!pluginUpdates.HasValue)
					{
						return false;
					}

					// Narrows the server list to plugins needing rollback; an empty result returns
					// true with no prompt.
					IList<PluginUpdateInfo> plugins = _getPluginsForRollback.Get(pluginUpdates.Value.PluginUdateList);
					if (plugins.Count > 0)
					{
						// If the user accepts the alert, one rollback job per plugin goes into an
						// update dialog. A dialog that closes without ShouldExit returns true and
						// skips the disabling below.
						if (_showRollbackPluginsAlert.Show(plugins, apiVersion, false))
						{
							IEnumerable<UpdateJob> rollbackJobs = Tools.Select(plugins,
								info => _createUpdateJob.CreatePluginRollbackJob(info.UpdateInfo, info.PluginInfo));
							using (UpdateDialog dialog = _createUpdateDialog.Create(Maybe<UpdateJob>.None, Tools.AsList(rollbackJobs), new List<UpdateJob>()))
							{
								dialog.ShowDialog();
								if (!dialog.ShouldExit)
								{
									return true;
								}
							}
						}

						// Reached when the user declines the rollback or the dialog sets
						// ShouldExit; every listed plugin is then marked outdated by its client
						// id.
						MessageDialog.Alert(OwnerStyle.TORLAFEN, Resources.Localize("Incompatible plugins will be disabled."), true);

						foreach (PluginUpdateInfo plugin in plugins)
						{
							Release.OutdatedPlugin(plugin.PluginInfo.ClientId);
						}
					}
				}
			}
			catch (Exception)
			{
			}

		    return true;
		}

        private static Maybe<PluginUpdateInfoResult> GetPluginUpdateInfoResult(UpdateManager.UpdateManager updateManager, string currentVersion)
		{
			// Repeats until the list is fetched or the user picks Exit. Only WebException triggers
			// the prompt; other exceptions pass to NormalCheck.
			while (true)
			{
				try
				{
					PluginUpdateInfoResult result = updateManager.GetPluginList(Global.Labeling.BrandID, Global.Labeling.ClientTypeID,
						"3.5", currentVersion);

					return result.ToMaybe();
				}
				catch (WebException)
				{
					// Confirm returns false for Exit, which breaks out of the loop and yields
					// None.
					if (!MessageDialog.Confirm(OwnerStyle.TORLAFEN, "An internet connection is required in order to proceed. Please check your internet connection.",
						"Network Error", "Retry", "Exit"))
					{
						break;
					}
				}
			}

			return Maybe<PluginUpdateInfoResult>.None;
		}
	}
}

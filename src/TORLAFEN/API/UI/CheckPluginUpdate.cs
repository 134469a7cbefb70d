/*
 * Fetches the plugin list for the current entry version from the update web service while a splash
 * is shown, then opens the plugin update dialog. Answering Yes there runs the new-plugin check. A
 * null response or a null plugin list becomes None and leads to a fixed alert instead of the
 * dialog. Any exception is shown as an alert, and the finally block hides the splash in every
 * case.
 */
using System;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.Dialogs;
using TORLAFEN.API.UI.UpdateManager;
using TORLAFEN.UI;


namespace TORLAFEN.API.UI
{
    public class CheckPluginUpdate : ICheckPluginUpdate
    {
        private readonly IGetCurrentVersion _getCurrentVersion;
        private readonly ICheckNewPlugins _checkNewPlugins;
        private readonly ICreatePluginsUpdateDialog _createPluginsUpdateDialog;


        public CheckPluginUpdate(IGetCurrentVersion getCurrentVersion, ICheckNewPlugins checkNewPlugins, ICreatePluginsUpdateDialog createPluginsUpdateDialog)
        {
            if (getCurrentVersion == null)
            {
                throw new ArgumentNullException("getCurrentVersion");
            }
            if (checkNewPlugins == null)
            {
                throw new ArgumentNullException("checkNewPlugins");
            }
            if (createPluginsUpdateDialog == null)
            {
                throw new ArgumentNullException("createPluginsUpdateDialog");
            }

            _getCurrentVersion = getCurrentVersion;
            _checkNewPlugins = checkNewPlugins;
            _createPluginsUpdateDialog = createPluginsUpdateDialog;
        }


        public void Check()
        {
            try
            {
                UpdateDialogSplash.ShowSplash();

                // The dialog opens inside the try, so the finally block hides the splash only
                // after ShowPluginsUpdateDialog returns.
                GetPluginUpdateInfoResult().Match(
                    ShowPluginsUpdateDialog,
                    () => MessageDialog.Alert(OwnerStyle.WindowManager, "Couldn't get plugin updates."));
            }
            catch (Exception ex)
            {
                MessageDialog.AlertExceptionMessage(OwnerStyle.WindowManager, ex, false);
            }
            finally
            {
                UpdateDialogSplash.HideSplash();
            }
        }


        Maybe<PluginUpdateInfoResult> GetPluginUpdateInfoResult()
        {
            var pluginUpdateInfoResult = GetUpdateManager().GetPluginList(0,
                Global.Labeling.ClientTypeID, "3.5",
                GetCurrentVersion());

            // The response and its plugin list must both be non-null; if either is null, the
            // result is None.
            return (pluginUpdateInfoResult == null) || (pluginUpdateInfoResult.PluginUdateList == null)
                ? Maybe<PluginUpdateInfoResult>.None
                : pluginUpdateInfoResult.ToMaybe();
        }


        void ShowPluginsUpdateDialog(PluginUpdateInfoResult pluginUpdateInfoResult)
        {
            using (var pluginsUpdateDialog = _createPluginsUpdateDialog.Create(pluginUpdateInfoResult))
            {
                // Only a Yes result triggers the new-plugin check; the using block disposes the
                // dialog in either case.
                if (pluginsUpdateDialog.ShowDialog() == DialogResult.Yes)
                {
                    _checkNewPlugins.Check();
                }
            }
        }


        UpdateManager.UpdateManager GetUpdateManager()
        {
            // A new service client is built on every call, pointed at the configured web server
            // URL.
            return new UpdateManager.UpdateManager { Url = LoginSettings._WebServerUrl + "/UpdateManager/UpdateManager.asmx" };
        }


        string GetCurrentVersion()
        {
            return _getCurrentVersion.Get();
        }
    }
}

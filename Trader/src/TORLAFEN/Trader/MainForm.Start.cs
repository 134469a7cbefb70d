using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORLAFEN.API.UI;
using TORLAFEN.DalraTor;
using TORLAFEN.Trader.Dialogs;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// The form's start and end: log on, the configuration loaded at the start and saved at the
    /// end, and the current workspace in the status bar.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// The global settings, under the name the form's code reads them by.
        /// </summary>
        private static GlobalConfig GlobalConfig
        {
            get { return Global.GlobalConfig; }
        }

        /// <summary>
        /// Asks for the user name and password and logs on with them; the client's events do the
        /// rest. Nothing happens when the user cancels or a connection is already open.
        /// </summary>
        private void Connect()
        {
            if (!_torlafenClient.ConnectionClosed)
                return;

            LoginSettings settings = Global.LoginSettings;
            using (var dialog = new LogonDialog(settings))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                Global.LoggedUserName = dialog.UserName;
                Global.LoggedUserPassword = dialog.Password;
                _torlafenClient.Connect(settings.ServerHost, settings.ServerPort, dialog.UserName, dialog.Password);
            }
        }

        private ConfigurationLoaderSetting ConfigurationSetting
        {
            get
            {
                return new ConfigurationLoaderSetting
                {
                    Storage = UIGlobal.Storage,
                    DefaultXml = DefaultXMLResource,
                    VersionedConfigFile = Config.Instance.VersionedConfigFile,
                    VersionedConfigFolder = Config.Instance.VersionedConfigFolder
                };
            }
        }

        /// <summary>
        /// Loads the user's settings and layout: the user's file, else the file beside the
        /// program, else the newest saved copy, else the defaults.
        /// </summary>
        private void LoadConfiguration()
        {
            try
            {
                new ConfigurationLoader(ConfigurationSetting).Load(Config.Instance.StorageFilename, Config.Instance.AlternativeStorageFilename, true);
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(this, "Cannot load the configuration: {0}", ex.Message + Environment.NewLine + Resources.Localize(ConfigAccessErrorSuffix));
            }
        }

        /// <summary>
        /// Writes the settings and layout to the user's file and a copy for this version. With
        /// saveWorkspace the open workspace file is saved too when the user asked for that at
        /// close.
        /// </summary>
        private void SaveConfiguration(bool saveWorkspace)
        {
            if (saveWorkspace && GlobalConfig.WorkspacesSaveAtClose && WorkspaceHandlers.Instance.ShouldBeSaveExternally)
                WorkspaceHandlers.Instance.SaveWorkspace(false);

            try
            {
                UIGlobal.Storage.Save(Config.Instance.StorageFilename);
                UIGlobal.Storage.Save(Config.Instance.VersionedConfigFile);
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(this, "Cannot save the configuration: {0}", ex.Message + Environment.NewLine + Resources.Localize(ConfigAccessErrorSuffix));
            }
        }

        private void Instance_WorkspaceChanged(object sender, EventArgs e)
        {
            OnWorkspaceChanged();
        }

        /// <summary>
        /// Shows the current workspace's name in the status bar, its path in the tip.
        /// </summary>
        private void OnWorkspaceChanged()
        {
            WorkspaceHandlers handlers = WorkspaceHandlers.Instance;
            if (handlers.ShouldBeSaveExternally)
            {
                lbCurrentWorkspace.Text = Path.GetFileNameWithoutExtension(handlers.CurrentFilename);
                lbCurrentWorkspace.ToolTipText = handlers.CurrentFilename;
            }
            else
            {
                lbCurrentWorkspace.Text = Resources.Localize(handlers.IsDefault ? "Default workspace" : "New workspace");
                lbCurrentWorkspace.ToolTipText = string.Empty;
            }
        }

        /// <summary>
        /// The status bar shows whether the TradeStation link captures the strategies' messages.
        /// </summary>
        private void TS_ActivationChanged(bool active)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(TS_ActivationChanged), active);
                return;
            }
            lbAutoX.Image = imgTrafficLights.Images.Count > 2 ? imgTrafficLights.Images[active ? "green" : "red"] : lbAutoX.Image;
            lbAutoX.ToolTipText = Resources.Localize(active ? "TradeStation link is active" : "TradeStation link is not active");
        }

        private void StrategyManager_OnExecutionSideConfirmed(object sender, EventArgs e)
        {
            RefreshStrategiesDisclaimer();
        }

        /// <summary>
        /// The form is at least as large as the workspace's panels need.
        /// </summary>
        public void UpdateMinSize()
        {
            Size min = workspaceContainer.MinimumSize;
            MinimumSize = new Size(min.Width + Width - ClientSize.Width,
                min.Height + menuStrip1.Height + statusStrip1.Height + Height - ClientSize.Height);
        }

        /// <summary>
        /// The panels are shut down (a Turbo Order row keeps its edits so), the settings saved, the
        /// connection closed and the remote API stopped as the program ends;
        /// the floating windows go with the main window (Mono's forms don't dispose the forms they own,
        /// whose controls it would otherwise finalize after the fonts).
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (!DesignMode)
            {
                ViewManager.Manager.Shutdown();
                SaveConfiguration(true);
                WorkspaceHandlers.Instance.WorkspaceChanged -= Instance_WorkspaceChanged;
                _torlafenClient.Disconnect();
                RemoteHost.Instance.Enabled = false;
                foreach (DockForm form in DockForm.OpenedForms.ToArray())
                    form.Dispose();
            }
            base.OnFormClosed(e);
        }
    }
}

using System;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// Tells the user that the connection dropped and is being got back; Cancel stops the
    /// reconnecting. When the login settings say not to reconnect, the client stops at once.
    /// </summary>
    internal class AutoReconnectingDialog : Form
    {
        /// <summary>
        /// The one dialog that Show and Hide share. It is built again once it has been disposed.
        /// </summary>
        private static AutoReconnectingDialog _instance;

        private AutoReconnectingDialog()
        {
            Text = UIGlobal.Labeling != null ? UIGlobal.Labeling.AppTitle : string.Empty;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            panel.Controls.Add(new Label { Text = Resources.Localize("The connection to the server was lost. Reconnecting..."), AutoSize = true });
            var cancel = new Button { Name = "btnCancel", Text = Resources.Localize("Cancel"), Anchor = AnchorStyles.Right };
            // This Hide() is the static one below, so it acts on _instance.
            cancel.Click += (sender, e) =>
            {
                TORLAFENClient.Global.Disconnect();
                Hide();
            };
            panel.Controls.Add(cancel);
            Controls.Add(panel);
            CancelButton = cancel;
        }

        /// <summary>
        /// Hides Form.Show. Reaching the base Show therefore needs the cast to Form.
        /// </summary>
        public static new void Show()
        {
            // With auto-reconnect off, the client disconnects and no dialog appears.
            if (!Global.LoginSettings.AutoReconnect)
            {
                TORLAFENClient.Global.Disconnect();
                return;
            }
            if (_instance == null || _instance.IsDisposed)
                _instance = new AutoReconnectingDialog();
            // Repeated Show calls while reconnecting leave the visible dialog alone.
            if (!_instance.Visible)
                ((Form)_instance).Show(UIGlobal.MainForm);
        }

        public static new void Hide()
        {
            if (_instance != null && !_instance.IsDisposed && _instance.Visible)
                ((Form)_instance).Hide();
        }
    }
}

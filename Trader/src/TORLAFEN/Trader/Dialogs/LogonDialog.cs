using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI;
using TORLAFEN.UI;

namespace TORLAFEN.Trader.Dialogs
{
    /// <summary>
    /// Asks for the user name and password, and for the trading server's host and port, which it
    /// keeps in the login settings.
    /// </summary>
    public class LogonDialog : Form
    {
        private readonly LoginSettings _settings;
        private readonly TextBox _userName = new TextBox { Name = "tbUserName" };
        private readonly TextBox _password = new TextBox { Name = "tbPassword", UseSystemPasswordChar = true };
        private readonly TextBox _serverHost = new TextBox { Name = "tbServerHost" };
        /// <summary>
        /// The range 1 to 65535 matches valid TCP ports.
        /// </summary>
        private readonly NumericUpDown _serverPort = new NumericUpDown { Name = "nudServerPort", Minimum = 1, Maximum = 65535 };
        private readonly CheckBox _autoReconnect = new CheckBox { Name = "cbAutoReconnect", AutoSize = true };

        public LogonDialog(LoginSettings settings)
        {
            // The dialog writes back into this same object when OK is accepted.
            _settings = settings;

            Text = Resources.Localize("Log On");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8), Dock = DockStyle.Fill };
            AddRow(table, "User name:", _userName);
            AddRow(table, "Password:", _password);
            AddRow(table, "Server:", _serverHost);
            AddRow(table, "Port:", _serverPort);
            _autoReconnect.Text = Resources.Localize("Reconnect automatically");
            table.Controls.Add(_autoReconnect);
            table.SetColumnSpan(_autoReconnect, 2);

            var ok = new Button { Name = "btnOK", Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "btnCancel", Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;

            _userName.Text = settings.LastUserName;
            _serverHost.Text = settings.ServerHost;
            // Setting NumericUpDown.Value outside Minimum..Maximum throws, so the stored port is
            // clamped first. A stored 0 shows as 1, and 70000 shows as 65535.
            _serverPort.Value = Math.Max(_serverPort.Minimum, Math.Min(_serverPort.Maximum, settings.ServerPort));
            _autoReconnect.Checked = settings.AutoReconnect;
        }

        private static void AddRow(TableLayoutPanel table, string label, Control field)
        {
            field.Width = 180;
            table.Controls.Add(new Label { Text = Resources.Localize(label), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(field);
        }

        public string UserName
        {
            // The user name is trimmed, but the password is returned exactly as typed.
            get { return _userName.Text.Trim(); }
            set { _userName.Text = value; }
        }

        public string Password
        {
            get { return _password.Text; }
            set { _password.Text = value; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The user name is usually remembered, so the password is what is typed first.
            if (string.IsNullOrEmpty(_userName.Text))
                _userName.Focus();
            else
                _password.Focus();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cancel or the close box skips validation and leaves the settings unchanged.
            if (DialogResult != DialogResult.OK)
                return;
            // Both fields are checked after trimming, so whitespace alone counts as empty.
            if (UserName.Length == 0 || _serverHost.Text.Trim().Length == 0)
            {
                MessageDialog.AlertLocalized(this, "Please enter the user name and the server.");
                // Setting e.Cancel keeps the dialog open for a correction.
                e.Cancel = true;
                return;
            }
            // Settings are written only after the check passes, so a rejected OK saves nothing.
            // The password is never stored here.
            _settings.LastUserName = UserName;
            _settings.ServerHost = _serverHost.Text.Trim();
            _settings.ServerPort = (int)_serverPort.Value;
            _settings.AutoReconnect = _autoReconnect.Checked;
        }
    }
}

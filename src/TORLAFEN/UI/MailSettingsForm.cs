using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Edits the mail settings: the SMTP server the program sends through (host, port, SSL,
    /// log on), the sender, and the mail groups (a name and its addresses, ";"-separated).
    /// </summary>
    public class MailSettingsForm : DialogBase
    {
        private readonly MailSettings _settings;
        private readonly CheckBox chkSendMail = new CheckBox();
        private readonly TextBox tbSender = new TextBox();
        private readonly TextBox tbHost = new TextBox();
        private readonly NumericUpDown numPort = new NumericUpDown();
        private readonly CheckBox chkSSL = new CheckBox();
        private readonly CheckBox chkAuth = new CheckBox();
        private readonly TextBox tbUser = new TextBox();
        private readonly TextBox tbPassword = new TextBox();
        private readonly DataGridView dgGroups = new DataGridView();

        private MailSettingsForm(MailSettings settings)
        {
            _settings = settings;
            StoreParameters = false;
            InitializeComponent();
            chkSendMail.Checked = settings.SendMail;
            tbSender.Text = settings.Sender;
            tbHost.Text = settings.SmtpHost;
            numPort.Value = Math.Max(numPort.Minimum, Math.Min(numPort.Maximum, settings.SmtpPort));
            chkSSL.Checked = settings.SSL;
            chkAuth.Checked = settings.UseAuth;
            tbUser.Text = settings.Un;
            tbPassword.Text = settings.Pwd;
            foreach (MailGroup group in settings.Groups)
                dgGroups.Rows.Add(group.Name, group.Addresses);
        }

        /// <summary>
        /// True when the user confirmed; the settings then hold the changes.
        /// </summary>
        public static bool Edit(MailSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
            using (var form = new MailSettingsForm(settings))
                return form.ShowDialog() == DialogResult.OK;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            if (DialogResult != DialogResult.OK)
                return;
            _settings.SendMail = chkSendMail.Checked;
            _settings.Sender = tbSender.Text.Trim();
            _settings.SmtpHost = tbHost.Text.Trim();
            _settings.SmtpPort = (int)numPort.Value;
            _settings.SSL = chkSSL.Checked;
            _settings.UseAuth = chkAuth.Checked;
            _settings.Un = tbUser.Text;
            _settings.Pwd = tbPassword.Text;
            _settings.Groups.Clear();
            foreach (DataGridViewRow row in dgGroups.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string name = Convert.ToString(row.Cells[0].Value).Trim();
                if (name.Length > 0)
                    _settings.Groups.Add(new MailGroup { Name = name, Addresses = Convert.ToString(row.Cells[1].Value).Trim() });
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            int y = 10;
            chkSendMail.Text = Resources.Localize("Send mail");
            chkSendMail.AutoSize = true;
            chkSendMail.Location = new Point(10, y);
            Controls.Add(chkSendMail);
            y += 28;
            AddRow(Resources.Localize("Sender:"), tbSender, ref y);
            AddRow(Resources.Localize("SMTP host:"), tbHost, ref y);
            numPort.Maximum = 65535;
            numPort.Minimum = 1;
            AddRow(Resources.Localize("Port:"), numPort, ref y);
            chkSSL.Text = Resources.Localize("SSL");
            chkSSL.AutoSize = true;
            chkSSL.Location = new Point(10, y);
            chkAuth.Text = Resources.Localize("Log on to the server");
            chkAuth.AutoSize = true;
            chkAuth.Location = new Point(120, y);
            chkAuth.CheckedChanged += (s, e) => tbUser.Enabled = tbPassword.Enabled = chkAuth.Checked;
            Controls.Add(chkSSL);
            Controls.Add(chkAuth);
            y += 28;
            AddRow(Resources.Localize("User:"), tbUser, ref y);
            tbPassword.UseSystemPasswordChar = true;
            AddRow(Resources.Localize("Password:"), tbPassword, ref y);
            tbUser.Enabled = tbPassword.Enabled = false;
            dgGroups.Location = new Point(10, y);
            dgGroups.Size = new Size(360, 120);
            dgGroups.Columns.Add("Name", Resources.Localize("Group"));
            dgGroups.Columns.Add("Addresses", Resources.Localize("Addresses"));
            dgGroups.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgGroups.RowHeadersVisible = false;
            Controls.Add(dgGroups);
            y += 128;
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(214, y) };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(295, y) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(380, y + 32);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.Localize("Mail Settings");
            ResumeLayout(false);
        }

        private void AddRow(string label, Control editor, ref int y)
        {
            Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(10, y + 3) });
            editor.Location = new Point(120, y);
            editor.Width = 250;
            Controls.Add(editor);
            y += 28;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    /// <summary>
    /// Edits how a daily loss rule alerts: a dialog (shown at most so many times), a sound file,
    /// and an e-mail to a mail group; the alert is on while any of them is chosen.
    /// </summary>
    public class AlertDialog : DialogBase
    {
        private readonly DailyLossAlert _alert;
        private readonly CheckBox chkDialog = new CheckBox();
        private readonly NumericUpDown numOccurrences = new NumericUpDown();
        private readonly CheckBox chkSound = new CheckBox();
        private readonly TextBox tbSound = new TextBox();
        private readonly Button btnSound = new Button();
        private readonly CheckBox chkEmail = new CheckBox();
        private readonly EmailSelector cbEmail = new EmailSelector();

        private AlertDialog(DailyLossAlert alert)
        {
            _alert = alert;
            StoreParameters = false;
            // This must run before the values below are set, since it gives numOccurrences the
            // range the clamp reads.
            InitializeComponent();
            chkDialog.Checked = alert.EnabledAlert;
            // Clamps the stored count into the 1..100 range, because setting Value outside
            // Minimum..Maximum throws. For example, 0 shows as 1 and 250 shows as 100.
            numOccurrences.Value = Math.Max(numOccurrences.Minimum, Math.Min(numOccurrences.Maximum, alert.AlertOccurrences));
            chkSound.Checked = alert.EnabledSound;
            tbSound.Text = alert.SoundPath;
            chkEmail.Checked = alert.EnabledEmail;
            cbEmail.Text = alert.Email;
            // An empty MailSettings is used when the manager has none, so the selector always has
            // settings.
            cbEmail.MailSettings = DailyLossManager.Instance.MailSettings ?? new MailSettings();
        }

        /// <summary>
        /// True when the user confirmed; the alert then holds the choices.
        /// </summary>
        public static bool EditAlert(DailyLossAlert alert)
        {
            using (AlertDialog dialog = new AlertDialog(alert))
                return dialog.ShowDialog() == DialogResult.OK;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Cancel, Esc or the window's close box leave the alert untouched.
            if (DialogResult != DialogResult.OK)
                return;
            _alert.EnabledAlert = chkDialog.Checked;
            _alert.AlertOccurrences = (int)numOccurrences.Value;
            _alert.EnabledSound = chkSound.Checked;
            _alert.SoundPath = tbSound.Text;
            _alert.EnabledEmail = chkEmail.Checked;
            _alert.Email = cbEmail.Text;
            // With none of the three chosen, the alert is turned off.
            _alert.Enabled = chkDialog.Checked || chkSound.Checked || chkEmail.Checked;
        }

        private void btnSound_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Resources.Localize("Sound files (*.wav)|*.wav|All files (*.*)|*.*");
                dialog.FileName = tbSound.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    tbSound.Text = dialog.FileName;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            chkDialog.Text = Resources.Localize("Show a dialog, times:");
            chkDialog.AutoSize = true;
            chkDialog.Location = new Point(8, 10);
            numOccurrences.Minimum = 1;
            numOccurrences.Maximum = 100;
            numOccurrences.Location = new Point(180, 8);
            numOccurrences.Width = 50;
            chkSound.Text = Resources.Localize("Play a sound:");
            chkSound.AutoSize = true;
            chkSound.Location = new Point(8, 40);
            tbSound.Location = new Point(120, 38);
            tbSound.Width = 150;
            btnSound.Text = "...";
            btnSound.Location = new Point(274, 37);
            btnSound.Size = new Size(26, 22);
            btnSound.Click += btnSound_Click;
            chkEmail.Text = Resources.Localize("Send an e-mail to:");
            chkEmail.AutoSize = true;
            chkEmail.Location = new Point(8, 70);
            cbEmail.Location = new Point(150, 68);
            cbEmail.Width = 150;
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(144, 104) };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(225, 104) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(308, 136);
            Controls.AddRange(new Control[] { chkDialog, numOccurrences, chkSound, tbSound, btnSound, chkEmail, cbEmail, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            Text = Resources.Localize("Alert");
            ResumeLayout(false);
        }
    }
}

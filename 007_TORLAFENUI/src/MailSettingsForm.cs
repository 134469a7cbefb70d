using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Edits the SMTP settings the mailer sends notifications with: sender, server, port, SSL and
	/// the optional login. The settings change only when the user presses OK.
	/// </summary>
	public class MailSettingsForm : DialogBase
	{
		private readonly CheckBox cbSendMail = new CheckBox();
		private readonly TextBox tbSender = new TextBox();
		private readonly TextBox tbHost = new TextBox();
		private readonly NumericUpDown nudPort = new NumericUpDown { Minimum = 1, Maximum = 65535 };
		private readonly CheckBox cbSSL = new CheckBox();
		private readonly CheckBox cbUseAuth = new CheckBox();
		private readonly TextBox tbUser = new TextBox();
		private readonly TextBox tbPassword = new TextBox { UseSystemPasswordChar = true };
		private readonly CheckBox cbStartConfirmation = new CheckBox();

		private MailSettingsForm(MailSettings settings)
		{
			Text = Resources.Localize("E-mail Settings");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(6) };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			AddRow(table, null, cbSendMail, "Send e-mail");
			AddRow(table, "Sender", tbSender, null);
			AddRow(table, "SMTP server", tbHost, null);
			AddRow(table, "Port", nudPort, null);
			AddRow(table, null, cbSSL, "Use SSL");
			AddRow(table, null, cbUseAuth, "Server requires authentication");
			AddRow(table, "User name", tbUser, null);
			AddRow(table, "Password", tbPassword, null);
			AddRow(table, null, cbStartConfirmation, "Send a confirmation on start");

			var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
			var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(table);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(360, 300);

			cbSendMail.Checked = settings.SendMail;
			tbSender.Text = settings.Sender;
			tbHost.Text = settings.SmtpHost;
			nudPort.Value = Math.Max(nudPort.Minimum, Math.Min(nudPort.Maximum, settings.SmtpPort));
			cbSSL.Checked = settings.SSL;
			cbUseAuth.Checked = settings.UseAuth;
			tbUser.Text = settings.Un;
			tbPassword.Text = settings.Pwd;
			cbStartConfirmation.Checked = settings.SendStartConfirmation;
			cbUseAuth.CheckedChanged += delegate { UpdateAuth(); };
			UpdateAuth();
		}

		private static void AddRow(TableLayoutPanel table, string label, Control control, string checkText)
		{
			if (checkText != null)
			{
				control.Text = Resources.Localize(checkText);
				((CheckBox)control).AutoSize = true;
			}
			else
				control.Dock = DockStyle.Fill;
			table.Controls.Add(new Label { Text = label == null ? string.Empty : Resources.Localize(label), AutoSize = true, Anchor = AnchorStyles.Left });
			table.Controls.Add(control);
		}

		private void UpdateAuth()
		{
			tbUser.Enabled = tbPassword.Enabled = cbUseAuth.Checked;
		}

		private void Store(MailSettings settings)
		{
			settings.SendMail = cbSendMail.Checked;
			settings.Sender = tbSender.Text.Trim();
			settings.SmtpHost = tbHost.Text.Trim();
			settings.SmtpPort = (int)nudPort.Value;
			settings.SSL = cbSSL.Checked;
			settings.UseAuth = cbUseAuth.Checked;
			settings.Un = tbUser.Text;
			settings.Pwd = tbPassword.Text;
			settings.SendStartConfirmation = cbStartConfirmation.Checked;
		}

		/// <summary>
		/// True when the user accepted the edit; the settings are then changed.
		/// </summary>
		public static bool Edit(MailSettings settings)
		{
			using (var form = new MailSettingsForm(settings))
			{
				if (form.ShowDialog(LastActiveForm) != DialogResult.OK)
					return false;
				form.Store(settings);
				return true;
			}
		}
	}
}

/*
 * Warns that the password has expired or is about to expire and leads to the change-password page
 * in Labeling.ChangePasswordLink. Both public entry points localize a message and pass it to
 * ShowExpired. ShowExpired uses this dialog only when the link is non-empty and otherwise shows a
 * plain alert. Closing the dialog with Change Now opens the link, while clicking the link label
 * only copies it to the clipboard.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI;
using static TORLAFEN.API.UI.Global;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class PasswordExpiration : TORLAFEN.UI.DialogBase
	{
		public PasswordExpiration()
		{
			InitializeComponent();
		}

		private static void ShowExpired(string msg)
		{
			if (IsChangePasswordPageAvailable())
			{
				using (var dlg = new PasswordExpiration())
				{
					dlg.lbTitle.Text = msg;
					dlg.ShowDialog();
				}
			}
			else
			{
				TORLAFEN.UI.MessageDialog.Alert(OwnerStyle.Main, msg);
			}
		}

		public static void ShowExpiredMessage()
		{
			ShowExpired(Resources.Localize("Your password has been expired"));
		}

		public static void ShowAboutToExpired(int daysToExpire)
		{
			// Negative counts are clamped, so -3 days is shown as "expire in 0 days".
			ShowExpired(Resources.Localize("Your password will expire in {0} days", Math.Max(0, daysToExpire)));
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			// DialogResult already comes from the button that closed the form, so Cancel or the
			// window's close box never opens the page.
			if (DialogResult == DialogResult.OK)
			{
				ShowChangePasswordPage();
			}
		}

		public static bool IsChangePasswordPageAvailable()
		{
			return !string.IsNullOrEmpty(Labeling.ChangePasswordLink);
		}

		public static void ShowChangePasswordPage()
		{
			TORLAFEN.UI.Tools.OpenLink(Labeling.ChangePasswordLink);
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Clipboard.SetData(DataFormats.StringFormat, Labeling.ChangePasswordLink);
		}
	}
}

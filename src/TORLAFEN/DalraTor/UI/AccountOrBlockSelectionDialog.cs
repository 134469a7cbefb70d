using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor.UI
{
	/// <summary>
	/// Asks for the account (or allocation block) a workspace's orders go to.
	/// </summary>
	public class AccountOrBlockSelectionDialog : DialogBase
	{
		private readonly AccountOrBlockCombo cmbAccount = new AccountOrBlockCombo();

		public AccountOrBlockSelectionDialog()
		{
			Text = "Select Account";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 80);
			// DropDownList allows only the listed entries to be chosen.
			cmbAccount.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbAccount.SetBounds(12, 12, 236, 21);
			// Setting DialogResult on the buttons closes the dialog with that result, so no click
			// handlers are needed.
			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
			btnOK.SetBounds(92, 46, 75, 23);
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			btnCancel.SetBounds(173, 46, 75, 23);
			Controls.AddRange(new Control[] { cmbAccount, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		/// <summary>The chosen account; null when cancelled or nothing was chosen.</summary>
		public static IAccountOrBlock SelectAccount()
		{
			using (AccountOrBlockSelectionDialog dlg = new AccountOrBlockSelectionDialog())
				return dlg.ShowDialog() == DialogResult.OK ? dlg.cmbAccount.SelectedValue : null;
		}
	}
}

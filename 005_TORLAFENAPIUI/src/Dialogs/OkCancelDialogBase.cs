using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Dialogs
{
	/// <summary>
	/// A fixed dialog with OK and Cancel buttons at its bottom right; the dialogs built on it place
	/// the buttons and add their own fields.
	/// </summary>
	public class OkCancelDialogBase : DialogBase
	{
		protected Button btOk;
		protected Button btCancel;

		public OkCancelDialogBase()
		{
			btOk = new Button();
			btCancel = new Button();
			SuspendLayout();
			btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOk.DialogResult = DialogResult.OK;
			btOk.Name = "btOk";
			btOk.Size = new System.Drawing.Size(75, 23);
			btOk.Text = "OK";
			btOk.UseVisualStyleBackColor = true;
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Name = "btCancel";
			btCancel.Size = new System.Drawing.Size(75, 23);
			btCancel.Text = "Cancel";
			btCancel.UseVisualStyleBackColor = true;
			Controls.Add(btOk);
			Controls.Add(btCancel);
			AcceptButton = btOk;
			CancelButton = btCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}

using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A dialog with OK and Cancel buttons at its bottom right; Enter is OK and Escape Cancel.
	/// Derived dialogs place the buttons in their designers and check their input on closing.
	/// </summary>
	public class OkCancelDialogBase : DialogBase
	{
		protected Button btOk;
		protected Button btCancel;

		public OkCancelDialogBase()
		{
			btOk = new Button
			{
				Name = "btOk",
				Text = Resources.Localize("OK"),
				DialogResult = DialogResult.OK,
				Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
				UseVisualStyleBackColor = true
			};
			btCancel = new Button
			{
				Name = "btCancel",
				Text = Resources.Localize("Cancel"),
				DialogResult = DialogResult.Cancel,
				Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
				UseVisualStyleBackColor = true
			};
			Controls.Add(btOk);
			Controls.Add(btCancel);
			AcceptButton = btOk;
			CancelButton = btCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}

using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// A dialog with OK and Cancel buttons at its bottom right: OK closes it with DialogResult.OK
    /// (Enter), Cancel with DialogResult.Cancel (Esc). Derived dialogs add their controls above.
    /// </summary>
    public class OkCancelDialogBase : DialogBase
    {
        /// <summary>
        /// Protected so that derived dialogs can move the buttons under their own controls.
        /// </summary>
        protected Button btOk;
        protected Button btCancel;

        public OkCancelDialogBase()
        {
            btOk = new Button();
            btCancel = new Button();
            // Layout is suspended while the properties are set and resumed once at the end.
            SuspendLayout();
            // Anchoring keeps the buttons at the bottom right when a derived dialog sets a larger
            // ClientSize.
            btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btOk.DialogResult = DialogResult.OK;
            btOk.Location = new Point(56, 80);
            btOk.Name = "btOk";
            btOk.Size = new Size(75, 23);
            btOk.TabIndex = 0;
            btOk.Text = Resources.Localize("OK");
            btOk.UseVisualStyleBackColor = true;
            btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(137, 80);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 1;
            btCancel.Text = Resources.Localize("Cancel");
            btCancel.UseVisualStyleBackColor = true;
            // Because each button has a DialogResult, Enter and Esc close the form with that
            // result and need no click handlers.
            AcceptButton = btOk;
            CancelButton = btCancel;
            ClientSize = new Size(220, 112);
            Controls.Add(btOk);
            Controls.Add(btCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    /// <summary>
    /// Asked before the daily loss limits are set up: they are the program's own checks, so the
    /// user accepts that they act only while it runs. OK goes on to the setup.
    /// </summary>
    public class DisclamerForm : DialogBase
    {
        public DisclamerForm()
        {
            StoreParameters = false;
            var text = new Label
            {
                Text = Resources.Localize("Daily loss limits are checked by this program on this computer, only while it is running and logged on. When it is closed or disconnected no limit is checked and no action is taken. Do you want to continue?"),
                Location = new Point(12, 12),
                Size = new Size(336, 80)
            };
            var btnOK = new Button { Text = Resources.Localize("I agree"), DialogResult = DialogResult.OK, Location = new Point(192, 100) };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(273, 100) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 132);
            Controls.AddRange(new Control[] { text, btnOK, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.Localize("Risk Monitor");
        }
    }
}

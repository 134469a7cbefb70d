using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Chart.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// Asks for a timeframe not in the chart's list; the current one stays when cancelled.
	/// </summary>
	internal class CustomTimeframeForm : DialogBase
	{
		private readonly TimeframeControl timeframe = new TimeframeControl { Dock = DockStyle.Fill };

		private CustomTimeframeForm(Timeframe current)
		{
			Text = Resources.Localize("Custom Timeframe");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			timeframe.Timeframe = current;
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			Button cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
			// In a right-to-left flow the first control added sits rightmost, so Cancel ends up
			// right of OK.
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(timeframe);
			Controls.Add(buttons);
			// The height is the timeframe control plus one button row plus a 12-pixel margin.
			ClientSize = new Size(timeframe.Width, timeframe.Height + ok.Height + 12);
		}

		public static Timeframe Execute(Timeframe current)
		{
			using (CustomTimeframeForm form = new CustomTimeframeForm(current))
				return form.ShowDialog(DialogBase.LastActiveForm) == DialogResult.OK ? form.timeframe.Timeframe : current;
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.DalraTor.UI
{
	/// <summary>
	/// Asks how a captured order goes on: sent as captured (No), entered by hand in the order
	/// ticket (Yes) or dropped (Cancel). The mappings can be changed first; the order is then made
	/// again from the message.
	/// </summary>
	public class ManualOrderConfirmationForm : DialogBase
	{
		private bool Modified;

		public ManualOrderConfirmationForm(TSMessage message)
		{
			Text = "AutoX Order";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(420, 150);
			Label lbl = new Label();
			lbl.SetBounds(12, 12, 396, 90);
			lbl.Text = string.Format("Order: {0}\nSignal: {1}\nWorkspace: {2}\nInterval: {3}\n\nSend this captured order?",
				message.TSOrder, message.Signal, message.Workspace, message.Interval);
			Controls.Add(lbl);
			int x = 12;
			foreach (Button b in new Button[] {
				NewButton("Mappings...", DialogResult.None),
				NewButton("Send", DialogResult.No),
				NewButton("Manual", DialogResult.Yes),
				NewButton("Cancel", DialogResult.Cancel) })
			{
				b.SetBounds(x, 115, 90, 23);
				Controls.Add(b);
				x += 100;
			}
		}

		Button NewButton(string text, DialogResult result)
		{
			Button b = new Button { Text = text, DialogResult = result };
			if (result == DialogResult.None)
				b.Click += delegate { TSCaptureSettingsForm.Execute(); Modified = true; };
			else if (result == DialogResult.No)
				AcceptButton = b;
			else if (result == DialogResult.Cancel)
				CancelButton = b;
			return b;
		}

		public static DialogResult Confirm(TSMessage message, ref bool modified)
		{
			using (ManualOrderConfirmationForm dlg = new ManualOrderConfirmationForm(message))
			{
				DialogResult res = dlg.ShowDialog();
				modified = dlg.Modified;
				return res;
			}
		}
	}
}

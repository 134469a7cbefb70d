using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using TORLAFEN.API.UI.Dialogs;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// An administrator's fill of an order entered by hand: quantity (at most the open quantity),
	/// price and a comment.
	/// </summary>
	public class FillDialog : OkCancelDialogBase
	{
		private readonly NumericUpDown edQty;
		private readonly PriceEditBox edPrice;
		private readonly TextBox edComments;

		private FillDialog(Order order)
		{
			Text = Resources.Localize("Add Fill") + " - " + order;
			ClientSize = new Size(260, 150);
			// The quantity still open, e.g. 10 ordered and 7 filled gives 3. It is at least 1, so
			// the 1..open range below stays valid even for a fully filled order.
			int open = Math.Max(1, order.Quantity - order.Fills.TotalQuantity);
			Controls.Add(new Label { Text = Resources.Localize("Quantity"), Location = new Point(10, 14), AutoSize = true });
			edQty = new NumericUpDown { Location = new Point(90, 10), Width = 150, Minimum = 1, Maximum = open, Value = open };
			Controls.Add(edQty);
			Controls.Add(new Label { Text = Resources.Localize("Price"), Location = new Point(10, 44), AutoSize = true });
			edPrice = new PriceEditBox { Location = new Point(90, 40), Width = 150 };
			edPrice.setParameters(order.Contract, order.Price);
			Controls.Add(edPrice);
			Controls.Add(new Label { Text = Resources.Localize("Comments"), Location = new Point(10, 74), AutoSize = true });
			edComments = new TextBox { Location = new Point(90, 70), Width = 150 };
			Controls.Add(edComments);
			// Moves the base buttons below the three added rows.
			btOk.Location = new Point(84, 112);
			btCancel.Location = new Point(165, 112);
		}

		public static bool Execute(Order order)
		{
			// The price box needs the contract, so no dialog opens without one.
			if (order == null || order.Contract == null)
				return false;
			using (var dialog = new FillDialog(order))
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;
				// Only a confirmed dialog adds the fill. The values are read here, before the
				// using block disposes the controls.
				TORLAFENClient.Global.AddFill(order, (int)dialog.edQty.Value, dialog.edPrice.Price, dialog.edComments.Text);
				return true;
			}
		}
	}
}

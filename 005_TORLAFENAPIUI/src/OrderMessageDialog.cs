namespace TORLAFEN.API.UI
{
	using System;
	using System.Windows.Forms;
	using TORLAFEN.API.Bases;
	using TORLAFEN.Data;
	using TORLAFEN.UI;

	public class OrderMessageDialog: MessageDialog
	{
		protected OrderDraft order;

		/// <summary>
		/// When confirm is false no dialog is shown and true is returned; confirm is changed only
		/// on OK.
		/// </summary>
		public static bool Confirm(ref bool confirm, OrderDraft od) {
			if (!confirm)
				return true;
			OrderMessageDialog dlg = new OrderMessageDialog();
			dlg.order = od;
			dlg._Supress = true;
			dlg._SupressText = "Do not ask this again";
			bool result = (DialogResult.OK == dlg.ShowDialog());
			if (result)
				confirm = !dlg.cbSupress.Checked;
			return result;
		}

		protected override void Init() {
			if (this.order != null) {
				if (this.order.AllocationBlock != null)
					this.lAccount.Text = "Alloc.Block: " + this.order.AllocationBlock.Name;
				else
					this.lAccount.Text = "Account: " + this.order.Account.Spec;
				this.lSend.Visible = this.order is NewOrderDraft;
				this.lModify.Visible = !lSend.Visible;
				this.lBuy.Visible = (this.order.Side == OrderSide.Buy);
				this.lSell.Visible = !lBuy.Visible;
				// Side words are removed because lBuy or lSell already shows the side; single
				// spaces become double.
				this.lOrder.Text = this.order.ToString().Replace("Buy", "").Replace("Sell", "").Replace(" ", "  ");
				// A date is added only when the local time falls on a day other than today.
				if (!Strings.IsDefaultTime(order.Start))
					this.lOrder.Text += " at " + (order.Start.ToLocalTime().Date != DateTime.Today ? order.Start.ToLocalTime().ToShortDateString() + " " : "") +  order.Start.ToLocalTime().ToLongTimeString();
				if (!Strings.IsDefaultTime(order.End))
					this.lOrder.Text += " until " + (order.End.ToLocalTime().Date != DateTime.Today ? order.End.ToLocalTime().ToShortDateString() + " " : "") + order.End.ToLocalTime().ToLongTimeString();
				this.lOrder.Text += "?";
				// Widens the dialog to fit the order text plus the image and right panels, with 10
				// pixels to spare.
				this.Width = this.pImage.Width + this.lOrder.Right + this.pRight.Width + 10;
				this.pnlText.Visible = false;
			} else
				base.Init();
		}
	}
}

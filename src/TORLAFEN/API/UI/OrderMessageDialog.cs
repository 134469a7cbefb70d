/*
 * A confirmation dialog for an order draft. When a draft is set, Init hides the plain message text
 * and shows one line naming the account or allocation block, send or modify, the side, and the
 * order's text with its start and end times. It then widens the form to fit. Confirm shows the
 * dialog only while the caller's flag is set, and clears that flag when the user accepts with the
 * suppress box checked.
 */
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
		protected Label lAccount;
		protected Label lSend;
		protected Label lModify;
		protected Label lBuy;
		protected Label lSell;
		protected Label lOrder;
		private readonly FlowLayoutPanel pnlOrder;

		/// <summary>
		/// The order is told in one line under its account: "Send"/"Modify", "Buy"/"Sell" and the
		/// order's text, beside the question icon; it stands where the plain message text would.
		/// </summary>
		public OrderMessageDialog() {
			var bold = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
			lAccount = new Label { AutoSize = true };
			lSend = new Label { AutoSize = true, Font = bold, Text = Resources.Localize("Send") };
			lModify = new Label { AutoSize = true, Font = bold, Text = Resources.Localize("Modify") };
			lBuy = new Label { AutoSize = true, Font = bold, ForeColor = System.Drawing.Color.Blue, Text = Resources.Localize("Buy") };
			lSell = new Label { AutoSize = true, Font = bold, ForeColor = System.Drawing.Color.Red, Text = Resources.Localize("Sell") };
			lOrder = new Label { AutoSize = true };
			pnlOrder = new FlowLayoutPanel { Dock = DockStyle.Fill, Visible = false, Padding = new Padding(0, 8, 0, 0) };
			pnlOrder.Controls.AddRange(new Control[] { lAccount, lSend, lModify, lBuy, lSell, lOrder });
			// The break after the account label puts it on its own line, and the remaining labels
			// flow on the line after it.
			pnlOrder.SetFlowBreak(lAccount, true);
			pnlText.Parent.Controls.Add(pnlOrder);
			pnlOrder.BringToFront();
		}

		/// <summary>
		/// Returns true without asking when confirm is false; otherwise it returns true only on OK.
		/// Cancelling leaves confirm unchanged.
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
				// The side words are removed because the coloured Buy or Sell label already shows
				// the side; single spaces are doubled.
				this.lOrder.Text = this.order.ToString().Replace("Buy", "").Replace("Sell", "").Replace(" ", "  ");
				// Times are shown in local time, with the date only when it is not today. For
				// example, a start time of yesterday reads "at" followed by the short date and
				// then the long time.
				if (!Strings.IsDefaultTime(order.Start))
					this.lOrder.Text += " at " + (order.Start.ToLocalTime().Date != DateTime.Today ? order.Start.ToLocalTime().ToShortDateString() + " " : "") +  order.Start.ToLocalTime().ToLongTimeString();
				if (!Strings.IsDefaultTime(order.End))
					this.lOrder.Text += " until " + (order.End.ToLocalTime().Date != DateTime.Today ? order.End.ToLocalTime().ToShortDateString() + " " : "") + order.End.ToLocalTime().ToLongTimeString();
				this.lOrder.Text += "?";
				// The form's width is the icon width, plus the right edge of the order text, plus
				// the right panel, plus a 10-unit margin.
				this.Width = this.mdIcon.Width + this.lOrder.Right + this.pRight.Width + 10;
				this.pnlText.Visible = false;
				this.pnlOrder.Visible = true;
			} else
				base.Init();
		}
	}
}

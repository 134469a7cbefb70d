/*
 * A list view of traced orders whose check box toggles an order's tracing flag. A mouse press in
 * the strip left of an item's label flips that order and reports the change to the list; only
 * presses elsewhere reach the base handling.
 */
namespace TORLAFEN.API.UI.Chart
{
	using System;
	using System.Collections.Generic;
	using TORLAFEN.UI;
	using TORLAFEN.UI.View;
	using TORLAFEN.UI.Actions;
    using System.Windows.Forms;
    using System.Drawing;

	public class TracedOrderListView : ExtListView<TracedOrder, TracedOrderList, TracedOrderView>
	{
		protected override ListViewItem CreateItem(int index)
		{
			ListViewItem item = base.CreateItem(index);
			item.Checked = !List[index].Tracing;
			item.Checked = List[index].Tracing;
			return item;
		}

		private void CheckCheck(int Index) {
			TracedOrder order = List[Index];
			order.Tracing = !order.Tracing;
			List.Changed(order);
		}

		private bool CheckCheck() {
			if (SelectedIndices.Count > 0) {
				CheckCheck(SelectedIndices[0]);
				return true;
			}
			return false;
		}

		private bool CheckCheck(MouseEventArgs e) {
			ListViewItem item = GetItemAt(e.X, e.Y);
			if (item != null) {
				int index = item.Index;
				Rectangle rect = item.GetBounds(ItemBoundsPortion.Label);
				// The check box area runs from x = 0 to where the label starts, across the row's
				// height. For example, a label at Left 18, Top 40 and Height 17 gives a box of
				// 0..18 by 40..57.
				Rectangle checkedRect = new Rectangle(0, rect.Top, rect.Left, rect.Height);
				if (checkedRect.Contains(e.Location)) {
					this.CheckCheck(index);
					return true;
				}
			}
			return false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!this.CheckCheck(e))
				base.OnMouseDown (e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
		}
	}
}

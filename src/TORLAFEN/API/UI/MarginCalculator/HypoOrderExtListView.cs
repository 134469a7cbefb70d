/*
 * Binds HypoOrder rows to an editable list view: the list holds the orders, the view defines the
 * columns, and the list view joins the two through its generic arguments.
 */
using System.Windows.Forms;

using BRIRETO.Filtering.Fields;
using TORLAFEN.API.MarginCalculator;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.MarginCalculator
{
	public class HypoOrderExtList : ExtList<HypoOrder>
	{
		public HypoOrderExtList()
		{
		}
	}

	public class HypoOrderExtView : ExtView<HypoOrder>
	{
		public HypoOrderExtView()
		{
			// Clicking the checkbox flips Enabled whatever its current state. Side offers only Buy
			// and Sell, and Qty uses an editor built with 1, 1000 and 1. Contract has no setter,
			// so it stays read-only.
			AddColumns(
				new CheckBoxColumn<HypoOrder, bool>("Enabled", (Field<HypoOrder, bool>)"Enabled", x => x.Enabled ? CheckBoxCellState.Checked : CheckBoxCellState.Unchecked, x => x.Enabled = !x.Enabled),
				new EditableColumn<HypoOrder, OrderSide>(
					new Column<OrderSide>("Side", x => x.Side),
					new EnumEditorStyle<OrderSide>(new OrderSide[] { OrderSide.Buy, OrderSide.Sell }),
					(x, value) => x.Side = value
				),
				new EditableColumn<HypoOrder, int>(
					new Column<int>("Qty", x => x.Qty),
					new IntEditorStyle(1, 1000, 1),
					(x, value) => x.Qty = value
				),
				new Column<string>("Contract", x => x.Symbol)
			);
		}
	}

	public class HypoOrderExtListView : ExtEditableListView<HypoOrder, HypoOrderExtList, HypoOrderExtView>
	{
		public HypoOrderExtListView()
		{
		}
	}
}

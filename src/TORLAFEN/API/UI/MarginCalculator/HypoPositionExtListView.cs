/*
 * Binds HypoPosition rows to an editable list view with an enable checkbox, a read-only contract
 * column and an editable Net column that writes into Qty.
 */
using System.Windows.Forms;

using BRIRETO.Filtering.Fields;
using AE = TORLAFEN.API.MarginCalculator;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.MarginCalculator
{
	public class HypoPositionExtList : ExtList<HypoPosition>
	{
		public HypoPositionExtList()
		{
		}
	}

	public class HypoPositionExtView : ExtView<HypoPosition>
	{
		public HypoPositionExtView()
		{
			// Net uses the shared IntEditorStyle singleton rather than the explicit arguments the
			// order view passes. Clicking the checkbox inverts Enabled.
			AddColumns(
				new CheckBoxColumn<HypoPosition, bool>("Enabled", (Field<HypoPosition, bool>)"Enabled", x => x.Enabled ? CheckBoxCellState.Checked : CheckBoxCellState.Unchecked, x => x.Enabled = !x.Enabled),
				new Column<string>("Contract", x => x.Symbol),
				new EditableColumn<HypoPosition, int>(
					new Column<int>("Net", x => x.Qty),
					Singleton<IntEditorStyle>.Instance,
					(x, value) => x.Qty = value
				)
			);
		}
	}

	public class HypoPositionExtListView : ExtEditableListView<HypoPosition, HypoPositionExtList, HypoPositionExtView>
	{
		public HypoPositionExtListView()
		{
		}
	}
}

/*
 * Defines the editable columns of the hypothetical-positions grid: an Enabled check box, a Product
 * contract picker and a Qty integer. Each column's PaintCell first asks HypoColumnDrawer to handle
 * the row, and it only falls back to normal painting when the row is not the "new item"
 * placeholder. The contract column edits through HypoContractEditorStyle. That style builds a
 * ContractLookup and wires Enter to close it in InitializeEditor, and it unwires Enter in
 * FinalizeEditor.
 */
using System;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Controls;
using System.Drawing;
using System.Windows.Forms;
using Drawing = System.Drawing;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Panels;
using FontStyle = System.Drawing.FontStyle;

namespace TORLAFEN.API.UI.MarginCalculator
{
	public class CheckBoxHypoColumn : CheckBoxColumn<HypoBase, bool>
	{
		public CheckBoxHypoColumn(string title)
			: base(title, "Enabled", GetState, (x => x.Enabled = !x.Enabled))
		{ }

		public override void PaintCell(DrawListViewSubItemEventArgs e, HypoBase p, bool isMouseHovered)
		{
			if(HypoColumnDrawer.DrawHypoColumnItem(this, e, p))
				base.PaintCell(e, p, isMouseHovered);
		}

		/// <summary>
		/// Placeholder rows get a disabled box. A row with no contract or a zero Qty stashes its
		/// Enabled value in Tag and is forced off. Once it becomes valid again, the stashed value
		/// is restored. For example, with Enabled=true and Qty set to 0, Tag becomes true, Enabled
		/// becomes false and the cell shows Disabled. After Qty=5 with a contract, Tag is parsed
		/// back, Enabled is true again and the cell shows Checked.
		/// </summary>
		static CheckBoxCellState GetState(HypoBase item)
		{
			HypoNewItem newItem = item as HypoNewItem;
			if(newItem != null)
				return CheckBoxCellState.Disabled;

			var contract = item.Contract;
			if(contract == null || item.Qty == 0)
			{
				// The null check makes sure only the first invalid pass stashes Enabled; without
				// it, later passes would overwrite the stash with the forced false.
				if(item.Tag == null)
				{
					item.Tag = item.Enabled;
					item.Enabled = false;
				}
				return CheckBoxCellState.Disabled;
			}
			else
			{
				if(item.Tag != null)
				{
					bool enabled;
					// If the parse fails, enabled stays false.
					bool.TryParse(item.Tag.ToString(), out enabled);
					item.Enabled = enabled;
					item.Tag = null;
				}
			}

			if(!item.Enabled)
				return CheckBoxCellState.Unchecked;
			return CheckBoxCellState.Checked;
		}
	}

	public abstract class HypoColumn<T> : ExtEditableColumn<HypoBase, T>
	{
		protected HypoColumn(Column<HypoBase, T> original, EditorStyle<T> editorStyle, ApplyAction<HypoBase, T> doApplyChanges) : base (original, editorStyle, doApplyChanges)
		{
		}

		public override void PaintCell(DrawListViewSubItemEventArgs e, HypoBase p, bool isMouseHovered)
		{
			if (HypoColumnDrawer.DrawHypoColumnItem(this, e, p))
				base.PaintCell(e, p, isMouseHovered);
		}
	}

	static class HypoColumnDrawer
	{
		/// <summary>
		/// Returns false after custom-drawing the placeholder row, so the caller skips its base
		/// painting. Returns true for real rows.
		/// </summary>
		internal static bool DrawHypoColumnItem<T>(IColumn<T> column, DrawListViewSubItemEventArgs e, HypoBase item)
		{
			HypoNewItem newItem = item as HypoNewItem;
			if(newItem != null)
			{
				// When the list is disabled, no background is drawn and the text is painted
				// greyed.
				if(e.Item.ListView.Enabled)
					e.DrawBackground();
				using(Font font = TORLAFEN.UI.Tools.CreateNewFont( e.SubItem.Font, e.ColumnIndex == 0 ? FontStyle.Underline : FontStyle.Regular))
				{
					// Column 0 shows the placeholder caption, column 1 shows the add prompt and
					// any other column stays blank.
					string text = e.ColumnIndex == 0 ? HypoNewItem.Text : e.ColumnIndex == 1 ? HypoNewItem.AddPrompt : string.Empty;
					if(!e.Item.ListView.Enabled)
					{
						TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
						// Column 0 is centred both ways, while the other columns sit at the
						// bottom.
						flags |= (e.ColumnIndex == 0 ? TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom);
						ControlPaint.DrawStringDisabled(e.Graphics, text, font, SystemColors.GrayText, e.Bounds, flags);
					}
					else
					{
						StringFormat format = new StringFormat(){
							Alignment = e.ColumnIndex == 0 ? StringAlignment.Center : StringAlignment.Near,
							LineAlignment = e.ColumnIndex == 0 ? StringAlignment.Center : StringAlignment.Far,
							Trimming = StringTrimming.EllipsisCharacter,
						};
						// HotTrack plus the underlined font make column 0 look like a link.
						e.Graphics.DrawString(text, font, e.ColumnIndex == 0 ? SystemBrushes.HotTrack : SystemBrushes.ControlText, e.Bounds, format);
					}
				}
				return false;
			}
			return true;
		}
	}

	public class ContractHypoColumn : HypoColumn<TORLAFEN.API.Contract>
	{
		public ContractHypoColumn(string title) : base(new ExtView<HypoBase>.Column<Contract>(title, x => x.Contract, 70), Singleton<HypoContractEditorStyle>.Instance, (x, value) => x.Contract = value) { }
	}

	public class QuantityHypoColumn : HypoColumn<int>
	{
		public QuantityHypoColumn(string title) : base(new ExtView<HypoBase>.Column<int>(title, x => x.Qty), Singleton<IntEditorStyle>.Instance, (x, value) => x.Qty = value) { }
	}

	public class HypoContractEditorStyle : ExtEditorStyle<Contract>, EditorStyle<Contract>
	{
		#region EditorStyle<Contract> Members

		public Control CreateControl()
		{
			return new ContractLookup();
		}

		public Contract Parse(Control control)
		{
			ContractLookup cl = control as ContractLookup;
			if (!(control is ContractLookup))
				throw new System.Exception("Wrong editor");

			return cl.SelectedValue;
		}

		public void InitializeEditor(Control control, Contract value)
		{
			ContractLookup cl = control as ContractLookup;
			if (!(control is ContractLookup))
				throw new System.Exception("Wrong editor");

			// Because cl_KeyDown is static, the fresh delegate built in FinalizeEditor compares
			// equal to this one, so the unsubscribe actually removes it.
			cl.LookupKeyDown += new KeyEventHandler(cl_KeyDown);

			cl.ShowLinkToQuotes = cl.ShowOptionChainButton =  false;

			// Clearing Text first lets the lookup show the assigned value rather than leftover
			// typed text.
			cl.Text = null;
			cl.SelectedValue = value;
		}

		static void cl_KeyDown(object sender, KeyEventArgs e)
		{
			ContractLookup cl = sender as ContractLookup;
			if (cl != null)
			{
				if (e.KeyCode == Keys.Return)
				{
					// Enter is swallowed so it does not also reach the list, and hiding the lookup
					// ends the edit.
					e.SuppressKeyPress = true;
					cl.Hide();
				}
			}
		}

		public void FinalizeEditor(Control editor)
		{
			ContractLookup cl = editor as ContractLookup;
			if (cl != null)
			{
				cl.LookupKeyDown -= new KeyEventHandler(cl_KeyDown);
			}
		}

		#endregion
	}
}

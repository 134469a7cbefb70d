/*
 * Extends CheckedListBox over T values with a context menu to check all items or only the selected
 * one, plus Ctrl+click exclusive checking. Add records each value's list index in Indices so that
 * CheckedValues can look values up. Bulk changes set InsideItemCheck so the OnItemCheck override
 * ignores the checks they cause.
 */
namespace TORLAFEN.UI.Controls {
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	public class ExtCheckedListBox<T> : CheckedListBox {
		private ToolStripItem miExclusiveCheck;
		/// <summary>
		/// This is static, so it is shared by all instances with the same T.
		/// </summary>
		private static bool InsideItemCheck;
		protected SortedList<T,int> Indices = new SortedList<T,int>();

		public ExtCheckedListBox() {
			ContextMenuStrip = new ContextMenuStrip();
			ContextMenuStrip.Items.Add(Resources.Localize("Check All"), null, miCheckAll_Click);
			miExclusiveCheck = ContextMenuStrip.Items.Add(Resources.Localize("Exclusive Check"), null, miExclusiveCheck_Click);
			ContextMenuStrip.Opening += ContextMenu_Popup;
			CheckOnClick = true;
		}
		public virtual void Load(IEnumerable<T> list, bool defaultChecked) {
			ClearAllItems();
			foreach (T item in list) {
				Add(item, defaultChecked);
			}
		}
		public void Add(T item, bool defaultChecked) {
			int index = Items.Add(item, defaultChecked);
			// SortedList.Add throws on a duplicate item after Items.Add has already added it.
			Indices.Add(item, index);
		}
		public IEnumerable<T> CheckedValues {
			get {
				foreach (T item in CheckedItems) {
					yield return item;
				}
			}
			// Only checks the given values: items not named keep their state, and unknown values
			// are skipped.
			set {
				InsideItemCheck = true;
				try {
					foreach (T item in value) {
						int iIndex = Indices.IndexOfKey(item);
						if (iIndex > -1) {
							SetItemChecked(Indices.Values[iIndex], true);
						}
					}
				} finally {
					InsideItemCheck = false;
				}
			}
		}
		public void ExclusiveSelect(int Index) {
			SetAllItemChecked(delegate(int i) { return i == Index; });
		}
		public void ClearAll() {
			SetAllItemChecked(delegate (int i) { return false; });
		}
		public void ToggleAll() {
			// Each call reads item i's state before setting it, so every item flips.
			SetAllItemChecked(delegate(int i) { return !GetItemChecked(i); });
		}
		protected override void OnItemCheck(ItemCheckEventArgs ice) {
			base.OnItemCheck(ice);
			// Only Ctrl on its own counts. NewValue is forced to Checked because the click would
			// otherwise turn an already checked item off.
			if (ModifierKeys == Keys.Control && !InsideItemCheck) {
				ExclusiveSelect(ice.Index);
				ice.NewValue = CheckState.Checked;
			}
		}
		private void miCheckAll_Click(object sender, EventArgs e) {
			SetAllItemChecked(delegate(int i) { return true; });
		}
		private void miExclusiveCheck_Click(object sender, EventArgs e) {
			ExclusiveSelect(SelectedIndex);
		}
		private void ContextMenu_Popup(object sender, EventArgs e) {
			miExclusiveCheck.Enabled = (SelectedIndex != -1);
		}
		private void SetAllItemChecked(Func<int,bool> predicate) {
			if (predicate == null) return;
			InsideItemCheck = true;
			try {
				for (int i = 0; i < Items.Count; i++) {
					SetItemChecked(i, predicate(i));
				}
			} finally {
				InsideItemCheck = false;
			}
		}
		protected void ClearAllItems() {
			Items.Clear();
			Indices.Clear();
		}
	}

}

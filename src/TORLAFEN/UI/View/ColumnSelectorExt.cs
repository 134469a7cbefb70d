/*
 * Lets the user choose which columns are shown and in what order, and save or load named layouts
 * as templates. Execute creates the dialog; ShowDialog calls LoadToDialog, which splits the
 * accessible column states into the selected list (Visible) and the available list, each item
 * carrying its ColumnState in Tag. Buttons, double-click, drag and drop, and Ctrl+Up/Down move
 * items within or between the two lists. On OK, SaveFromDialog rebuilds the collection from the
 * lists. Templates live in cbTemplates, where persistent templates can be neither overwritten nor
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.UI.View
{
	public partial class ColumnSelectorExt : DialogBase
	{
		/// <summary>
		/// Set only by the apply-to-all button, and reported through SaveAll only when that button
		/// was shown and the user pressed OK.
		/// </summary>
		public bool ApplyToAll { get; set; }
		/// <summary>
		/// States whose view column is not accessible; they never appear in either list, but
		/// SaveFromDialog appends them after the list contents.
		/// </summary>
		private readonly List<ColumnState> _inaccessibleColumnStates = new List<ColumnState>();

		public string DefaultTemplateName { get; set; }

		/// <summary>
		/// Where the mouse went down in either list; MouseMove starts a drag only after the pointer
		/// leaves this point by more than 2 pixels.
		/// </summary>
		private Point _landingPoint = Point.Empty;

		public ColumnSelectorExt()
		{
			InitializeComponent();
			StoreParameters = false;
		}

		public static bool Execute<T>(ColumnStatesT<T, ColumnState> ColumnStates, ExtView<T> ColumnView, string Title)
			where T : class
		{
			bool dummy;
			return Execute(ColumnStates, ColumnView, Title, false, out dummy);
		}

		public static bool Execute<T>(ColumnStatesT<T, ColumnState> ColumnStates, ExtView<T> ColumnView,
									   string Title, bool ShowSaveAll, out bool SaveAll)
			where T : class
		{
			// The dialog is disposed as soon as the result has been read.
			using (ColumnSelectorExt dlg = new ColumnSelectorExt())
			{
				return dlg.ShowDialog(ColumnStates, ColumnView, Title, ShowSaveAll, out SaveAll);
			}
		}

		protected bool ShowDialog<T>(ColumnStatesT<T, ColumnState> ColumnStates, ExtView<T> ColumnView, string Title)
			where T : class
		{
			bool dummy;
			return ShowDialog(ColumnStates, ColumnView, Title, false, out dummy);
		}

		protected bool ShowDialog<T>(ColumnStatesT<T, ColumnState> ColumnStates, ExtView<T> ColumnView, string Title, bool ShowSaveAll, out bool SaveAll)
			where T : class
		{
			SaveAll = false;
			Text = Title + " - " + Text;

			LoadToDialog(ColumnStates, ColumnView);

			btApplyToAll.Visible = ShowSaveAll;
			if (!ShowSaveAll)
			{
				// With the apply button hidden, OK moves into its place. For example, an apply
				// button 75 pixels wide shifts OK 81 pixels to the right.
				btOK.Location = new Point(btOK.Left + btApplyToAll.Width + 6, btOK.Top);
			}
			
			// SaveFromDialog runs only on OK, so Cancel writes nothing back from the lists.
			if (ShowDialog() == DialogResult.OK)
			{
				if (ShowSaveAll)
				{
					SaveAll = ApplyToAll;
				}
				SaveFromDialog(ColumnStates);
				return true;
			}
			return false;
		}

		protected void LoadToDialog<T>(ColumnStatesT<T, ColumnState> ColumnStates,
									   ExtView<T> columnView)
			where T : class
		{
			if (ColumnStates == null)
			{
				return;
			}

			
			ColumnStates.ReCreateColumnsState();
			
			List<ColumnState> csVisible = new List<ColumnState>();
			// A state with a blank title is skipped. A state for which the view returns null is
			// kept nowhere, so the rebuilt collection leaves it out.
			foreach (ColumnState csr in ColumnStates)
			{
				// ColumnState content cannot be empty, otherwise exception will be thrown on near line when calling columnView[csr.Title]
				if (!String.IsNullOrEmpty(csr.Title.Trim()))
				{
					// Do not show column with Access = none
					IColumn<T> visibleColumn = columnView[csr.Title];
					if (visibleColumn != null)
					{
						if (visibleColumn.Accessible)
						{
							csVisible.Add(csr);
						}
						else
						{
							_inaccessibleColumnStates.Add(csr);
						}
					}
				}
			}
			FullFillListBoxes(csVisible);
			
			// Templates are added in collection order, so AddTemplate's splitter falls where
			// persistent templates give way to the others.
			ColumnStates.Templates.ForEach(AddTemplate);
			DefaultTemplateName = ColumnStates.DefaultTemplateName;
		}

		private void AddTemplate(ColumnStatesTemplate<ColumnState> template)
		{
			// For example, P1, P2, U1 becomes P1, P2, splitter, U1, where only the P templates are
			// persistent.
			if (!template.Persistent && cbTemplates.Items.Count > 0
				&& (cbTemplates.Items[cbTemplates.Items.Count - 1] as ColumnStatesTemplate<ColumnState>).Persistent)
			{
				cbTemplates.Items.Add(SplitterCombo.Splitter);
			}
			cbTemplates.Items.Add(template);
		}

		private void RemoveTemplate(ColumnStatesTemplate<ColumnState> template)
		{
			if (template == null || template.Persistent)
			{
				return;
			}
			cbTemplates.Items.Remove(template);
			// If no non-persistent template is left, the trailing splitter is dropped too. Calling
			// the handler directly then refreshes the Remove button and the lists for the new
			// selection.
			if (cbTemplates.Items.Count > 0
				&& cbTemplates.Items[cbTemplates.Items.Count - 1] == (object)SplitterCombo.Splitter)
			{
				cbTemplates.Items.RemoveAt(cbTemplates.Items.Count - 1);
			}
			cbTemplates.SelectedItem = cbTemplates.Items.Count > 0 ? cbTemplates.Items[0] : null;
			cbTemplates_SelectedIndexChanged(null, null);
		}

		protected void SaveFromDialog<T>(ColumnStatesT<T, ColumnState> columnStates)
			where T : class
		{
			if (columnStates == null)
			{
				return;
			}
			// UpdateFlag stays raised for the whole rebuild and is reset in finally, even if a
			// step throws.
			columnStates.UpdateFlag = true;
			try
			{
				// The result order is the selected items in display order (Visible true), then the
				// available ones (false), then the inaccessible states unchanged.
				columnStates.Clear();
				FullFillColumnStates(columnStates, lvSelected, true);
				FullFillColumnStates(columnStates, lvAvailable, false);
				columnStates.AddRange(_inaccessibleColumnStates);
				columnStates.Templates.Clear();
				columnStates.Templates.AddRange(cbTemplates.GetItems<ColumnStatesTemplate<ColumnState>>());
				columnStates.DefaultTemplateName = DefaultTemplateName;
			}
			finally
			{
				columnStates.UpdateFlag = false;
			}
		}

		private void FullFillColumnStates(ICollection<ColumnState> columnStates, ListView lv, bool visible)
		{
			foreach (ListViewItem item in lv.Items)
			{
				ColumnState column = item.Tag as ColumnState;
				// Visible is set on a clone, so the state held in the item's Tag is not modified.
				column = Tools.Clone(column);
				column.Visible = visible;
				columnStates.Add(column);
			}
		}

		private void FullFillListBoxes(ICollection<ColumnState> columnStates)
		{
			lvSelected.BeginUpdate();
			lvAvailable.BeginUpdate();
			try
			{
				lvSelected.Items.Clear();
				lvAvailable.Items.Clear();
				foreach (ColumnState cs in columnStates)
				{
					// The Tag carries the ColumnState through every move and is read back when
					// saving.
					ListViewItem item = new ListViewItem(cs.LocalizedTitle);
					item.Tag = cs;
					if (cs.Visible)
					{
						lvSelected.Items.Add(item);
					}
					else
					{
						lvAvailable.Items.Add(item);
					}
				}
			}
			finally
			{
				lvSelected.EndUpdate();
				lvAvailable.EndUpdate();
			}
			UpdateListViewColumnWidth();
		}

		#region MoveItems
		void UpdateListViewColumnWidth()
		{
			// A width of -1 makes the ListView size the column to its widest item.
			lvAvailable.Columns[0].Width = -1;
			lvSelected.Columns[0].Width = -1;
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			MoveItems(lvAvailable, lvSelected);
		}

		private void btRemove_Click(object sender, EventArgs e)
		{
			MoveItems(lvSelected, lvAvailable);
		}

		/// move items between lists
		void MoveItems(ListView src, ListView dest)
		{
			// Removing an item shifts the indices, so the first selected index is taken each time
			// until none remain; the items arrive at the end of dest in order.
			while (src.SelectedIndices.Count > 0)
			{
				ListViewItem item = src.Items[src.SelectedIndices[0]];
				src.Items.RemoveAt(src.SelectedIndices[0]);
				dest.Items.Add(item);
			}
			UpdateListViewColumnWidth();
		}
		#endregion

		#region Drag&Drop
		private void lvSelected_MouseMove(object sender, MouseEventArgs e)
		{
			if (Control.MouseButtons == MouseButtons.Left)
			{
				// For example, a press at (10,10) starts a drag at (13,10) but not at (12,12).
				if ((Math.Abs(_landingPoint.X - e.X) > 2) || (Math.Abs(_landingPoint.Y - e.Y) > 2))
				{
					if ((sender as ListView).SelectedItems != null)
					{
						DoDragDrop((sender as ListView).SelectedItems, DragDropEffects.Move);
					}
				}
			}
		}

		private void lvAvailable_MouseDown(object sender, MouseEventArgs e)
		{
			_landingPoint = e.Location;
		}

		private void lvSelected_DragDrop(object sender, DragEventArgs e)
		{
			ListView.SelectedListViewItemCollection selectedItems = e.Data.GetData(typeof(ListView.SelectedListViewItemCollection)) as ListView.SelectedListViewItemCollection;
			if (selectedItems == null || selectedItems.Count == 0)
			{
				return;
			}

			ListView lvDest = sender as ListView;
			// One handler serves both lists. The source is read from the dragged item, so the same
			// code handles reordering within a list and moving across lists. The items are copied
			// first because removing them changes the selected collection.
			ListView lvSrc = selectedItems[0].ListView;

			Point pt = lvDest.PointToClient(new Point(e.X, e.Y));
			ListViewItem toItem = lvDest.GetItemAt(pt.X, pt.Y);

			int destItemInd = toItem == null ? -1 : toItem.Index;

			List<ListViewItem> itemsCopy = new List<ListViewItem>();
			foreach (ListViewItem item in selectedItems)
			{
				itemsCopy.Add(item);
			}
			itemsCopy.ForEach(item => lvSrc.Items.Remove(item));
			if (toItem == null)
			{
				itemsCopy.ForEach(item => lvDest.Items.Add(item));
			}
			else
			{
				// If the target was itself dragged, it is gone and its Index is -1, so the index
				// captured before removal is used, clamped to the new count. For example, dragging
				// items 2 and 3 onto item 3 of five inserts at min(3, 3).
				destItemInd = toItem.Index >= 0 ? toItem.Index : Math.Min(destItemInd, lvDest.Items.Count);
				itemsCopy.ForEach(item => lvDest.Items.Insert(destItemInd++, item));
			}
			UpdateListViewColumnWidth();
		}

		private void lvSelected_DragOver(object sender, DragEventArgs e)
		{
			ListView.SelectedListViewItemCollection selectedItems = e.Data.GetData(typeof(ListView.SelectedListViewItemCollection)) as ListView.SelectedListViewItemCollection;
			// Only selected list items carrying a ColumnState get the Move effect; any other data
			// gets no effect set here.
			if (selectedItems != null && selectedItems.Count > 0 && selectedItems[0].Tag is ColumnState)
			{
				e.Effect = DragDropEffects.Move;
			}
		}
		#endregion

		#region Keyboard
		private void lvSelected_KeyDown(object sender, KeyEventArgs e)
		{
			ListView lv = sender as ListView;
			// MoveUp and MoveDown index the first or last item, so an empty list returns first.
			if (lv.Items.Count==0) return;
			if (e.Control)
			{
				if (e.KeyCode == Keys.Up)
				{
					MoveUp(lv);
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.Down)
				{
					MoveDown(lv);
					e.Handled = true;
				}
			}
		}

		private static void MoveDown(ListView lv)
		{
			// If the last item is selected, nothing moves. The loop runs backwards so a moved item
			// is not visited again; with items 1 and 2 selected out of 4, item 2 goes to 3, then
			// item 1 goes to 2.
			if (lv.Items[lv.Items.Count - 1].Selected)
			{
				// do nothing
			}
			else
			{
				for (int i = lv.Items.Count - 1; i >= 0; i--)
				{
					ListViewItem item = lv.Items[i];
					if (item.Selected)
					{
						lv.Items.RemoveAt(i);
						lv.Items.Insert(i + 1, item);
					}
				}
			}
		}

		private void MoveUp(ListView lv)
		{
			// This mirrors MoveDown: the loop runs forward, and an item moved to i-1 is already
			// behind the loop.
			if (lv.Items[0].Selected)
			{
				//do nothing
			}
			else for (int i = 0; i < lv.Items.Count; i++)
				{
					ListViewItem item = lv.Items[i];
					if (item.Selected)
					{
						lv.Items.RemoveAt(i);
						lv.Items.Insert(i - 1, item);
					}
				}
		}

		#endregion

		#region Buttons and Event Handlers
		private void btSaveTemplate_Click(object sender, EventArgs e)
		{
			bool markDefault = false;
			// The name box offers only non-persistent template names; markDefault comes back
			// through ref.
			string name = InputBox.ExecuteLocalized("Save Template", "Select or enter template name",
				"", GetMutableTemplates(), false, "Save as Default", ref markDefault);
			if (String.IsNullOrEmpty(name))
			{
				return;
			}
			if (markDefault)
			{
				DefaultTemplateName = name;
			}
			ColumnStatesTemplate<ColumnState> template;
			// The name is matched by display text. A persistent match is refused, a non-persistent
			// match is overwritten in place, and a new name is appended through AddTemplate.
			int foundIndex = cbTemplates.FindStringExact(name);
			if (foundIndex > -1)
			{
				// Check whether predefined template to overwrite
				template = cbTemplates.Items[foundIndex] as ColumnStatesTemplate<ColumnState>;
				if (template.Persistent)
				{
					MessageDialog.AlertLocalized(FindForm(), "Template with this name could not be overwritten, please choose another name");
					return;
				}
			}
			else
			{
				template = new ColumnStatesTemplate<ColumnState>
				{
					Name = name,
					Persistent = false,
					States = new List<ColumnState>()
				};
				AddTemplate(template);
			}
			// The template takes the current list order, as SaveFromDialog does, but without the
			// inaccessible states.
			template.States.Clear();
			FullFillColumnStates(template.States, lvSelected, true);
			FullFillColumnStates(template.States, lvAvailable, false);
			cbTemplates.SelectedItem = template;
		}

		private IEnumerable<string> GetMutableTemplates()
		{
			foreach (ColumnStatesTemplate<ColumnState> template in cbTemplates.GetItems<ColumnStatesTemplate<ColumnState>>())
			{
				if (!template.Persistent)
				{
					yield return template.Name;
				}
			}
		}

		private void btRemoveTemplate_Click(object sender, EventArgs e)
		{
			if (cbTemplates.SelectedItem != null)
			{
				RemoveTemplate(cbTemplates.SelectedItem as ColumnStatesTemplate<ColumnState>);
			}
		}

		private void cbTemplates_SelectedIndexChanged(object sender, EventArgs e)
		{
			ColumnStatesTemplate<ColumnState> template = cbTemplates.SelectedItem as ColumnStatesTemplate<ColumnState>;
			// Remove is enabled only for a non-persistent template. The splitter or no selection
			// disables it and leaves the lists as they are.
			btRemoveTemplate.Enabled = (template != null) && !template.Persistent;
			if (template == null)
			{
				return;
			}
			FullFillListBoxes(template.States);
		}

		private void lvSelected_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ListView src = sender as ListView;
			// A double-click sends the selected items to the other list.
			MoveItems(src, ReferenceEquals(src, lvAvailable) ? lvSelected : lvAvailable);
		}

		private void btMoveUp_Click(object sender, EventArgs e)
		{
			if (lvSelected.Items.Count == 0) return;
			MoveUp(lvSelected);
		}

		private void btMoveDown_Click(object sender, EventArgs e)
		{
			if (lvSelected.Items.Count == 0) return;
			MoveDown(lvSelected);
		}
		#endregion

		private void btApply_Click(object sender, EventArgs e)
		{
			// The dialog stays open; the flag holds until OK reports it through SaveAll.
			ApplyToAll = true;
			btApplyToAll.Enabled = false;
		}
	}
}

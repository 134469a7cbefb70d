/*
 * A list view of hypothetical positions that ends with a placeholder "new item" row. Clicking the
 * placeholder, or selecting it without the mouse, raises CreateNewItemRequest instead of opening
 * an editor. HypoExtList re-adds the placeholder after Clear, Remove and Add. It also forwards
 * item property changes to the list through WeakPropertyChangedHandler so that rows refresh.
 */
using System;
using System.Collections.Generic;
using Drawing = System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI.MarginCalculator
{
	public class HypoPositionsExtListView : ExtEditableListView<HypoBase, HypoExtList, HypoPositionsExtView>
	{
		public event EventHandler CreateNewItemRequest;
		/// <summary>
		/// These enumerations skip the placeholder row, so callers see only real positions.
		/// </summary>
		public IEnumerable<HypoBase> FilteredList
		{
			get { return FilterList(this.List); }
		}
		public IEnumerable<HypoBase> FilteredSelectedObjects
		{
			get { return FilterList(this.SelectedObjects); }
		}

		/// <summary>
		/// Set while CreateNewItemRequest handlers run, so a selection or click raised from inside
		/// a handler does not fire the request again.
		/// </summary>
		private bool _NewItemActivated;

		public HypoPositionsExtListView()
		{
			this._showEditorOnMouseClick = false;
			this._showEditorOnDoubleClick = true;
			this.OnShowEditor += ProcessOnShowEditor;
		}

		public void SelectAll()
		{
			if (MultiSelect)
			{ // for multiline select
				SelectedObjects.Clear();
				foreach (HypoBase o in FilterList(RenderList))
					SelectedObjects.Add(o);
			}
		}

		public static IEnumerable<HypoBase> FilterList(IEnumerable<HypoBase> list)
		{
			return Tools.Filter<HypoBase>(list, hb => !(hb is HypoNewItem));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (Enabled)
			{
				ListViewItem item = GetItemAt(e.X, e.Y);
				if (CurrentEditor == null && item != null && item.Tag is HypoNewItem)
				{
					Cursor = Cursors.Hand;
					return;
				}
			}
			Cursor = Cursors.Default;
		}

		protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
		{
			base.OnItemSelectionChanged(e);
			// Only a selection made with no mouse button held counts here, such as one made from
			// the keyboard. Mouse clicks arrive through OnItemClicked.
			if (e.Item.Tag is HypoNewItem && e.IsSelected && MouseButtons == 0)
				OnNewItemActivated();
		}

		protected override void OnItemClicked(HypoBase obj)
		{
			base.OnItemClicked(obj);
			if (obj is HypoNewItem)
				OnNewItemActivated();
		}

		protected virtual void OnNewItemActivated()
		{
			if (!_NewItemActivated)
			{
				EventHandler handler = this.CreateNewItemRequest;
				if (handler != null)
				{
					try
					{
						_NewItemActivated = true;
						handler(this, EventArgs.Empty);
					}
					finally
					{
						_NewItemActivated = false;
					}
				}
			}
		}

		private void ProcessOnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
		{
			if (ListItem.Tag is HypoNewItem)
			{
				ShowEditor = false;
				return;
			}

			// A row whose Tag no longer matches the render list entry at its index gets no editor.
			if (this.RenderList[ListItem.Index] != ListItem.Tag)
			{
				ShowEditor = false;
				return;
			}
		}

		protected override void Sort(IColumn<HypoBase> SortColumn, bool Reverse)
		{
			this.RenderList.Sort(new HypoBaseComparer(SortColumn, this._columnView.DefaultColumn, Reverse));
		}
	}

	public class HypoPositionsExtView : ExtView<HypoBase>
	{
		public HypoPositionsExtView()
		{
			this.AddColumns
			(
				new CheckBoxHypoColumn("Enabled")
				, new ContractHypoColumn("Product")
				, new QuantityHypoColumn("Qty")
			);
		}
	}

	public class HypoExtList : ExtList<HypoBase>
	{
		public HypoExtList()
		{
			// In the designer the list stays empty.
			if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
				return;
			AddHypoNewItem();
		}

		public override void Clear()
		{
			base.Clear();
			AddHypoNewItem();
		}

		public override bool Remove(HypoBase item)
		{
			bool res = base.Remove(item);
			// The placeholder is restored even when the removed item was the placeholder itself.
			AddHypoNewItem();
			return res;
		}

		public override void Add(HypoBase item)
		{
			base.Add(item);
			// The handler object is not stored. It stays reachable through the item's
			// PropertyChanged subscription.
			WeakPropertyChangedHandler<HypoBase>.Create(item, OnItemChanged);
			// Adding a real item drops every placeholder row and puts one back at the end; scanning
			// backwards keeps RemoveAt from shifting the unvisited indices.
			for (int i = Count - 1; i >= 0; --i)
			{
				if (this[i] is HypoNewItem)
					RemoveAt(i);
			}
			AddHypoNewItem();
		}

		private void AddHypoNewItem()
		{
			// The single shared HypoNewItem.Instance is appended only when it is not already in
			// the list.
			if (this.Count == 0 || !this.Contains(HypoNewItem.Instance))
				base.Add(HypoNewItem.Instance);
		}

		void OnItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			HypoBase hypo = sender as HypoBase;
			if (hypo != null)
				this.Changed(hypo);
		}
	}
}

/*
 * Owner-draws the borderless, header-less list shown in the lookup drop-down. Selected rows get an
 * inset highlight bar, and each cell's text is drawn with its column's alignment. Rows whose text
 * colour equals the hint colour keep that colour when selected. Mouse moves repaint a row when the
 * pointer reaches one that has not been repainted since the last invalidation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI
{
	class LookupDropDownListView<T, ListT, ViewT> : ExtListView<T, ListT, ViewT> where T : class where ListT : BaseExtList<T>, new()
								where ViewT : ExtView<T>, new()
	{
		private readonly Color _HintColor;

		public LookupDropDownListView () : this( Color.LightGray ) 
		{ }

		public LookupDropDownListView(Color hintColor)
		{
			this.OwnerDraw = true;
			this.HideSelection = false;
			this.AllowColumnAutoShrink = true;

			this.BorderStyle = BorderStyle.None;
			this.HeaderStyle = ColumnHeaderStyle.None;

			_HintColor = hintColor;
		}

		protected override void OnCreateControl ()
		{
			base.OnCreateControl ();

			this.Dock = DockStyle.Fill;
        }

		/// <summary>
		/// Indexes of rows not yet repainted by OnMouseMove; OnInvalidated refills it with every
		/// row.
		/// </summary>
		private readonly List<int> _ItemsIndexes = new List<int>();

		#region Draw Item
		protected override void OnDrawColumnHeader ( DrawListViewColumnHeaderEventArgs e )
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader( e );
		}

		protected override void OnDrawItem ( DrawListViewItemEventArgs e )
		{
			if (e.Item.Selected)
			{
				Rectangle r = e.Bounds;
				// The bar starts 3 px in from the left and stops 2 px short of the right edge.
				r.X += 3;
				r.Width -= 5;

				e.Graphics.FillRectangle( SystemBrushes.Highlight, r );

				ControlPaint.DrawFocusRectangle( e.Graphics, r );
			}

			base.OnDrawItem( e );
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			// An ItemIndex of -1 takes the item's own text, font and colour; any other value takes
			// the subitem's.
			bool mainItem = e.ItemIndex == -1;

			Color foreColor = mainItem ? e.Item.ForeColor : e.SubItem.ForeColor;

			TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis | TextFormatFlags.LeftAndRightPadding;

			switch (e.Header.TextAlign)
			{
				case HorizontalAlignment.Right:
						flags |= TextFormatFlags.Right;
						break;
				case HorizontalAlignment.Center:
						flags |= TextFormatFlags.HorizontalCenter;
						break;
			}

			if (e.Item.Selected && foreColor != _HintColor)
				foreColor = SystemColors.HighlightText;

			TextRenderer.DrawText(e.Graphics, mainItem ? e.Item.Text : e.SubItem.Text, mainItem ? e.Item.Font : e.SubItem.Font,
			                      e.Bounds, foreColor, flags | TextFormatFlags.VerticalCenter);
			base.OnDrawSubItem(e);
		}
		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			var item = GetItemAt(e.X, e.Y);
			if (item != null && _ItemsIndexes.Contains(item.Index))
			{
				// Invalidate raises OnInvalidated, which refills the list, so the removal after it
				// leaves out only this row. Moving within the same row then repaints nothing until
				// the pointer reaches another row.
				this.Invalidate(item.Bounds);
				_ItemsIndexes.Remove(item.Index);
			}
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			// Every invalidation resets the list to hold each index once.
			_ItemsIndexes.Clear();
			for (int i = 0; i < this.Items.Count; i++)
			{
				var item = this.Items[i];
				if (item != null)
				{
					_ItemsIndexes.Add(item.Index);
				}
			}
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			// Redraws all rows so cell text follows the new column bounds.
			this.Invalidate();
			base.OnColumnWidthChanged(e);
		}
	}
}

/*
 * A list view for an options chain that works in call, put or strike mode, colors the Strike,
 * Symbol, Bid and Ask columns and bolds Strike. It keeps its parent's minimum width equal to the
 * total width of its titled columns. It replays header drags on a mirror list view through native
 * column messages.
 */
using TORLAFEN.UI.View;
using TORLAFEN.UI.View.Column;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Views
{
	public class OptionsChainListView : TORLAFEN.UI.View.ExtListView<TORLAFEN.API.UI.Classes.OptionsChainItem, OptionsChainList, OptionsChainView>
	{
		/// <summary>
		/// When set, each column reorder here is replayed on this view by column index, so the two
		/// views are expected to share column indexes.
		/// </summary>
		public OptionsChainListView MirrorListView;

		private System.Drawing.Font m_original;

		private System.Drawing.Font m_bold;

		private bool m_strike;

		private bool m_call;

		public bool Strike
		{
			get
			{
				return this.m_strike;
			}
			set
			{
				// Setting false only clears the flag here and leaves ColumnsView.Strike as it was.
				this.m_strike = value;
				if (this.m_strike)
				{
					this.ColumnsView.Strike = true;
				}
			}
		}

		public bool Call
		{
			get
			{
				// Strike wins: while it is set, both Call and Put read false.
				return !this.m_strike && this.m_call;
			}
			set
			{
				if (value)
				{
					this.ColumnsView.Call = true;
				}
				this.m_call = value;
			}
		}

		public bool Put
		{
			get
			{
				return !this.m_strike && !this.m_call;
			}
			set
			{
				if (value)
				{
					this.ColumnsView.Put = true;
				}
				// Put and Call write the same flag, so Put = true clears Call and Put = false sets
				// it.
				this.m_call = !value;
			}
		}

		protected OptionsChainView ColumnsView
		{
			get
			{
				return base.m_ColumnView as OptionsChainView;
			}
		}

		public OptionsChainListView()
		{
			base.m_CustomColor = TORLAFEN.UI.View.CustomColor.Custom;
		}

		public OptionsChainListView(IContainer container) : base(container)
		{
			base.m_CustomColor = TORLAFEN.UI.View.CustomColor.Custom;
		}

		public void UpdateMinSize()
		{
			int columnsWidth = 0;
			// Untitled columns are skipped, e.g. titled widths 60 and 80 plus an untitled 40 give
			// 140.
			foreach (ColumnHeader columnHeader in base.Columns)
			{
				if (columnHeader.Text != string.Empty)
				{
					columnsWidth += columnHeader.Width;
				}
			}
			if (base.Parent != null)
			{
				Size size = base.Parent.MinimumSize;
				int width = size.Width;
				if (width != columnsWidth)
				{
					base.Parent.MinimumSize = new Size(columnsWidth, base.Parent.MinimumSize.Height);
				}
			}
			if (this.Strike)
			{
				// In strike mode the control shrinks to its first column.
				base.Width = base.Columns[0].Width;
			}
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			this.UpdateMinSize();
		}

		/// <summary>
		/// Empty and without a base call, so header clicks neither reach the base class nor raise
		/// ColumnClick.
		/// </summary>
		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
		}

		protected override void OnColumnReordered(ColumnReorderedEventArgs e)
		{
			base.OnColumnReordered(e);
			if (this.MirrorListView != null)
			{
				List<int> list = new List<int>();
				// Pre-sizes the list so each slot can be filled by display position.
				list.AddRange(new int[base.Columns.Count]);
				foreach (ColumnHeader columnHeader in base.Columns)
				{
					TORLAFEN.UI.LVCOLUMN lVCOLUMN = default(TORLAFEN.UI.LVCOLUMN);
					lVCOLUMN.mask = 32u;
					TORLAFEN.UI.Tools.SendMessage(base.Handle, 4191u, columnHeader.Index, ref lVCOLUMN);
					// The message fills iOrder, so list becomes column indexes in current display
					// order.
					list[lVCOLUMN.iOrder] = columnHeader.Index;
				}
				// The event arrives before the move is applied, so it is applied here, e.g.
				// [0,1,2] with column 2 dropped at 0 gives [2,0,1].
				list.Remove(e.Header.Index);
				list.Insert(e.NewDisplayIndex, e.Header.Index);
				for (int i = 0; i < list.Count; i++)
				{
					TORLAFEN.UI.LVCOLUMN lVCOLUMN2 = default(TORLAFEN.UI.LVCOLUMN);
					lVCOLUMN2.mask = 32u;
					lVCOLUMN2.iOrder = i;
					// Puts the mirror's column list[i] at display position i.
					TORLAFEN.UI.Tools.SendMessage(this.MirrorListView.Handle, 4192u, list[i], ref lVCOLUMN2);
				}
				this.MirrorListView.Refresh();
			}
		}

		private Font GetBoldFont()
		{
			// Reference comparison, so the bold copy is rebuilt only after Font is replaced.
			if (this.Font != this.m_original)
			{
				this.m_original = this.Font;
				this.m_bold = new Font(this.m_original.FontFamily, this.m_original.Size, FontStyle.Bold);
			}
			return this.m_bold;
		}

		protected override ListViewItem CreateItem(int index)
		{
			ListViewItem listViewItem = base.CreateItem(index);
			// Without this, the per-subitem colors and fonts below would be ignored.
			listViewItem.UseItemStyleForSubItems = false;
			for (int i = 0; i < base.Columns.Count; i++)
			{
				ColumnHeader columnHeader = base.Columns[i];
				Color color;
				switch (columnHeader.Text.Trim())
				{
					case "Strike":
						color = SystemColors.HotTrack;
						listViewItem.SubItems[i].Font = this.GetBoldFont();
						break;
					case "Symbol":
					case "Bid":
					case "Ask":
						color = SystemColors.HotTrack;
						break;
					default:
						color = SystemColors.WindowText;
						break;
				}
				listViewItem.SubItems[i].ForeColor = color;
			}
			return listViewItem;
		}
	}
}

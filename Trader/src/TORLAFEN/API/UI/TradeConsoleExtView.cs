/*
 * Shows contracts with their positions and quotes in an editable WinForms list view.
 * TradeConsoleExtList holds one PositionState per contract and keeps its symbols while it is
 * cleared. It reloads them by resolving each symbol and subscribing to prices, and it refreshes
 * entries on price, position and order events from the global client. TradeConsoleExtListView
 * edits a few columns, accepts dragged lists of contracts and hands sub-item drawing to
 * QuoteListViewPainter, which draws only while a WM_PAINT message is being handled.
 * TradeConsoleExtView defines the columns and formats price values per contract.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
	public class qvTradeConsolePanel : QuickViewPanel<TradeConsoleExtListView>
	{
		public qvTradeConsolePanel()
		{


		}
	}

	public class TradeConsoleExtListView : ExtEditableListView<PositionState, TradeConsoleExtList, TradeConsoleExtView>
	{
		/// <summary>
		/// Matched against a column's Name in GetEditableColumnAt, not against its Title as
		/// GetColumnIndex(string) does.
		/// </summary>
		public static readonly List<string> EditableColumns = new List<string> {"Net Pos", "StopLoss", "TakeProfit"};

		private const int WM_PAINT = 0x000F;

		public TradeConsoleExtListView()
		{
			_hideEditorOnListItemChanged = false;
			_showEditorOnMouseClick = false;
			_acceptChangesOnEnter = true;

			AllowDrop = true;
			// The menu is suppressed whenever the mouse is over an editable column.
			ContextMenuStrip.Opening += ContextMenuStrip_Opening;

			painter = new QuoteListViewPainter(this, new QuotesDisplayConfig());
		}


		#region Contract

		/// <summary>
		/// Replaces the selection with the first row whose contract equals the given one. A null
		/// contract or one not in the list leaves the selection unchanged.
		/// </summary>
		public void SelectItemFor(Contract contract)
		{
			if (contract == null) return;
			var f = List.Find(s=> s.Position.Contract == contract);

			if (f == null) return;
			var index = List.IndexOf(f);
			SelectedIndices.Clear();
			SelectedIndices.Add(index);
		}


		#endregion


		#region Editor

		public void ShowEditor()
		{
			ShowEditor(CursorItem, CursorSubItem);
		}


		public void AssignEditor(string columnCaption, Control editor)
		{
			AssignEditor(GetColumnIndex(columnCaption), editor);
		}

		#region Utilities

		/// <summary>
		/// Returns -1 when no column has this title.
		/// </summary>
		public int GetColumnIndex(string columnCaption)
		{
			return ColumnView.Columns.FindIndex(col => col.Title == columnCaption);
		}

		/// <summary>
		/// Hit-tests a client point and returns -1 when the point is not over a row or a sub-item.
		/// </summary>
		public int GetColumnIndex(Point location)
		{
			var item = GetItemAt(location.X, location.Y);
			if (item == null)
				return -1;

			var subItem = item.GetSubItemAt(location.X, location.Y);
			if (subItem == null)
				return -1;

			return item.SubItems.IndexOf(subItem);
		}

		/// <summary>
		/// Returns the column Name only when it is one of EditableColumns, and null for other
		/// columns or empty space.
		/// </summary>
		public string GetEditableColumnAt(Point location)
		{
			var colIndx = GetColumnIndex(location);
			if (colIndx<0)
				return null;
			
			var name = Columns[colIndx].Name;
			
			if (!EditableColumns.Contains(name))
				return null;

			return name;
			
		}

		#endregion

		#endregion




		#region Contract Dragging


		/// <summary>
		/// Yields null when the drag payload is not a List&lt;Contract&gt;, which the drag handlers
		/// treat as a foreign drop.
		/// </summary>
		private static List<Contract> GetDraggedContracts(IDataObject data)
		{
			return data.GetData(typeof(List<Contract>)) as List<Contract>;
		}

		/// <summary>
		/// Dropped contracts are appended in order. AddContract skips any that are already listed.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			var draggedContracts = GetDraggedContracts(e.Data);
			if (draggedContracts == null)
			{
				base.OnDragDrop(e);
				return;
			}

			foreach (var contract in draggedContracts)
			{
				List.AddContract(contract);
			}
		}

		/// <summary>
		/// The base handler is not called, so only contract lists ever show the Copy cursor.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			e.Effect = GetDraggedContracts(e.Data) == null ? DragDropEffects.None : DragDropEffects.Copy;
		}

		/// <summary>
		/// Only the contract of SelectedObject is dragged, even when several rows are selected.
		/// </summary>
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			DoDragDrop(new List<Contract> { SelectedObject.Position.Contract }, DragDropEffects.Copy);
		}

		#endregion







		#region Painting

		private readonly QuoteListViewPainter painter;

		private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			// MousePosition is in screen coordinates and must be converted before the column hit
			// test.
			var name = GetEditableColumnAt(PointToClient(MousePosition));
			e.Cancel = name != null;
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			painter.OnDrawSubItem(e, base.OnDrawSubItem);
		}

		/// <summary>
		/// The painter ignores draw requests outside this window, so the flag brackets only the
		/// base handling of WM_PAINT.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_PAINT)
			{
				painter.InWmPaintMsg = true;
				base.WndProc(ref m);
				painter.InWmPaintMsg = false;
			}
			else
				base.WndProc(ref m);
		}

		#endregion
	}


	/// <summary>
	/// Draws list view cells with row banding, selection color, tick highlights on the Ask, Bid and
	/// Last columns, and optional grid lines, all taken from QuotesDisplayConfig.
	/// </summary>
	class QuoteListViewPainter
	{
		private readonly ListView listView;
		private Pen horizontalGridPen;
		private Pen verticalGridPen;

		public QuoteListViewPainter(ListView listView, QuotesDisplayConfig displaySettings)
		{
			this.listView = listView;
			DisplaySettings = displaySettings;
			AllocateResources();
		}

		public QuotesDisplayConfig DisplaySettings { get; set; }
		public bool InWmPaintMsg { get; set; }

		#region Painting

		/// <summary>
		/// Only the constructor calls this, so the pens keep the grid colors of the first settings
		/// object.
		/// </summary>
		private void AllocateResources()
		{
			verticalGridPen?.Dispose();
			verticalGridPen = new Pen(DisplaySettings.VerticalGridColor);

			horizontalGridPen?.Dispose();
			horizontalGridPen = new Pen(DisplaySettings.HorizontalGridColor);
		}


		#endregion
		/// <summary>
		/// Falls back to the default painter when the settings need nothing custom. Otherwise it
		/// fills the background, applies the highlight, draws the text with the column's alignment
		/// and adds grid lines.
		/// </summary>
		public void OnDrawSubItem(DrawListViewSubItemEventArgs e, Action<DrawListViewSubItemEventArgs> defaultPainter)
		{
			if (!InWmPaintMsg)
				return;

			var column = listView.Columns[e.ColumnIndex];
			var colname = column.Name;
			var highlight = (colname == "Ask" || colname == "Bid" || colname == "Last") && DisplaySettings.HighlightMethod != HighlightMethod.DontHighlight;

			// condition to default paint the list view subitem
			if (DisplaySettings.SelectedRowColor == SystemColors.Highlight && !highlight && !DisplaySettings.ShowVerticalGrid && !DisplaySettings.ShowHorizontalGrid)
			{
				defaultPainter.Invoke(e);
				return;
			}


			// custom paint the list view subitem
			var selected = e.Item.Selected;
			var cellcolor = GetCellColor(e.ItemIndex, colname, selected);
			var highlightcolor = GetHighlightCellColor(e.ItemIndex, colname, selected);

			// For OverTheCell highlighting the highlight fill replaces the background, so the fill
			// is skipped when a highlight color exists.
			if (highlightcolor == Color.Transparent || DisplaySettings.HighlightMethod != HighlightMethod.OverTheCell)
				FillCell(e, cellcolor);

			HighlightCell(e.Graphics, e.Bounds, highlightcolor);

			var ch = listView.Columns[e.ColumnIndex];

			// Maps the column alignment to text flags. Left maps to 0, the default for
			// TextRenderer.
			var flags = ch.TextAlign == HorizontalAlignment.Left ? 0 : ch.TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;

			flags |= TextFormatFlags.WordEllipsis;
			flags |= TextFormatFlags.NoPrefix;
			flags |= TextFormatFlags.VerticalCenter;

			// Cells that are selected or have no highlight get the selection or sub-item color.
			// Highlighted cells that are not selected use DefaultFontColor so the text stays
			// readable on the highlight.
			var fontcolor = highlightcolor == Color.Transparent || highlightcolor == Color.Empty || selected
				? GetHighlightTextColor(e.ItemIndex, colname, e.SubItem, selected)
				: DisplaySettings.DefaultFontColor;


			TextRenderer.DrawText(e.Graphics, e.SubItem.Text, DisplaySettings.DefaultFont, new Rectangle(e.Bounds.Location, new Size(e.Bounds.Width, e.Bounds.Height)), fontcolor, flags);
			DrawGridLines(e.Graphics, e.Bounds);
		}

		/// <summary>
		/// A selected row with the system color uses the system highlight text color, and a custom
		/// selection color uses DefaultFontColor. An unselected cell keeps its sub-item ForeColor.
		/// </summary>
		public Color GetHighlightTextColor(int rowindex, string colname, ListViewItem.ListViewSubItem subitem, bool selected)
		{
			return selected ? (DisplaySettings.SelectedRowColor == SystemColors.Highlight ? SystemColors.HighlightText : DisplaySettings.DefaultFontColor) : subitem.ForeColor;
		}

		public void DrawGridLines(Graphics g, Rectangle r)
		{
			// When both grids share a color, one rectangle outline draws all four edges.
			if (DisplaySettings.ShowVerticalGrid && DisplaySettings.ShowHorizontalGrid && verticalGridPen.Color == horizontalGridPen.Color)
			{
				g.DrawRectangle(horizontalGridPen, r);
				return;
			}

			if (DisplaySettings.ShowHorizontalGrid)
			{
				g.DrawLine(horizontalGridPen, r.Left, r.Top, r.Right, r.Top);
				g.DrawLine(horizontalGridPen, r.Left, r.Bottom, r.Right, r.Bottom);
			}

			if (DisplaySettings.ShowVerticalGrid)
			{
				g.DrawLine(verticalGridPen, r.Left, r.Top, r.Left, r.Bottom);
				g.DrawLine(verticalGridPen, r.Right, r.Top, r.Right, r.Bottom);
			}
		}

		public void FillCell(DrawListViewSubItemEventArgs e, Color c)
		{
			FillCell(e.Graphics, e.Bounds, c);
		}

		public void FillCell(Graphics g, Rectangle r, Color c)
		{
			using (Brush b = new SolidBrush(c))
			{
				g.FillRectangle(b, r);
			}
		}

		/// <summary>
		/// AroundTheCell draws a 2-pixel frame inside the cell. OverTheCell fills the whole cell.
		/// </summary>
		public void HighlightCell(Graphics g, Rectangle r, Color c)
		{
            var method = DisplaySettings.HighlightMethod;

			if (c == Color.Transparent || method == HighlightMethod.DontHighlight)
				return;

            if (method == HighlightMethod.AroundTheCell)
			{
				using (var pen = new Pen(c, 2))
				{
					var rect = new Rectangle(r.Location, r.Size);
                    rect.Location.Offset(1, 1);
					// Shrinks the frame by 2 pixels on each side: a 100x20 cell at (0,0) becomes
					// 96x16 at (2,2).
					rect.Inflate(-2, -2);
					g.DrawRectangle(pen, rect);
				}
			}
            else if (method == HighlightMethod.OverTheCell)
			{
				FillCell(g, r, c);
			}
		}

		/// <summary>
		/// A selected row takes SelectedRowColor. If the row is not selected, or that setting is
		/// Color.Empty, the banding color is used.
		/// </summary>
		public Color GetCellColor(int rowindex, string colname, bool selected)
		{
			Color color = Color.Empty;


			if (selected)
				color = DisplaySettings.SelectedRowColor;
			if (color == Color.Empty)
				color = GetRotateColor(rowindex);

			return color;
		}

		/// <summary>
		/// Reads the row's PositionState from the item Tag. An up tick or a new high wins over a
		/// down tick or a new low. Any other column or no tick gives Transparent, which means no
		/// highlight.
		/// </summary>
		public Color GetHighlightCellColor(int rowindex, string colname, bool selected)
		{
			var color = Color.Transparent;
			var item = listView.Items[rowindex].Tag as PositionState;

			if (colname == "Ask")
			{
				if (item.Tracker.IsUpAsk) color = DisplaySettings.UpTickColor;
				else if (item.Tracker.IsDownAsk) color = DisplaySettings.DownTickColor;
			}
			else if (colname == "Bid")
			{
				if (item.Tracker.IsUpBid) color = DisplaySettings.UpTickColor;
				else if (item.Tracker.IsDownBid) color = DisplaySettings.DownTickColor;
			}
			else if (colname == "Last")
			{
				if (item.Tracker.IsNewHigh) color = DisplaySettings.NewHighColor;
				else if (item.Tracker.IsNewLow) color = DisplaySettings.NewLowColor;
			}
			return color;
		}

		public Color GetRotateColor(int rowindex)
		{
			Color color = Color.Transparent;
			if (DisplaySettings.RotateEvenRowColor)
			{
				// Bands come in blocks of RowsToRotateEvenRowColor rows. With 2, rows 0–1 give 0
				// (odd color), rows 2–3 give 1 (even color) and rows 4–5 give 2, which is 0 mod 2
				// (odd color).
				color = rowindex / DisplaySettings.RowsToRotateEvenRowColor % 2 == 1 ? DisplaySettings.EvenRowColor : DisplaySettings.OddRowColor;
			}
			else
			{
				color = DisplaySettings.OddRowColor;
			}
			return color;
		}
	}

	/// <summary>
	/// Keeps one PositionState per contract, in display order. While not loaded it keeps only
	/// symbol strings in StoredContracts.
	/// </summary>
	public class TradeConsoleExtList : BaseExtList<PositionState>
	{
		/// <summary>
		/// Loaded decides whether symbols come from the live items or from StoredContracts. Loading
		/// blocks a second reload while one is running.
		/// </summary>
		private bool Loaded;
		private bool Loading;

		public TradeConsoleOptions Options = new TradeConsoleOptions();
		private readonly List<string> StoredContracts = new List<string>();
		public TradeConsoleExtList()
		{
			AssignGlobalEventHandlers();
		}

		/// <summary>
		/// When loaded, refreshes StoredContracts from the current rows first. It returns the
		/// internal list, not a copy.
		/// </summary>
		public List<string> Symbols
		{
			get
			{
				if (Loaded) SetSymbols(GetSymbols());
				return StoredContracts;
			}
		}
		
		/// <summary>
		/// Swaps with the previous row and raises a change for both rows. indx must be at least 1.
		/// </summary>
		public void MoveUp(int indx)
		{
			var help = this[indx];
			this[indx] = this[indx-1];
			this[indx-1] = help;
			RaiseItemChanged(indx, this[indx]);
			RaiseItemChanged(indx-1, this[indx-1]);
		}

	

		/// <summary>
		/// Swaps with the next row. indx must be less than Count - 1.
		/// </summary>
		public void MoveDown(int indx)
		{
			var help = this[indx];
			this[indx] = this[indx+1];
			this[indx+1] = help;
			RaiseItemChanged(indx, this[indx]);
			RaiseItemChanged(indx + 1, this[indx + 1]);
		}

		public bool AddContract(Contract contract)
		{
			return InsertContract(Count, contract);
		}

		/// <summary>
		/// Returns false and inserts nothing when the contract is already listed.
		/// </summary>
		public bool InsertContract(int index, Contract contract)
		{
			var exists = Find(item => item.Position.Contract == contract);

			if (exists != null) return false;

			Insert(index, CreatePositionState(contract));
			return true;
		}

		private TORLAFENClient OECAPI => TORLAFENClient.Global;

		public override void Dispose()
		{
			Clear();
			RemoveGlobalEventHandlers();
		}

		/// <summary>
		/// Unsubscribes only while fully connected. Resetting Loaded makes later symbol reads use
		/// the saved list.
		/// </summary>
		public override void Clear()
		{
			SetSymbols(GetSymbols());  //save them for later in case we will need them again
			if (OECAPI.CompleteConnected)
			{
				foreach (var state in this)
				{
					OECAPI.Unsubscribe(state.Position.Contract);
				}
			}

			base.Clear();
			Loaded = false;
		}

		/// <summary>
		/// Copies the symbols before Clear because Clear rewrites StoredContracts and the recursive
		/// load consumes its list.
		/// </summary>
		public void EnsureLoaded()
		{
			if (Loading) return;

			Loading = true;
			var load = new List<string>(Symbols);

			Clear();

			EnsureLoaded(load);
		}

		#region local utilities
		/// <summary>
		/// Resolves one symbol at a time and starts the next only from the previous callback, so
		/// contracts are added in stored order. Symbols that resolve to null are dropped. For
		/// ["A","B"], it resolves A, adds and subscribes it, then does B, then finds the list empty
		/// and marks the list loaded.
		/// </summary>
		private void EnsureLoaded(List<string> storedContracts)
		{
			if (storedContracts.Count == 0)
			{
				Loaded = true;
				Loading = false;
				return;
			}
			var item = storedContracts[0];
			storedContracts.RemoveAt(0);

			Hub.Instance.ResolveExactContract(item, (contract) =>
			{
				if (contract != null)
				{
					Add(CreatePositionState(contract));
					TORLAFENClient.Global.Subscribe(contract, snapshot: false);
				}
				EnsureLoaded(storedContracts);
			});
		}

		/// <summary>
		/// Uses the selected account's average position when there is one. With no account or no
		/// position it uses a DummyPositionWrapper.
		/// </summary>
		private PositionState CreatePositionState(Contract contract)
		{
			IPositionWrapper pos = null;

			var act = Hub.Instance.SelectedAccount.Value[contract];
			if (act==null || act.AvgPositions[contract]==null)
			{
				
				pos = new DummyPositionWrapper(act, contract);
			}
			else
			{
				pos = act.AvgPositions[contract];
			}


			return new PositionState(pos, Options);
		}

		/// <summary>
		/// Ignores contracts not in the list. A dummy position becomes a real wrapper once the
		/// account has an average position for the contract and passes the selected-account test.
		/// Levels are then recomputed and the change is raised.
		/// </summary>
		private void UpdatePosition(Account account, Contract contract)
		{
			var state = Find(i => i.Position.Contract == contract);

			if (state == null) return;

			if (state.Position is DummyPositionWrapper)
			{
				var pos = account.AvgPositions[contract];
				if (pos != null && Hub.Instance.SelectedAccount.Value.Test(new AccountOrBlock(account)))
				{
					state.Position = new OrdinaryPositionWrapper(pos);
				}
			}

			state.UpdateLevels();

			Changed(state);
		}

		/// <summary>
		/// Always returns a new list, so SetSymbols can clear StoredContracts without losing the
		/// source.
		/// </summary>
		private IEnumerable<string> GetSymbols()
		{

			return Loaded
				? new List<string>(Tools.Convert(this, x => x.Position.Contract.Symbol))
				: new List<string>(StoredContracts);
		}

		private void SetSymbols(IEnumerable<string> value)
		{
			StoredContracts.Clear();
			StoredContracts.AddRange(value);
		}
		#endregion

		#region Global Event Handlers

		/// <summary>
		/// Subscribes nothing when no global client exists. RemoveGlobalEventHandlers mirrors this.
		/// </summary>
		public void AssignGlobalEventHandlers()
		{
			if (TORLAFENClient.Global != null)
			{
				TORLAFENClient.Global.OnAvgPositionChanged += Global_OnAvgPositionChanged;
				TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;

				// EVENTS FOR UPDATING AvgPositions

				TORLAFENClient.Global.OnCommandUpdated += Global_OnCommandUpdated;
				TORLAFENClient.Global.OnOrderStateChanged += Global_OnOrderStateChanged;
				TORLAFENClient.Global.OnOrderFilled += Global_OnOrderFilled;

				
				TORLAFENClient.Global.OnDisconnected += Global_OnDisconnected;

				Hub.Instance.SelectedAccount.OnPropertyChanged += SelectedAccount_OnPropertyChanged;

			}
		}

		void Global_OnDisconnected(bool Unexpected)

		{
			// Clearing Loading first lets a later EnsureLoaded run even if a load was cut off by
			// the disconnect.
			Loading = false;
			Clear();
		}

		/// <summary>
		/// A change of account rebuilds every row, so positions come from the new account.
		/// </summary>
		void SelectedAccount_OnPropertyChanged(IMultiAssetAccountOrBlock value)
		{
			EnsureLoaded();
		}

		public void RemoveGlobalEventHandlers()
		{
			if (TORLAFENClient.Global != null)
			{

				Hub.Instance.SelectedAccount.OnPropertyChanged -= SelectedAccount_OnPropertyChanged;
				TORLAFENClient.Global.OnDisconnected -= Global_OnDisconnected;

				TORLAFENClient.Global.OnAvgPositionChanged -= Global_OnAvgPositionChanged;
				TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
				TORLAFENClient.Global.OnCommandUpdated -= Global_OnCommandUpdated;
				TORLAFENClient.Global.OnOrderStateChanged -= Global_OnOrderStateChanged;
				TORLAFENClient.Global.OnOrderFilled -= Global_OnOrderFilled;
			}
		}

		private void Global_OnAvgPositionChanged(Account Account, Position ContractPosition)
		{
			UpdatePosition(Account, ContractPosition.Contract);
		}

		private void Global_OnPriceChanged(Contract Contract, Price Price)
		{
			var state = Find(x => x.Position.Contract == Contract);
			if (state != null)
			{
				// The tracker's tick flags drive the Ask, Bid and Last highlights in
				// QuoteListViewPainter.
				state.Tracker.AddPrice(Price);
				Changed(state);
			}
		}

		/// <summary>
		/// Command, state and fill events for an order each refresh that order's contract position.
		/// </summary>
		private void Global_OnCommandUpdated(Order Order, Command Command)
		{
			UpdatePosition(Order.Account, Order.Contract);
		}

		private void Global_OnOrderStateChanged(Order Order, OrderState OldOrderState)
		{
			UpdatePosition(Order.Account, Order.Contract);
		}

		private void Global_OnOrderFilled(Order Order, Fill Fill)
		{
			UpdatePosition(Order.Account, Order.Contract);
		}

		#endregion
	}



	public class TradeConsoleExtView : ExtView<PositionState>
	{
		public TradeConsoleExtView()
		{
			AddView<IPositionWrapper>(new Column<IPositionWrapper>("Position", "Position"), new AvgPositionView());
			AddView(new Column<Price>("Price", ps => ps.Position.Contract.CurrentPrice), Singleton<PriceView>.Instance);
			AddColumns(new TakeProfitColumn(), new StopLossColumn());


		}

		#region default format of a column's string value if it is a price

		/// <summary>
		/// Double columns under "Price.", except Chg%, are wrapped so values are formatted for each
		/// row's contract.
		/// </summary>
		protected override IColumn<PositionState> Transform(IColumn<PositionState> col)
		{
			if (col.Type == typeof(double) && col.FullTitle.StartsWith("Price.") && col.Title != "Chg%")
			{
				col = new CustomPriceColumn(col as Column<PositionState, double>);
				return col;
			}
			return col;
		}



		public class CustomPriceColumn : Column<PositionState, double>
		{
			public CustomPriceColumn(Column<PositionState, double> copy)
				: base(copy)
			{
			}
			public override string GetString(PositionState item)
			{
				// An empty string is shown when there is no row.
				if (item == null) return "";

				return Singleton<CustomPriceFormat>.Instance.PriceToString(item.Position.Contract, this[item]);
			}
		}
        #endregion

        private class StopLossColumn : Column<PositionState.ExitLevel>
        {
            public StopLossColumn() : base("StopLoss")
            {
            }
        }

        private class TakeProfitColumn : Column<PositionState.ExitLevel>
        {
            public TakeProfitColumn() : base("TakeProfit")
            {
            }
        }
    }
		
}

/*
 * Draws and drives a vertical price ladder. Each row is one price, Step apart, counting down from
 * BasePrice at the top, and each row is split into the columns that ApplyOptions lays out. Order,
 * bid, ask, histogram and phantom cells live in PricedCellList maps keyed by the price's index on
 * the Step grid; AddItem fills them, and OnPaint and DrawItem paint them row by row. Mouse
 * handlers turn pixel positions into a price and a column, track the hovered cell, and run drag
 * and right-button selection sequences that end in the Cell* events. InitFont sizes rows and
 * columns from the font and digit counts, so it must run before ApplyOptions; both run at
 * construction, and again when sizes or text widths change.
 */
using System ;
using System.Drawing ;
using System.Drawing.Drawing2D ;
using System.Windows.Forms ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Security.Permissions ;
using System.Runtime.InteropServices ;

using BRIRETO.CommLib ;
using TORLAFEN.UI ;
using TORLAFEN.API ;
using IContainer = System.ComponentModel.IContainer;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Init hands this control to every Tracked price field. OnValueChanged repaints the rows of an
	/// old and a new price.
	/// </summary>
	public class DOMListBox : Panel, ITrackHandler
	{
		public ToolTip toolTip ;


		//Variables to resize Form
		//Width needed to shrink by if resized
		public int ShrinkNeeded ;

       // _fpreset is used here internally 
       // to ensure that FPU state is correct
        [DllImport("msvcrt.dll")]
        private static extern void _fpreset() ;

        /// <summary>
        /// Minimum number of characters reserved for price text. The BasePrice setter raises
        /// PriceColumnLength above this when the formatted top or bottom price is longer.
        /// </summary>
        private const int MinPriceColumnLength = 8;
        private int PriceColumnLength { get; set; } = MinPriceColumnLength;
        private const int MinAskBidColumnLenght = 4;
        /// <summary>
        /// Stays None until a bid or ask value has more digits than MinAskBidColumnLenght. After
        /// that it only grows, until Clean resets it.
        /// </summary>
        private Maybe<int> _maxAskBidDigitsCount = Maybe<int>.None;

		/// <summary>
		/// Price distance between adjacent rows. GetPriceIndex and EqualPrices divide by it, and
		/// every row price is BasePrice minus a whole number of Steps.
		/// </summary>
		public double Step ;
		public Tracked LastPrice ;
		public Tracked CurrentPrice ;
		public Tracked AskPrice ;
		public Tracked BidPrice ;
		public Tracked HighPrice ;
		public Tracked LowPrice ;
		/// <summary>
		/// The sign gives the position side and the absolute value gives the entry price. DrawItem
		/// draws a right-pointing marker for positive values and a left-pointing marker for
		/// negative ones.
		/// </summary>
		public Tracked PosPrice ;

		/// <summary>
		/// Column under the mouse, set by UpdateHover together with CurrentPrice.
		/// </summary>
		public DOMColumn CurrentCol ;

		public bool ShowLastVolume = true ;
		public bool AutoCenter ;
		public bool ShowVolumeHistogram ;

		public bool ShowPnLColumn = true ;
		public bool HighlightLastPrice = true ;
		public bool HighlightEntryPrice ;

		/// <summary>
		/// DrawItem calls this for each price row when FormatPrice is set and ShowPnLColumn is on,
		/// without checking it for null there.
		/// </summary>
		public FormattedPrePnLGetter GetFormattedPnL ;

		public Color EntryLongPriceBackgroundColor ;
		public Color EntryShortPriceBackgroundColor ;

		public Color VolumeHistogramBackgroundColor = Color.White ;
		public Color LastPriceBackgroundColor = Color.LightYellow ;

		public HistogramPosition HistogramPosition ;

		// Cache info about last highlighted order
		public OrderCell CurrentObject;

		/// <summary>
		/// Each map is keyed by GetPriceIndex(price), so setting a price that is already present
		/// replaces that row's cell.
		/// </summary>
		public PricedCellList LeftOrders = new PricedCellList() ;
		public PricedCellList Bids = new PricedCellList() ;
		public PricedCellList Asks = new PricedCellList() ;
		public PricedCellList RightOrders = new PricedCellList() ;
		public PricedCellList Histogram = new PricedCellList() ;

		/// <summary>
		/// Drawn in steel blue before the order lists of the same row, so real orders are painted
		/// over them.
		/// </summary>
		public PricedCellList LeftPhantoms = new PricedCellList() ;
		public PricedCellList RightPhantoms = new PricedCellList() ;

		/// <summary>
		/// Filled through AddToSelection while a drag or right-button selection runs. OnMouseUp
		/// empties it when the gesture ends.
		/// </summary>
		public List<OrderCell> Selection = new List<OrderCell>() ;

		/// <summary>
		/// Left-to-right column layout built by ApplyOptions. GetColumn, GetRect and DrawItem all
		/// walk it in order.
		/// </summary>
		public DOMColumnInfo[] Columns ;

		/// <summary>
		/// int.MaxValue means no shrink amount is pending. InitFont stores the width slack here
		/// when the histogram is turned on.
		/// </summary>
		private int _delta = int.MaxValue ;

		private Pen _highPen ;
		private Pen _lowPen ;

		private DOMColumn _selColumn ;

		private DOMColumn _dragColumn ;

		private bool _selecting ;
		private bool _dragging ;

		private double _dragPrice ;
		/// <summary>
		/// Price of the top row. Read and write it through BasePrice so the price column width
		/// follows.
		/// </summary>
		private double _basePrice ;

		private StringFormat _fmt ;

		public event HighlightedCallback OnHighlighted ;



		public delegate string CurrencyStringGetter() ;


		public delegate string FormatPriceDelegate( double price ) ;


		public event FormatPriceDelegate FormatPrice ;




		public delegate string FormattedPrePnLGetter( double price ) ;



		public delegate bool HighlightedCallback( DOMColumn col, double price, ref Color color ) ;


		public event CellMouseDelegate OnCellClicked ;

		public event CellMouseDelegate OnCellMouseUp ;

		public event CellMouseDelegate OnCellMouseMove ;

		public event CellMouseDelegate OnCellMouseDown ;

		public event CellMouseDelegate OnCellDragged ;

		public event CellMouseDelegate OnCellsMarked ;

		public event CellMouseDelegate OnCellSelecting ;

		public event CellHasAlertDelegate OnCellHasAlert ;



		public interface IDrawable
		{
			void Draw( DOMListBox list, Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX ) ;
		}

		Font _boldFont ;

		/// <summary>
		/// Histogram flag seen by the previous InitFont call, used to detect when the histogram is
		/// switched on or off.
		/// </summary>
		bool _lastHistStatus ;

		/// <summary>
		/// Pixel widths computed by InitFont. The center column width includes the last-volume
		/// sub-column, when shown, plus the price and PnL text.
		/// </summary>
		int _centerWidth ;
		int _pnLColumnWidth ;
		int _subColumnWidth ;


		/// <summary>
		/// Caches Font on first use. InitFont clears the cache so that a changed Font is picked up.
		/// </summary>
		protected Font CachedFont
		{
			get
			{
				if( _cachedFont == null )
				{
					_cachedFont = Font ;
				}

				return _cachedFont ;
			}
		}

		/// <summary>
		/// Whole rows that fit. For example, a height of 400 with a row height of 18 gives 22; the
		/// partial row below is painted by OnPaint but not counted here.
		/// </summary>
		public int ItemCount
		{
			get
            {
                return ClientRectangle.Height / _itemHeight;
			}
		}

		
		private double BasePrice
		{
			get
			{
				return _basePrice ;
			}

			set
            {
                _basePrice = value ;
                // Setting BasePrice calls FormatPrice for the top and bottom rows, so FormatPrice
                // needs a subscriber first. ItemCount also divides by _itemHeight, which InitFont
                // sets. Widths are recomputed only when the longest text length changes.
                var maxLength = Math.Max(MinPriceColumnLength, Math.Max(FormatPrice(TopPrice).Length, FormatPrice(BottomPrice).Length));
                if(maxLength != PriceColumnLength)
                {
                    PriceColumnLength = maxLength;
                    InitFont();
                }
                
			}
		}

		public double TopPrice
		{
			get
			{
                return BasePrice;
			}
		}

		public double BottomPrice
		{
			get
			{
                // With BasePrice 100, Step 0.25 and 20 rows, the bottom row shows 100 − 19 × 0.25
                // = 95.25.
                return BasePrice - ((ItemCount - 1) * Step);
			}
		}

		int _lastVolume ;	

		public int LastVolume
		{
			get
			{
                return _lastVolume ;
			}
			set
			{
                // Repaints only the last-price row, and only when the value actually changes.
                if( value != _lastVolume )
				{
					_lastVolume = value ;

					InvalidateCell( (double) LastPrice ) ;
				}
			}
		}

        public int LeftColumnWidth
        {
            get
            {
                // Half of what remains after the center and histogram columns; the buy and sell
                // sides each get one half.
                return (ClientRectangle.Width - CenterColumnWidth - HistogramColumnWidth)/2;
            }
        }

        public int HistogramColumnWidth
        {
            get
            {
                if (!ShowVolumeHistogram)
                    return 0 ;

                // Client width minus the center column and four sub-columns (two order columns and
                // the bid and ask columns, each sized as a sub-column), floored at zero.
                return Math.Max(0, ClientRectangle.Width - CenterColumnWidth - (_subColumnWidth*2)*2);
            }
        }

        public int CenterColumnWidth
        {
            get { return _centerWidth; }
        }

		/// <summary>
		/// Last mouse position, or −1 after the mouse leaves. Scroll reuses it to refresh the
		/// hover, and drawable cells receive the X value.
		/// </summary>
		private int _lastX = -1, _lastY = -1;

		/// <summary>
		/// Builds Columns from left to right by chaining each column from the previous one, then
		/// gives each column a width and an X offset that accumulates widths.
		/// </summary>
		public void ApplyOptions()
		{
			// One entry fewer than the number of DOMColumn names, and one more fewer when the
			// histogram is hidden.
			int colCount = Enum.GetNames( typeof( DOMColumn ) ).Length - 1;

			colCount = ShowVolumeHistogram ? colCount : colCount - 1;

			Columns = new DOMColumnInfo[colCount] ;
		
			int shift = 0 ;

			// Set once the histogram has been placed, so it is never chosen a second time.
			bool histRight = false;

			DOMColumn lastCol = DOMColumn.None ;

			for( int i = 0 ; i < Columns.Length ; i++ )
			{
				DOMColumnInfo info = new DOMColumnInfo() ;

				// With the histogram at Left, the order is Histogram, BuyOrder, Bid, Center, Ask,
				// SellOrder. After the histogram, lastCol is still None, so the next step yields
				// BuyOrder. For any position other than Left, LeftCenter or RightCenter, the
				// histogram follows SellOrder.
				switch( lastCol )
				{
					case DOMColumn.None:
                        info.Column = ShowVolumeHistogram && HistogramPosition == HistogramPosition.Left && !histRight ? DOMColumn.Histogram : DOMColumn.BuyOrder ;
						break ;

					case DOMColumn.BuyOrder:
						info.Column = DOMColumn.Bid ;
						break ;

					case DOMColumn.Bid:
                        info.Column = ShowVolumeHistogram && HistogramPosition == HistogramPosition.LeftCenter && !histRight ? DOMColumn.Histogram : DOMColumn.Center ;
						break ;

					case DOMColumn.Center:
                        info.Column = ShowVolumeHistogram && HistogramPosition == HistogramPosition.RightCenter && !histRight ? DOMColumn.Histogram : DOMColumn.Ask ;
						break ;

					case DOMColumn.Ask:
						info.Column = DOMColumn.SellOrder ;
						break ;

					case DOMColumn.SellOrder:
						info.Column = DOMColumn.Histogram ;
						break ;
				}

				switch( info.Column )
				{
					case DOMColumn.BuyOrder:
                        info.Width = Math.Max( 0, LeftColumnWidth - _subColumnWidth ) ;
						break ;

					case DOMColumn.SellOrder:
						// When there is no histogram, the sell column takes the remaining client
						// width, so the columns always reach the right edge.
						info.Width = ShowVolumeHistogram ? Math.Max( 0, LeftColumnWidth - _subColumnWidth ) : ClientRectangle.Width - LeftColumnWidth - CenterColumnWidth - _subColumnWidth ;
						break ;

					case DOMColumn.Bid:
					case DOMColumn.Ask:
                        info.Width = _subColumnWidth;
						break ;

					case DOMColumn.Center:
                        info.Width = CenterColumnWidth;
						break ;

					case DOMColumn.Histogram:
                        info.Width = HistogramColumnWidth;
						break ;
				}

				info.X = shift;
				shift += info.Width;

				// Placing the histogram leaves lastCol unchanged, so the next column continues the
				// chain from the column before the histogram.
				if( info.Column == DOMColumn.Histogram )
				{
					histRight = true ;
				}
				else
				{
					lastCol = info.Column ;
				}
				
				Columns[i] = info ;
			}
		}

		public void Scroll( int delta )
		{
			Scroll( delta, false ) ;
		}

		/// <summary>
		/// Moves the view by delta rows; positive values move to lower prices. Unless force is set,
		/// it clamps so that the last price (or a bid/ask fallback) stays on screen.
		/// </summary>
		public void Scroll( int delta, bool force )
		{
			bool refresh = delta != 0 ;

			BasePrice -= delta * Step ;

			if( ItemCount > 0 && !force )
			{
				double last = GetLastPrice();

				// Last price above the top row: with last 95.3 and Step 0.25, BasePrice becomes
				// (int)381.2 × 0.25 = 95.25, so the last price's row becomes the top row.
				if( BasePrice < last )
				{
					BasePrice = (int) (last / Step) * Step ;
					refresh = true ;
				}
			
				// Last price below the bottom row: the view shifts so that the row holding the
				// last price becomes the bottom row.
				if( BasePrice - (ItemCount - 1) * Step > last )
				{
					BasePrice = (int) (last / Step) * Step + ((ItemCount - 1) * Step) ;
					refresh = true ;
				}
			}

			// The hovered price changes under a still mouse when the rows move, so the hover is
			// recomputed before repainting.
			if( refresh )
			{
				UpdateHover( _lastX, _lastY ) ;
				Invalidate() ;
			}
		}


		/// <summary>
		/// Paints row index at price BasePrice − index × Step. It draws the grid border and the
		/// high/low markers, then each column in Columns order.
		/// </summary>
		private void DrawItem( Rectangle rect, Graphics g, int index )
		{
			double price = BasePrice - index * Step;

			g.DrawRectangle( Pens.Silver, rect );

			if( EqualPrices( HighPrice, price ) )
			{
				g.DrawLine( _highPen, rect.Left, rect.Top, rect.Right, rect.Top ) ;
			}
			
			// The low marker is drawn on the top edge of the row one Step below LowPrice, which is
			// the bottom edge of the low row itself.
			if( EqualPrices(LowPrice-Step, price ) )
			{
				g.DrawLine( _lowPen, rect.Left, rect.Top, rect.Right, rect.Top ) ;
			}

			// Cell fills start one pixel down so that they do not cover the border and marker
			// lines drawn on the top edge.
			rect.Height = rect.Height - 1;
			rect.Y = rect.Y + 1;

			foreach( DOMColumnInfo info in Columns )
			{
				#region init rect
					rect.X = info.X ;
					rect.Width = info.Width ;
				#endregion

				#region vars
					bool high = false;
					// Colour used when a highlight callback accepts it without setting its own
					// colour.
					Color c = API.UI.Views.OrderColorer.clHeld; // good default
					DOMColumn col = info.Column ;
				#endregion
		
				switch( col )
				{
					case DOMColumn.BuyOrder:

						// The OnHighlighted handler decides the highlight and may replace c with
						// the fill colour.
						high = Highlighted( DOMColumn.BuyOrder, price, ref c );

						if ( high )
							g.FillRectangle( new SolidBrush( c ), rect );
						else
							g.FillRectangle( Brushes.White, rect ) ;

						// The grab handle appears only while an order is being dragged in this
						// column and the hovered row is the current one.
						if( CurrentCol == DOMColumn.BuyOrder && 
							EqualPrices( CurrentPrice, price ) && _dragging && _dragColumn == CurrentCol )
						{
							ControlPaint.DrawGrabHandle( g, rect, true, true ) ;
						}

						FindAndDrawItems( g, rect, CachedFont, Brushes.SteelBlue, LeftPhantoms, price ) ;
						FindAndDrawItems( g, rect, CachedFont, high ? Brushes.White : Brushes.Black, LeftOrders, price ) ;
						
						break ;

					case DOMColumn.Bid:

						if( Highlighted( DOMColumn.Bid, price, ref c ) )
						{
							g.FillRectangle( new SolidBrush( c ), rect ) ;
						}
						else
						{
							g.FillRectangle( Brushes.DarkGreen, rect ) ;
						}

						if( CurrentCol == DOMColumn.Bid && EqualPrices( CurrentPrice, price ) )
						{
							ControlPaint.DrawBorder3D( g, rect, Border3DStyle.Etched ) ;
						}
						
						FindAndDrawItems( g, rect, _boldFont, Brushes.White, Bids, price ) ;
						
						break ;

					case DOMColumn.Center:
						Brush bk = Brushes.LightGray;
						Brush fg = Brushes.Black;

						Brush color = fg;

						// Ask text is red and bid text is green; when both are at the same price,
						// green wins because it is checked last.
						if( EqualPrices( AskPrice, price ) )
						{
							color = Brushes.Red ;
						}

						if( EqualPrices( BidPrice, price ) )
						{
							color = Brushes.Green ;
						}

						if( PosPrice != 0.0 && EqualPrices( Math.Abs( (double) PosPrice), price ) && HighlightEntryPrice )
						{
							bk = PosPrice > 0.0 ? new SolidBrush( this.EntryLongPriceBackgroundColor ) : new SolidBrush( this.EntryShortPriceBackgroundColor ) ;
						}

						// Checked after the entry highlight, so the last-price background wins
						// when both apply to the same row.
						if( EqualPrices( LastPrice, price ) && HighlightLastPrice )
						{
							bk = new SolidBrush( this.LastPriceBackgroundColor ) ;
						}

						// Carves a sub-column off the left of the center column for the last
						// traded volume, then shifts rect to the remaining price area.
						if( ShowLastVolume )
						{
							rect.Width = _subColumnWidth - 1 ;
							g.FillRectangle( bk, rect ) ;

							if( EqualPrices( LastPrice, price ) )
							{
								Rectangle r2 = rect;
								r2.Width = r2.Width - 1;
								r2.Height = r2.Height - 1;
								g.DrawRectangle(Pens.Black, r2);
								g.DrawString( LastVolume.ToString(), CachedFont, fg, rect, _fmt ) ;
							}

							rect.X += _subColumnWidth;
							rect.Width = _centerWidth - _subColumnWidth ;
						}

						g.FillRectangle( bk, rect ) ;
						

						if( Highlighted( DOMColumn.Center, price, ref c ) )
						{
							ControlPaint.DrawBorder3D( g, rect, Border3DStyle.SunkenOuter ) ;
						}

						if( EqualPrices( CurrentPrice, price ) ) 
						{
							ControlPaint.DrawFocusRectangle( g, rect ) ;
						}
						
						Font font = Font ;

						if( EqualPrices( LastPrice, price ) )
						{
							font = _boldFont ;
						}

						if(FormatPrice != null )
						{
							if( ShowPnLColumn )
							{
								// Splits the price area so that the PnL text takes _pnLColumnWidth
								// on the right and the price takes the rest.
								Rectangle rectPrice = new Rectangle(rect.Left,rect.Y,rect.Width - _pnLColumnWidth,rect.Height) ;
								Rectangle rectPnL = new Rectangle(rectPrice.Right,rect.Y,_pnLColumnWidth,rect.Height) ;

								g.DrawString( FormatPrice( price ), font, color, rectPrice, _fmt ) ;
								g.DrawLine( Pens.Silver, rectPnL.Left, rectPnL.Top, rectPnL.Left, rectPnL.Bottom ) ;
								g.DrawString( GetFormattedPnL( price ), font, fg, rectPnL, _fmt ) ;
							}
							else
							{
								g.DrawString( FormatPrice( price ), font, color, rect, _fmt ) ;
							}
						}

						if( ShowLastVolume )
						{
							g.DrawLine( Pens.Silver, rect.Left - 1, rect.Top, rect.Left - 1, rect.Bottom ) ;
						}
						
						
						// Draws the position marker even when HighlightEntryPrice is off; only the
						// background depends on that flag.
						if( PosPrice != 0.0 && EqualPrices( Math.Abs( (double) PosPrice ), price ) )
						{
							Point[] points = new Point[3] ;

							if( PosPrice > 0.0 )
							{
								points[0] = new Point( rect.Left + 1, rect.Top ) ;
								points[1] = new Point( rect.Left + 1 + rect.Height / 2, rect.Top + rect.Height / 2 ) ;
								points[2] = new Point( rect.Left + 1, rect.Bottom - 1 ) ;
							}
							else
							{
								points[0] = new Point( rect.Right - 1, rect.Top ) ;
								points[1] = new Point( rect.Right - 1 - rect.Height / 2, rect.Top + rect.Height / 2 ) ;
								points[2] = new Point( rect.Right - 1, rect.Bottom - 1 ) ;
							}

							g.FillPolygon( Brushes.Black, points ) ;
						}

						if(HasAlert(price))
						{
							var image = API.UI.Properties.Resources.Alerts;
							// Centres the alert image vertically on the row and horizontally on
							// the left edge of the price area.
							g.DrawImage(image,rect.Left - image.Width/2f, rect.Y+(rect.Height-image.Height)/2f);
						}


						break;

					case DOMColumn.Ask:
						if( Highlighted( DOMColumn.Ask, price, ref c ) )
						{
							g.FillRectangle( new SolidBrush( c ), rect ) ;
						}
						else
						{
							g.FillRectangle( Brushes.Maroon, rect ) ;
						}

						FindAndDrawItems( g, rect, _boldFont, Brushes.White, Asks, price ) ;

						if( CurrentCol == DOMColumn.Ask && EqualPrices( CurrentPrice, price ) )
						{
							ControlPaint.DrawBorder3D( g, rect, Border3DStyle.Etched ) ;
						}
						
						break ;

					case DOMColumn.SellOrder:

						high = Highlighted( DOMColumn.SellOrder, price, ref c );

						if ( high )
							g.FillRectangle( new SolidBrush( c ), rect );
						else
							g.FillRectangle( Brushes.White, rect ) ;

						if( CurrentCol == DOMColumn.SellOrder && 
							EqualPrices( CurrentPrice, price ) && _dragging && _dragColumn == CurrentCol )
						{
							ControlPaint.DrawGrabHandle( g, rect, true, true ) ;
						}

						FindAndDrawItems( g, rect, CachedFont, Brushes.SteelBlue, RightPhantoms, price ) ;
						FindAndDrawItems( g, rect, CachedFont, high ? Brushes.White : Brushes.Black, RightOrders, price ) ;

						break ;

					case DOMColumn.Histogram:
						g.FillRectangle( new SolidBrush( VolumeHistogramBackgroundColor ), rect ) ;
						
						g.DrawLine( Pens.Silver, rect.X, rect.Top, rect.X, rect.Bottom ) ;
						g.DrawLine( Pens.Silver, rect.X + rect.Width - 1, rect.Top, rect.X + rect.Width - 1, rect.Bottom ) ;

						rect.X ++;
						rect.Width  = rect.Width - 2;

						FindAndDrawItems( g, rect, CachedFont, Brushes.Black, Histogram, price ) ;
						break ;
				}				
			}
		}

		private bool HasAlert( double price )
		{
			return OnCellHasAlert != null && OnCellHasAlert( price ) ;
		}
	
		/// <summary>
		/// Returns false when nothing is subscribed; otherwise the handler's answer and any colour
		/// it writes into color are used.
		/// </summary>
		private bool Highlighted( DOMColumn col, double price, ref Color color )
		{
			return OnHighlighted != null && OnHighlighted( col, price, ref color ) ;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			e.Graphics.TextRenderingHint =
                System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			// Runs to ItemCount inclusive so that the partial row below the last whole row is
			// painted. Rows outside the clip rectangle are skipped.
			for( int i = 0 ; i <= ItemCount ; i ++ )
			{
				Rectangle r = GetFullItemRect( i ) ;

				if( r.IntersectsWith( e.ClipRectangle ) )
				{
					DrawItem( r, e.Graphics, i ) ;
				}
			}
		}

		/// <summary>
		/// Histogram cells store the cell object itself but use its Value for digit counting.
		/// </summary>
		public void AddItem( PricedCellList list, double price, API.UI.HistCell item )
		{
			AddItem( list, price, item, item.Value );
		}

		public void AddItem( PricedCellList list, double price, int item )
		{
			AddItem( list, price, item, item );
		}

		public int GetPriceIndex( double price )
		{
			return (int) Math.Round( price / Step );
		}
		
		/// <summary>
		/// Only bid and ask values widen the sub-columns. The item replaces any existing cell at
		/// the same price index.
		/// </summary>
		public void AddItem( PricedCellList list, double price, object item, int itemValue )
		{
			if( list == Asks || list == Bids )
				UpdateMaxDigitsCount( itemValue );
			// Because the price is rounded to the nearest Step index, a slightly off value such as
			// 95.2499999 with Step 0.25 still lands on index 381.
			list[ GetPriceIndex( price ) ] = item ;
		}

	    private void UpdateMaxDigitsCount(int value)
	    {
	        // Digit count of value: 12345 gives floor(4.09 + 1) = 5, which exceeds the default of
	        // 4, so the count is stored and InitFont widens the bid, ask and order sub-columns.
	        var digitsCount = (int)Math.Floor(Math.Log10(value) + 1);
	        if(digitsCount <= AskBidColumnLength)
	            return;
	        _maxAskBidDigitsCount = digitsCount.ToMaybe();
	        InitFont();
	    }

        /// <summary>
        /// Clean dom, Bids, Asks, Histogram
        /// </summary>
        public void Clean()
        {
            // Orders and phantoms are kept. Column widths stay as they are until InitFont runs
            // again.
            Bids.Clear();
            Asks.Clear();
            Histogram.Clear();
            _maxAskBidDigitsCount = Maybe<int>.None;            
        }

	    private int AskBidColumnLength
	    {
            // Falls back to MinAskBidColumnLenght (4) until a wider value has been recorded.
            get { return _maxAskBidDigitsCount.ValueOrDefault(MinAskBidColumnLenght); }
	    }

	    /// <summary>
	    /// Does nothing when no cell exists at that price index.
	    /// </summary>
	    public void RemoveItem( PricedCellList list, double price )
		{
			int index = GetPriceIndex( price );

			if( list.ContainsKey( index ) )
			{
				list.Remove( index ) ;
			}
		}

		private void FindAndDrawItems( Graphics g, Rectangle rect, Font font, Brush brush, PricedCellList list, double price )
		{
			int key = GetPriceIndex( price ) ;

			if( !list.ContainsKey( key ) )
			{
				return ;
			}

			object o = list[ key ] ;

			// Drawable cells paint themselves and receive the last mouse X. Any other object is
			// drawn as centred text using ToString.
			if( o is IDrawable )
			{
				( (IDrawable) o ).Draw( this, g, rect, font, brush, _fmt, _lastX ) ;
			}
			else
			{
				if( rect.IntersectsWith( ClientRectangle ) )
				{
					g.DrawString( o.ToString(), font, brush, rect, _fmt ) ;
				}
			}
		}

		private int _itemHeight;
		private Font _cachedFont = null;

		/// <summary>
		/// Maps a client position to a hovered price and column. A point outside the client area
		/// uses price 0, which clears the row highlight.
		/// </summary>
		internal void UpdateHover( int x, int y )
		{
			double p;

			if( ClientRectangle.Contains( x, y ) )
			{
				p = BasePrice - Math.Floor( 1.0 * y / _itemHeight ) * Step;
			}
			else
			{
				p = 0;
			}

			DOMColumn c = GetColumn( x );

            // CurrentPrice is written only when the row or column actually changes, so small mouse
            // moves inside one cell do not repaint.
            if (!EqualPrices(p, CurrentPrice) || c != CurrentCol)
            {
                CurrentCol = c;
                CurrentPrice.Value = p;
            }

			_lastX = x; _lastY = y;
		}

		private Rectangle GetItemRect( double price, DOMColumn column )
		{
            // A full-width row rectangle for price, placed by its row offset from BasePrice.
            return new Rectangle(0, GetPriceIndex(BasePrice - price) * _itemHeight, Width, _itemHeight);
		}

		private Rectangle GetFullItemRect( double price )
		{
			// With BasePrice 100, price 99.5 and Step 0.25, the row index is 2.
			return GetFullItemRect( GetPriceIndex( BasePrice - price ) );
		}

		private Rectangle GetFullItemRect( int index )
		{
			return new System.Drawing.Rectangle( 0, index * _itemHeight, Width, _itemHeight ) ;
		}

		private double _eps = 1e-8;

		/// <summary>
		/// Snaps both prices to the Step grid, then compares them within 1e-8, so values that
		/// differ only by floating-point noise count as equal. Any exception is logged and the
		/// prices are treated as different.
		/// </summary>
		public bool EqualPrices( double price1, double price2 )
		{
            try
            {
                price1 = Math.Round(price1 / Step) * Step;
                price2 = Math.Round(price2 / Step) * Step;
                return Math.Abs(price1 - price2) < _eps;
            }
            catch(Exception ex)
            {
                Log.WriteLine( Severity.error, "{0}", ex);
            }

            return false;
		}

		/// <summary>
		/// Puts the last price, or the bid/ask fallback, in the middle row. It does nothing when
		/// that price is 0.
		/// </summary>
		public void CenterPrice()
		{
            var lastPrice = GetLastPrice();

            if (lastPrice == 0)
                return ;

            // With last 95.3, Step 0.25 and 20 rows, 95.25 + 10 × 0.25 = 97.75 becomes the top
            // price, so 95.25 falls on row 10.
            double newBasePrice = ((int)(lastPrice/Step))*Step;
			newBasePrice += (ItemCount/2)*Step;

			if( !EqualPrices( newBasePrice, BasePrice ) )
			{
                BasePrice = newBasePrice;
                Invalidate();
			}
		}

		/// <summary>
		/// Uses LastPrice. When that is 0, it uses the bid/ask midpoint if both are set, otherwise
		/// the bid, otherwise the ask, which may itself be 0.
		/// </summary>
		double GetLastPrice()
		{
			double last = LastPrice.Value;

			if( last == 0.0 )
			{
				if( BidPrice != 0.0 && AskPrice != 0.0 )
				{
					last = ((double) BidPrice + (double) AskPrice) / 2.0 ; 
				}
				else if( BidPrice != 0.0 )
				{
					last = (double) BidPrice;
				}
				else
				{
					last = (double) AskPrice;
				}
			}
		
			return last ;
		}

		public DOMListBox()
		{
			InitializeComponent() ;
			Init() ;
		}

        public DOMListBox(IContainer container)
        {
            // Registering with the container ties this control's disposal to the container.
            container.Add(this);
            InitializeComponent();
            Init();
        }        

		/// <summary>
		/// Column widths depend on the client width, so the layout is rebuilt before the repaint
		/// and the optional recentring.
		/// </summary>
		protected override void OnResize( EventArgs e )
		{
			ApplyOptions() ;

			base.OnResize( e ) ;
			Invalidate() ;

			if( AutoCenter )
			{
				CenterPrice() ;
			}
		}

		/// <summary>
		/// Translates a mouse event into the row price, the column, that cell's rectangle and any
		/// cell stored at that price. The Center column has no list, so Cell stays null there.
		/// </summary>
		protected CellMouseEventArgs GetEventArgs( MouseEventArgs e )
		{
			CellMouseEventArgs ce = new CellMouseEventArgs( e ) ;

			ce.Price = BasePrice - ( (int) Math.Floor( e.Y / (double) _itemHeight ) ) * Step ;
			
			ce.Column = GetColumn( e.X ) ;

			ce.Rect = GetRect( ce.Column, (int) Math.Floor( e.Y / (double) _itemHeight ) ) ;
			
			PricedCellList cells = GetList( ce.Column ) ;

			int index = GetPriceIndex( ce.Price ) ;

			ce.Cell = null ;

			if( cells != null && cells.ContainsKey( index ) )
			{
				ce.Cell = cells[ index ] ;
			}

			return ce ;
		}

		public bool Selecting
		{
			get
			{
				return _selecting ;
			}
		}

		public bool Dragging
		{
			get
			{
				return _dragging ;
			}
		}

		protected override void  OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			CurrentObject = null;

			UpdateHover( -1, -1 );
		}


		protected override void OnMouseWheel( MouseEventArgs e )
		{
			base.OnMouseWheel( e ) ;

			Scroll( -e.Delta * SystemInformation.MouseWheelScrollLines / 120, true ) ;

			UpdateHover( e.X, e.Y ) ;
		}

		/// <summary>
		/// In the order columns, a left press on an existing order starts a drag, and a right press
		/// starts a selection even on an empty row. A drag and a selection never start together.
		/// OnCellMouseDown is raised in every case.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e )
		{		
			CellMouseEventArgs ce = GetEventArgs( e ) ;

			if( ce.Column == DOMColumn.BuyOrder || ce.Column == DOMColumn.SellOrder )
			{
				if( ce.Cell != null && ce.Button == MouseButtons.Left && !_selecting )
				{
					CellSelection( ce ) ;

					_dragging = true ;
					_dragColumn = ce.Column ;
					_dragPrice = ce.Price ;
				}
				else if (ce.Button == MouseButtons.Right && !_dragging )
				{
					if( ce.Cell != null )
					{
						CellSelection( ce ) ;
					}

					_selecting = true ;

					_selColumn = ce.Column ;
				}
			}

			if( OnCellMouseDown != null )
			{
				OnCellMouseDown( ce ) ;
			}

			base.OnMouseDown( e );
		}

		/// <summary>
		/// OnCellMouseUp is raised first. A plain click is reported only when no drag or selection
		/// is running.
		/// </summary>
		protected override void OnMouseUp( MouseEventArgs e )
		{		
			CellMouseEventArgs ce = GetEventArgs( e ) ;

			if( OnCellMouseUp != null )
			{
				OnCellMouseUp( ce ) ;
			}

			if( ! _dragging && ! _selecting && OnCellClicked != null )
			{
				OnCellClicked( ce ) ;
			}

			if( _dragging )
			{
				// Both prices come from the same row formula in GetEventArgs, so releasing on the
				// press row yields exactly the same double.
				if( ce.Column == _dragColumn && 
					ce.Price != _dragPrice &&
					OnCellDragged != null )
				{
					OnCellDragged( ce ) ;
				}

				// Releasing a drag on its starting row in the same column counts as a click.
				if( ce.Column == _dragColumn && 
					ce.Price == _dragPrice &&
					OnCellClicked != null )
				{
					OnCellClicked( ce ) ;
				}

				_dragging = false ;

				Selection.Clear() ;

				Invalidate() ;
			}
			else if( _selecting )
			{
				// OnCellsMarked is raised only if the selection ended in its starting column and
				// something was added to Selection during the gesture.
				if( ce.Column == _selColumn && 
					Selection.Count > 0 &&
					OnCellsMarked != null )
				{
					OnCellsMarked( ce ) ;
				}

				_selecting = false ;

				Selection.Clear() ;

				Invalidate() ;
			}
			
			base.OnMouseUp( e );
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e ) ;

			CellMouseEventArgs ce = GetEventArgs( e ) ;

			// While a selection is running, each move over a non-empty cell in the selection
			// column raises OnCellSelecting again.
			if( _selecting && ce.Column == _selColumn && ce.Cell != null )
			{
				CellSelection( ce ) ;
			}

			if( OnCellMouseMove != null )
			{
				OnCellMouseMove( ce ) ;
			}

			UpdateHover( e.X, e.Y ) ;
		}

		void CellSelection( CellMouseEventArgs ce )
		{
			if( OnCellSelecting != null )
			{
				OnCellSelecting( ce ) ;
			}

			// Repaints only the affected cell.
			Invalidate( ce.Rect ) ;
		}

		public void AddToSelection( OrderCell data )
		{
			if( ! ObjectSelected( data ) )
			{
				Selection.Add( data ) ;
			}
		}

		/// <summary>
		/// Membership follows List.IndexOf, which uses the element's equality.
		/// </summary>
		public bool ObjectSelected( OrderCell data )
		{
			return Selection.IndexOf( data ) == - 1 ? false : true ;
		}

		/// <summary>
		/// Subtracts widths column by column until X is used up. For widths 50 and 30, X = 60 gives
		/// the second column, X = 50 gives the first, X ≤ 0 gives None, and X past the end gives
		/// the last column.
		/// </summary>
		public DOMColumn GetColumn( int X )
		{
			DOMColumn col = DOMColumn.None;

			foreach( DOMColumnInfo info in Columns )
			{
				if( X <= 0 ) break;

				col = info.Column ;
				X = X - info.Width ;
			}

			return col ;
		}

		/// <summary>
		/// Returns an empty rectangle when col is not in the current layout.
		/// </summary>
		private Rectangle GetRect( DOMColumn col, int index )
		{
			Rectangle r = new Rectangle( 0, 0, 0, 0 ) ;
			
			int y = index * _itemHeight ;

			foreach( DOMColumnInfo info in Columns )
			{
				if( info.Column == col )
				{
					r = new Rectangle( info.X, y, info.Width, _itemHeight ) ;
					break ;
				}
			}

			return r ;
		}

		private PricedCellList GetList( DOMColumn col )
		{
			PricedCellList data = null;

			switch( col )
			{
				case DOMColumn.BuyOrder:
					data = LeftOrders ;

					break ;

				case DOMColumn.Bid:
					data = Bids ;
					break ;

				case DOMColumn.Center:
					data = null ;
					break ;

				case DOMColumn.Ask:
					data = Asks ;
					break ;

				case DOMColumn.SellOrder:
					data = RightOrders ;

					break ;

				case DOMColumn.Histogram:
					data = Histogram ;
					break ;
			}

			return data ;
		}

		/// <summary>
		/// When the price changed, both the old and the new rows are repainted; otherwise only the
		/// one row is.
		/// </summary>
		public void OnValueChanged( double oldvalue, double newvalue )
		{
			if( ! EqualPrices( oldvalue, newvalue ) )
			{
				InvalidateCell( oldvalue ) ;
			}

			InvalidateCell( newvalue ) ;
		}


		private void InvalidateCell( double price )
		{
			Invalidate( GetFullItemRect( price ) ) ;
		}

		public void InvalidateCell( int index )
		{
			// index is an absolute Step-grid index, not a row number. With BasePrice at index 400,
			// index 398 repaints row 2.
			Invalidate( GetFullItemRect( GetPriceIndex( BasePrice ) - index ) ) ;
		}

		public void Invalidate()
		{
			Invalidate( ClientRectangle ) ;
		}

		public void Invalidate( Rectangle rect )
		{
			base.Invalidate( rect ) ;
		}

		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip( components );
			this.SuspendLayout( );
			this.toolTip.AutoPopDelay = 5000000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 500;
			this.toolTip.ShowAlways = true;
			this.ResumeLayout( false );
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Left empty because DrawItem paints every row and the control is Opaque and
		/// double-buffered, so no erase pass is needed.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose() ;
				}
			}

			base.Dispose( disposing ) ;
		}
		
		/// <summary>
		/// Recomputes row height and every column width from Font and the current digit and price
		/// lengths, then sets MinimumSize. Columns are not rebuilt here, so ApplyOptions must
		/// follow to apply the new widths.
		/// </summary>
		public void InitFont()
		{
            _cachedFont = null;
            _itemHeight = CachedFont.Height + 2;

            _boldFont = new Font(CachedFont.FontFamily, CachedFont.Size, CachedFont.Style | FontStyle.Bold);

            // Width of a run of nines as long as the widest bid/ask value, plus 4 pixels of
            // padding.
            _subColumnWidth = GetTextWidth(AskBidColumnLength, _boldFont) + 4;
            var priceColumnWidth = GetTextWidth(PriceColumnLength, _boldFont) + 4;

            _pnLColumnWidth = GetPnLColumnWidth(_boldFont);
            priceColumnWidth += _pnLColumnWidth;

            _centerWidth = (ShowLastVolume ? _subColumnWidth : 0) + priceColumnWidth + 1;

            // Make sure We have room to display columns
            int minWidth = _centerWidth + (_subColumnWidth + 1) * 4 + (ShowVolumeHistogram ? _subColumnWidth : 0);

            // When the histogram has just been turned on, the spare width is recorded; a negative
            // value means the control is narrower than the new minimum.
            if (_lastHistStatus != ShowVolumeHistogram && ShowVolumeHistogram)
                _delta = ClientRectangle.Width - minWidth;

            MinimumSize = new Size(minWidth, (_itemHeight + 1) * 5);
            // adjust the width to shrink by
            if (_lastHistStatus != ShowVolumeHistogram && !ShowVolumeHistogram && _delta < 0)
            {
                // When the histogram is turned off after such a deficit, the deficit is reported
                // once in ShrinkNeeded and the record is cleared.
                ShrinkNeeded = _delta;
                _delta = int.MaxValue;
            }
            else
            {
                ShrinkNeeded = 0;
            }
            _lastHistStatus = ShowVolumeHistogram; 
		}

        private int GetTextWidth(int digitsCount, Font font)
	    {
            return TextRenderer.MeasureText(string.Empty.PadLeft(digitsCount, '9'), font).Width;
	    }

	    /// <summary>
	    /// Without PnL, or before a base price, step and formatter exist, the width of a single "0"
	    /// plus 2 pixels is used.
	    /// </summary>
	    private int GetPnLColumnWidth( Font font )
		{
			int iWidth = TextRenderer.MeasureText( "0", font ).Width + 2;

			if( ! ShowPnLColumn )
			{
				return iWidth;
			}

			if( GetFormattedPnL == null || BasePrice == 0 || Step == 0)
			{
				return iWidth;
			}

			string strTop = GetFormattedPnL( BasePrice );
			// Measures whichever formatted PnL string is longer, the one at BasePrice or the one
			// at BasePrice + ItemCount × Step.
			string strBottom = GetFormattedPnL( BasePrice + ItemCount*Step );

			if( strTop == string.Empty || strBottom == string.Empty )
			{
				return iWidth;
			}

			strTop = strTop.Length >= strBottom.Length ? strTop : strBottom ;

			iWidth = TextRenderer.MeasureText( strTop, font ).Width + 2;

			return iWidth;
		}

		private void Init()
		{
            try
            {
                // Resets the floating-point unit state. A failure of the native call is ignored.
                _fpreset();
            }
            catch
            {
            }

			// Each Tracked price receives this control as its handler.
			LastPrice = new Tracked( this ) ;
			CurrentPrice = new Tracked( this ) ;
			AskPrice = new Tracked( this ) ;
			BidPrice = new Tracked( this ) ;
			HighPrice = new Tracked( this ) ;
			LowPrice = new Tracked( this ) ;
			PosPrice = new Tracked( this ) ;

			// Runs while BasePrice is still 0, so the PnL width starts at its fallback. This call
			// also sets _itemHeight before any BasePrice assignment divides by it.
			InitFont() ; 

			// User painting with double buffering and no background erase; all painting goes
			// through OnPaint.
			SetStyle( ControlStyles.UserPaint |
				ControlStyles.Opaque |
				ControlStyles.ResizeRedraw |
				ControlStyles.StandardClick |
				ControlStyles.Selectable |
				ControlStyles.UserMouse |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer |
				ControlStyles.OptimizedDoubleBuffer, true ) ;

			_fmt = new StringFormat() ;
			_fmt.LineAlignment = _fmt.Alignment = StringAlignment.Center ;

			_highPen = new Pen( Color.Maroon ) ;
			_highPen.DashStyle = DashStyle.Dash ;

			_lowPen = new Pen( Color.DarkGreen ) ;
			_lowPen.DashStyle = DashStyle.Dash ;

			// Runs last because the column widths come from InitFont.
			ApplyOptions() ;
		}
	}
}

/*
 * Follows chart orders, placed or not yet sent, and keeps each one's editable draft, price
 * expression and on-chart box. A TracedOrder wraps either a live Order with a draft copied from
 * it, or a new draft with no Order; its ID, equality and sort order all come from the Order ID,
 * with 0 used for drafts. When Tracing is on, TracePrice evaluates the expression, snaps the
 * result to the tick grid and writes it into the draft. InitiateModify then sends a modify for a
 * placed order, after an optional confirm when the jump is large. TracingService listens to client
 * login, disconnect, state, command and confirm events while the chart shows its status. It keeps
 * OrderList in step with the working orders for the chart's account and contract. TracePrices
 * drives tracing for the whole list, and every change of Tracing or Inverse is reported back
 * through the service's Changed event.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;
using System.Drawing;
using System.Drawing.Drawing2D;
using TORLAFEN.UI;
using TORLAFEN.Chart;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Chart;
using TORLAFEN.Chart.Expressions;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart.Details;
using TORLAFEN.Data;
using ContractInfo = TORLAFEN.Chart.ContractInfo;

namespace TORLAFEN.API.UI.Chart
{
	/// <summary>
	/// Two drafts that have no Order both have ID 0, so they count as equal and sort together.
	/// </summary>
	public class TracedOrder : IComparable
	{
		const int InsideBorder = 1;

		/// <summary>
		/// Holds the local edits. Draw, PreviewModify and TracePrice change only this draft;
		/// InitiateModify or the Qty setter sends the changes to the order.
		/// </summary>
		public OrderDraft OrderDraft;
		public Order Order;

		/// <summary>
		/// A price formula that is evaluated against the chart while Tracing is on. CopyTo carries
		/// over only its text.
		/// </summary>
		public DoubleExpression Expression = new DoubleExpression();

		bool _Tracing;
		/// <summary>
		/// In ToString this adds a "Take Profit" or "Stop Loss" prefix.
		/// </summary>
		public OrderLinkedType LinkedType;
        readonly TracingService Service;

        public TracedOrder(TracingService Service)
		{
            this.Service = Service;
        }

        public TracedOrder(TracingService Service, Order Order)
            : this(Service)
		{
			this.Order = Order;
			// The draft starts as a copy of the order's current fields.
			OrderDraft = TORLAFENClient.Global.CreateDraft(Order);
		}

        public TracedOrder(TracingService Service, NewOrderDraft OrderDraft, OrderLinkedType LinkedType)
            : this(Service)
		{
			// With no Order, ID is 0, IsWorking and IsHeld are both true, and InitiateModify sends
			// nothing.
			this.Order = null;
			this.OrderDraft = OrderDraft;
			this.LinkedType = LinkedType;
		}

		public TracedOrder Clone()
		{
			TracedOrder clone = new TracedOrder(Service);
			clone.Order = this.Order;
			// The clone keeps the same Order but gets a fresh, empty draft, so CopyTo must fill in
			// side, type, quantity and prices.
			clone.OrderDraft = TORLAFENClient.Global.CreateDraft();
			// CopyTo also copies Tracing, which raises Changed on the clone's service when the
			// flag differs.
			CopyTo(clone);
			return clone;
		}

		/// <summary>
		/// Copies the expression text, the draft's side, type, quantity and both prices, and the
		/// Tracing flag. The target's Order, LinkedType and Inverse stay as they were. The target
		/// must already have a draft.
		/// </summary>
		public void CopyTo(TracedOrder dest)
		{
			dest.Expression.Text = this.Expression.Text;
			dest.OrderDraft.Side = this.OrderDraft.Side;
			dest.OrderDraft.Type = this.OrderDraft.Type;
			dest.OrderDraft.Quantity = this.OrderDraft.Quantity;
			dest.OrderDraft.Price = this.OrderDraft.Price;
			dest.OrderDraft.Price2 = this.OrderDraft.Price2;
			dest.Tracing = this.Tracing;
		}

		public int ID
		{
			get { return Order == null ? 0 : Order.ID; }
		}

		/// <summary>
		/// Changes only the local draft. It returns true when the price differs under
		/// Tools.EqualDouble, and nothing is sent to the server.
		/// </summary>
		public bool PreviewModify(double newPrice)
		{
			if (!Tools.EqualDouble(OrderDraft.Price, newPrice))
			{
				OrderDraft.Price = newPrice;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sends the draft to the server as a modify. It returns early when there is no config,
		/// when the draft price is NaN, when there is no Order, or when price, Price2, quantity and
		/// type all match the order already.
		/// </summary>
		public void InitiateModify(bool CheckSafety)
		{
            if (Config == null)
                return;

            if (double.IsNaN(OrderDraft.Price))
				return;

			if (Order != null)
			{
				if (Tools.EqualDouble(Order.Price, OrderDraft.Price) &&
					Tools.EqualDouble(Order.Price2, OrderDraft.Price2) &&
					 Order.Quantity == OrderDraft.Quantity &&
					 Order.Type == OrderDraft.Type)
					return;	// no deal if no changed

				// The distance is truncated toward zero. For example, a move of 0.75 with tick
				// size 0.25 gives 3 ticks, and 0.8 also gives 3. Rounding to 6 decimals first makes
				// a quotient such as 2.9999999999999716 count as 3.
				int Ticks = (int)Math.Round(Math.Abs(Order.Price - OrderDraft.Price) / Order.Contract.TickSize, 6);
				// The check runs only when the caller asks for it, the order is being traced and
				// the move exceeds SafeModifyTicks; a manual modify passes false and goes through
				// without asking.
				if (CheckSafety && Ticks > Config.SafeModifyTicks && Tracing)
				{
					// While the dialog is open, Tracing reads false, so TracePrice skips this
					// order. The flag is set back to true only if the user declines.
					Tracing = false;
					if (MessageDialog.Confirm(string.Format("{0}\nThe price will be modified on {1} ticks. Do you want stop tracing to prevent mistakes?", ToString(), Ticks), "Safe Traced Modify", true))
					{
						Tracing = false;
						// On confirm, the draft falls back to the order's quantity and price, and
						// the modify is dropped.
						RollbackModify();
						return;
					}
					Tracing = true;
				}

				// A fresh modify draft is built from the order, so the side and contract stay the
				// order's own and only the four edited fields are copied.
				ModifyOrderDraft draft = TORLAFENClient.Global.CreateDraft(Order);
				draft.Quantity = OrderDraft.Quantity;
				draft.Type = OrderDraft.Type;
				draft.Price = OrderDraft.Price;
				draft.Price2 = OrderDraft.Price2;

				// Without a last price, the stop type is sent as it is.
				if (draft.Contract.CurrentPrice != null)
				{
                    if (OrderDraft.Type == OrderType.StopMarket || OrderDraft.Type == OrderType.StopLimit)
					{
                        // diff measures how far the stop lies beyond the last price in the
                        // direction that would trigger it; for a sell, the sign is flipped.
                        double diff = OrderDraft.Price - draft.Contract.CurrentPrice.LastPrice;
                        if (draft.Side == OrderSide.Sell)
                            diff = -diff;
						// adjust stop type for last price
                        if (diff < draft.Contract.TickSize * 0.5)
						{
                            if (draft.Type == OrderType.StopMarket)
                                draft.Type = OrderType.Market;
							else
							{
                                draft.Type = OrderType.Limit;
								draft.Price = draft.Price2;
							}
						}
					}
				}

				TORLAFENClient.Global.ModifyOrder(draft);
			}
		}

		/// <summary>
		/// Needs a placed Order. Only quantity and price are restored; the draft's type and Price2
		/// keep their edits.
		/// </summary>
		public void RollbackModify()
		{
			OrderDraft.Quantity = Order.Quantity;
			OrderDraft.Price = Order.Price;
			Service.RaiseChanged(this);
		}

        /// <summary>
        /// Drafts that were never placed, and orders already in a final state, are ignored.
        /// </summary>
        public void Cancel()
        {
			if (Order != null && !Order.IsFinalState)
			{
				// cancel working order
				TORLAFENClient.Global.CancelOrder(Order);
			}
        }

		/// <summary>
		/// Runs one tracing step for this order against the given chart.
		/// </summary>
		public void TracePrice(ChartProfile Chart)
		{
			// Order types that take no price, such as Market, cannot be traced, so tracing turns
			// off.
			if (Tracing && Order != null && API.OrderDraft.GetPriceCount(Order.Type) == 0)
				Tracing = false;

			if (Tracing)
			{
				// While the order has a pending command, nothing is evaluated. Drafts with no
				// Order are always evaluated.
				if (((Order == null) || (Order.Commands.Pending == null)))
				{
					// An expression that is not ready turns tracing off. A changed expression is
					// recompiled and initialized against the chart first, and a compile error also
					// turns tracing off.
					if (Expression.State == ExpressionState.NotReady)
					{
						Tracing = false;
						return;
					}
					else if (Expression.State == ExpressionState.Changed)
                    {
                        try
                        {
                            Expression.Compile(new ChartCalculator(Chart));
                            Expression.Initialize(Chart);
                        }
                        catch (CalculatorException)
                        {
                            Tracing = false;
                            return;
                        }
                    }
					
					try
					{
						double price = Expression.Evaluate();
						double tickSize = Chart.MasterSeries.ContractInfo.TickSize;
						// The price snaps to the nearest tick of the chart's master series; for
						// example, 100.37 with tick 0.25 gives 401.48, which rounds to 401 and
						// yields 100.25.
						price = Math.Round(price / tickSize) * tickSize;
						PreviewModify(price);
						// The modify goes out with the safety check on. For a draft with no Order,
						// only the local preview happens.
						InitiateModify(true);
					}
					catch
					{
						// Any failure while evaluating or modifying turns tracing off.
						Tracing = false;
					}
				}
			}
		}

		/// <summary>
		/// A draft with no Order counts as working. CleanNonWorking removes every item for which
		/// this is false.
		/// </summary>
		public bool IsWorking
		{
			get { return Order == null || !Order.IsFinalState; }
		}

        /// <summary>
        /// Drafts and orders that are inactive, pending or pending deletion count as held, and
        /// GetForeColor fades them.
        /// </summary>
        public bool IsHeld
        {
            get { return Order == null || Order.CurrentState == OrderState.Inactive || Order.CurrentState == OrderState.Pending || Order.CurrentState == OrderState.DelPending; }
        }

		#region Tracing
		/// <summary>
		/// Changed is raised only on a real change, so setting the same value twice costs nothing.
		/// </summary>
		public bool Tracing
		{
			get { return _Tracing; }
			set
			{
				if (_Tracing != value)
				{
					_Tracing = value;
					Service.RaiseChanged(this);
				}
			}
		}
		#endregion

		#region String
		public override string ToString()
		{
            string text = string.Empty;
			// Once the draft has a contract it formats itself; otherwise the text is side and
			// type, plus the price for every type except Market.
			if (OrderDraft.Contract != null)
                text = OrderDraft.ToString();
			else 
			{
				text = string.Format("{0} {1}", OrderDraft.Side, OrderDraft.Type);
				if (OrderDraft.Type != OrderType.Market)
					text += " " + OrderDraft.Price;
			}

            // The expression text is added only when the expression is ready and not empty.
            if (Expression.State != ExpressionState.NotReady && !string.IsNullOrEmpty(Expression.Text))
                text += " @ " + Expression.Text;

            if (LinkedType == OrderLinkedType.TakeProfit)
                text = "Take Profit: " + text;
            if (LinkedType == OrderLinkedType.StopLoss)
                text = "Stop Loss: " + text;

            return text;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Reads the placed order's type, so a type edited in the draft shows here only after the
		/// modify is applied. GetDashStyle reads the draft instead.
		/// </summary>
		public OrderType Type
		{
			get
			{
				if (Order != null)
					return Order.Type;
				else 
					return OrderDraft.Type;
			}
		}

		/// <summary>
		/// The getter reads the placed order's quantity while one exists, otherwise the draft's.
		/// </summary>
		public int Qty
		{
			get
			{
				if (Order != null)
					return Order.Quantity;
				else
					return OrderDraft.Quantity;
			}

			set
			{
				// For a placed order the new quantity is sent straight away as its own modify,
				// without InitiateModify's safety check.
				OrderDraft.Quantity = value;
	
				if (Order != null)
				{
					// change order qty immediately
					ModifyOrderDraft draft = TORLAFENClient.Global.CreateDraft(Order);
					draft.Quantity = value;
					TORLAFENClient.Global.ModifyOrder(draft);
				}
			}
		}

		/// <summary>
		/// The total filled quantity, or 0 when no order exists. Draw shows it as fills/quantity.
		/// </summary>
		int Fills
		{
			get
			{
				if (Order != null)
					return Order.Fills.TotalQuantity;
                return 0;
			}
		}
		#endregion
      
		#region Draw
		bool _Inverse;
		/// <summary>
		/// When set, Draw swaps the border and background colors and skips the highlight outline.
		/// </summary>
		public bool Inverse
		{
			get { return _Inverse; }
			set
			{
				if (_Inverse != value)
				{
					_Inverse = value;
					Service.RaiseChanged(this);
				}
			}
		}

        /// <summary>
        /// The side comes from the draft. The color is faded only while IsHeld; for example,
        /// HeldOpacity 40 gives alpha 40*255/100 = 102.
        /// </summary>
        public Color GetForeColor(TradingChartConfig TradingChartConfig)
        {
            Color c = OrderDraft.Side == OrderSide.Sell ? TradingChartConfig.SellColor : TradingChartConfig.BuyColor;
            if (this.IsHeld)
            {
                int a = TradingChartConfig.HeldOpacity;
                c = Color.FromArgb(a * 255 / 100, c);
            }
            return c;
        }

        internal DashStyle GetDashStyle(TradingChartConfig TradingChartConfig)
        {
            if (this.OrderDraft.Type == OrderType.StopMarket)
                return TradingChartConfig.StopStyle;
            else
                return DashStyle.Solid;
        }

        #region Bounds
		/// <summary>
		/// Draw sets Bounds and the four sub-rectangles. Bounds is emptied on every call, but the
		/// sub-rectangles keep their last values while the price is off the axis.
		/// </summary>
		public Rectangle Bounds;
        public Rectangle ModifyRect;
        public Rectangle CancelRect;
        public Rectangle QtyRect;
        public Rectangle EditRect;
		#endregion
                        
        #region Price Drawing
        /// <summary>
        /// The price's pixel row truncated to a whole number; it anchors the box edge for limit and
        /// stop orders.
        /// </summary>
        public float PriceLine;
        #endregion

        /// <summary>
        /// Selects which sub-box DoHighlightBox outlines.
        /// </summary>
        public TracedOrderBox HighlightedBox;

        TradingChartConfig Config
        {
            get { return Service.Config; }
        }
        
		/// <summary>
		/// Lays out a box at the draft price, from left to right: quantity, a modify column showing
		/// the tracing state, a cancel cross and an "M" edit cell. It records each part's
		/// rectangle.
		/// </summary>
		public void Draw(Graphics g, float _X1, float _X2, AxisY AxisY, Region filledRegion, Color BackColor, TradingChartConfig TradingChartConfig, bool noRealDrawing)
		{
			int X1 = (int)_X1;
			int X2 = (int)_X2;
			SmoothingMode oldSmoothMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.None;
			try
			{
                // Cleared first, so an order whose price is off the axis ends up with empty
                // bounds.
                Bounds = Rectangle.Empty;
				// price box outside the selected region
                double Value = this.OrderDraft.Price;
				if (AxisY.Inside(Value))
				{
					try
					{
						float PY = AxisY.ValueToPixels(Value);
                        PriceLine = (int)PY;

                        string qty = this.Qty.ToString();
                        // Partly filled orders show fills over quantity; for example, 2 filled of
                        // 5 reads "2/5".
                        if (this.Fills > 0)
                            qty = this.Fills.ToString() + "/" + qty;
                        SizeF bs = g.MeasureString(qty, TradingChartConfig.OrderFont);
                        Size boxSize = new Size((int)bs.Width, (int)bs.Height);
                        // The modify column is a fixed 9 px wide, the cancel cell is a square of
                        // the text height, and the edit cell takes the size of an "M".
                        Size sideSize = new Size(9, boxSize.Height);
                        Size cancelSize = new Size(boxSize.Height, boxSize.Height);
                        SizeF ms = g.MeasureString("M", TradingChartConfig.OrderFont);
                        Size editSize = new Size((int)ms.Width, (int)ms.Height);

                        // The width is the four cells plus separators and borders; for example,
                        // quantity width 20, text height 14 and M width 12 give 20+9+14+12+9+4 =
                        // 68.
                        int W = boxSize.Width + sideSize.Width + cancelSize.Width + editSize.Width + 3 * 3 + 4 * InsideBorder;
                        int X = X1 + boxSize.Height;
                        // The default places the box centered on the price with two pixels of
                        // padding each way; this is kept for types other than Limit and
                        // StopMarket.
                        float Y = PY - boxSize.Height / 2 - InsideBorder - 1;
                        float B = PY + boxSize.Height / 2 + InsideBorder + 1;

                        // A buy limit or sell stop hangs below the line with its top on the price.
                        // A sell limit or buy stop sits above it with its bottom on the price.
                        if ((Type == OrderType.Limit && OrderDraft.Side == OrderSide.Buy)
                        || (Type == OrderType.StopMarket && OrderDraft.Side == OrderSide.Sell))
                        {
                            Y = PriceLine;
                            B = Y + boxSize.Height + 2 + 2;
                        }
                        else if ((Type == OrderType.Limit && OrderDraft.Side == OrderSide.Sell)
    					|| (Type == OrderType.StopMarket && OrderDraft.Side == OrderSide.Buy))
                        {
                            B = PriceLine;
                            Y = B - boxSize.Height - 2 - 2;
                        }

                        // The height is the text height plus four padding pixels.
                        Bounds = new Rectangle(X, (int)Y, W, boxSize.Height + 2 + 2);

						// adjust left by filled band
						if (!filledRegion.IsEmpty(g))
						{
							Region r = filledRegion.Clone();
                            RectangleF rb = new RectangleF(X1, Y - InsideBorder, X2 - X1, boxSize.Height);
                            r.Intersect(rb);

							RectangleF rect = r.GetBounds(g);
							if (!rect.IsEmpty && rect.Right + Bounds.Width < X2)
							{
                                // The box moves four pixels past the part of the filled region on
                                // its row, but only when it still fits before X2.
                                Bounds.X = (int)(rect.Right + 4);
                                X = Bounds.X;
							}
						}

                        // The cells are laid out left to right, each three pixels wider than its
                        // content. Quantity and modify touch, and one-pixel gaps separate the
                        // later cells.
                        QtyRect = new Rectangle(X, Bounds.Top, boxSize.Width + InsideBorder + InsideBorder + 1, Bounds.Height);
                        ModifyRect = new Rectangle(X + boxSize.Width + InsideBorder + InsideBorder + 1, Bounds.Top, sideSize.Width + InsideBorder + InsideBorder + 1, Bounds.Height);
                        CancelRect = new Rectangle(ModifyRect.Right + 1, Bounds.Top, cancelSize.Width + InsideBorder + InsideBorder + 1, Bounds.Height);
                        EditRect = new Rectangle(CancelRect.Right + 1, Bounds.Top, editSize.Width + InsideBorder + InsideBorder + 1, Bounds.Height);

                        // With noRealDrawing, only the layout rectangles above are updated and
                        // nothing is painted.
                        if (!noRealDrawing)
                        {
                            // draw border
                            using (Pen BorderPen = new Pen(Inverse ? BackColor : GetForeColor(TradingChartConfig)))
                            {
                                BorderPen.DashStyle = GetDashStyle(TradingChartConfig);

                                // draw background
                                using (Brush BrushBack = new SolidBrush(Inverse ? GetForeColor(TradingChartConfig) : BackColor))
                                    g.FillRectangle(BrushBack, Bounds);

                                g.DrawRectangle(BorderPen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

                                // The vertical separators are shortened by two pixels at each end
                                // so they stay inside the border.
                                Y = Y + InsideBorder + InsideBorder;
                                B = B - InsideBorder - InsideBorder;

                                // The divider between the quantity and the modify column.
                                float modifyLeft = (float)X + boxSize.Width + 1 + InsideBorder;
                                g.DrawLine(BorderPen, modifyLeft, Y, modifyLeft, B);

                                if (!this.Inverse)
                                    DoHighlightBox(g, BackColor, TradingChartConfig);

                                using (Brush BrushFore = new SolidBrush(BorderPen.Color))
                                {
                                    g.DrawString(qty, TradingChartConfig.OrderFont, BrushFore, X + 1 + InsideBorder, Y);

                                    if (Tracing)
                                    {
                                        // A tracing order shows a filled circle, centered
                                        // vertically in the modify column and inset by two pixels.
                                        RectangleF rectTracing = new RectangleF((float)ModifyRect.Left + InsideBorder + InsideBorder, (float)ModifyRect.Top + (ModifyRect.Height - ModifyRect.Width) / 2 + InsideBorder + InsideBorder, (float)ModifyRect.Width - InsideBorder - InsideBorder - InsideBorder - InsideBorder, (float)ModifyRect.Width - InsideBorder - InsideBorder - InsideBorder - InsideBorder);
                                        g.FillPie(BrushFore, rectTracing.Left, rectTracing.Top, rectTracing.Width, rectTracing.Height, 0, 360);
                                    }
                                    else
                                    {
                                        // A non-tracing order shows a vertical line with an arrow
                                        // at each end.
                                        using (Pen Tool = new Pen(BorderPen.Color))
                                        {
                                            float modifyCenter = ModifyRect.Left + ModifyRect.Width / 2;
                                            Tool.DashStyle = BorderPen.DashStyle;
                                            Tool.StartCap = LineCap.ArrowAnchor;
                                            Tool.EndCap = LineCap.ArrowAnchor;
                                            g.DrawLine(Tool, modifyCenter, Y, modifyCenter, B);
                                        }
                                    }

                                    g.DrawLine(BorderPen, ModifyRect.Right, Y, ModifyRect.Right, B);

                                    // A square inset in the cancel cell, crossed by two diagonals.
                                    Rectangle rectCross = new Rectangle(CancelRect.Left + InsideBorder, CancelRect.Top + InsideBorder + InsideBorder, CancelRect.Width - InsideBorder - InsideBorder - InsideBorder, CancelRect.Width - InsideBorder - InsideBorder - InsideBorder);
                                    g.DrawLine(BorderPen, rectCross.Left, rectCross.Top, rectCross.Right, rectCross.Bottom);
                                    g.DrawLine(BorderPen, rectCross.Left, rectCross.Bottom, rectCross.Right, rectCross.Top);

                                    g.DrawLine(BorderPen, CancelRect.Right, Y, CancelRect.Right, B);

                                    // draw modify
                                    g.DrawString("M", TradingChartConfig.OrderFont, BrushFore, EditRect.Left + InsideBorder, EditRect.Top + InsideBorder + InsideBorder);
                                }
                            }
						}
					}
					catch
					{
					}
				}
			}
			finally
			{
				g.SmoothingMode = oldSmoothMode;
			}
		}
        
		/// <summary>
		/// Outlines the highlighted cell with a 2 px pen in the fore color.
		/// </summary>
		void DoHighlightBox(Graphics g, Color BackColor, TradingChartConfig TradingChartConfig)
		{
            RectangleF r = RectangleF.Empty;
            switch (this.HighlightedBox)
            {
                case TracedOrderBox.Qty:
                    r = QtyRect;
                    break;
                case TracedOrderBox.Price:
                    r = ModifyRect;
                    break;
                case TracedOrderBox.Edit:
                    r = EditRect;
                    break;
                case TracedOrderBox.Cancel:
                    r = CancelRect;
                    break;
            }
            using (Pen bp = new Pen(this.GetForeColor(TradingChartConfig), 2f))
                g.DrawRectangle(bp, r.Left, r.Top, r.Width, r.Height);
		}
		#endregion

		#region Equals
		/// <summary>
		/// Equality is by ID alone, which lets TracedOrderList.IndexOf(Order) find an item through
		/// a temporary wrapper.
		/// </summary>
		public override bool Equals(object obj)
		{
            return ID == (obj as TracedOrder).ID;
		}
        #endregion

        #region GetHashCode
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Ordered by ID sign. Orders admitted by Filter have positive IDs, so drafts with ID 0
        /// sort ahead of them.
        /// </summary>
        public int CompareTo(object obj)
		{
			TracedOrder other = obj as TracedOrder;
			int id = this.Order == null ? 0 : this.Order.ID;
			int otherId = other.Order == null ? 0 : other.Order.ID;
			return Math.Sign(id - otherId);
		}
		#endregion
	}

	/// <summary>
	/// Opens the base list's change notifications to TracingService.
	/// </summary>
	public class TracedOrderList : ExtList<TracedOrder>
	{
		internal void RaiseListChanged()
		{
			base.RaiseListChanged();
		}

		internal void RaiseItemChanged(int Index, TracedOrder Item)
		{
			base.RaiseItemChanged(Index, Item);
		}

		public int IndexOf(Order Order)
		{
			// The temporary wrapper matches by ID. A null service is allowed here because the
			// constructor only stores it.
			return IndexOf(new TracedOrder(null, Order));
		}

		/// <summary>
		/// remove traced orders which won't be traced
		/// </summary>
		public void CleanNonWorking()
		{
			// Walking backwards keeps RemoveAt from shifting items not yet visited.
			for (int index = Count - 1; index >= 0; index--)
			{
				TracedOrder item = this[index];
				if (!item.IsWorking)
					RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Keeps the traced-order list of one chart panel in step with client events and raises Changed
	/// whenever that list or an item changes.
	/// </summary>
	public class TracingService : IDisposable
	{
        internal TradingChartConfig Config;

		/// <summary>
		/// Gates only TracePrices; event handling and drawing go on while tracing is disabled.
		/// </summary>
		public bool Enabled = true;
		public readonly TracedOrderList OrderList = new TracedOrderList();

        #region Events
		public event EventHandler Changed;
		internal void RaiseChanged()
		{
			// Raises a whole-list notification, then Changed.
			OrderList.RaiseListChanged();
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		internal void RaiseChanged(TracedOrder order)
		{
			// Raises an item notification only for orders in the list; Changed fires either way.
			if (OrderList.IndexOf(order) > -1)
				OrderList.Changed(order);
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion

		#region Constructor
		internal ChartPanel Chart;
        public TracingService(ChartPanel Chart)
		{
			this.Chart = Chart;

            Config = Profile.Extension.Get<TradingChartConfig>();

            // Client events are followed only while the chart shows its status, and
            // ShowStatusChanged switches the subscription.
            if (Chart.ShowStatus)
                Hook();

            Chart.ShowStatusChanged += new EventHandler(Chart_ShowStatusChanged);
		}

        void Chart_ShowStatusChanged(object sender, EventArgs e)
        {
            if (this.Chart.ShowStatus)
                Hook();
            else
                Unhook();
        }

        void Hook()
        {
			TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
			TORLAFENClient.Global.OnDisconnected += new OnDisconnectedEvent(Global_OnDisconnected);
			TORLAFENClient.Global.OnOrderStateChanged += new OnOrderStateChangedEvent(Global_OnOrderStateChanged);
			TORLAFENClient.Global.OnCommandUpdated += new OnCommandUpdatedEvent(Global_OnCommandUpdated);
			TORLAFENClient.Global.OnOrderConfirmed += new OnOrderConfirmedEvent(Global_OnOrderConfirmed);
        }

        void Unhook()
        {
			// Removing through new delegates works because delegates compare equal by target and
			// method.
			TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
			TORLAFENClient.Global.OnDisconnected -= new OnDisconnectedEvent(Global_OnDisconnected);
			TORLAFENClient.Global.OnOrderStateChanged -= new OnOrderStateChangedEvent(Global_OnOrderStateChanged);
			TORLAFENClient.Global.OnCommandUpdated -= new OnCommandUpdatedEvent(Global_OnCommandUpdated);
			TORLAFENClient.Global.OnOrderConfirmed -= new OnOrderConfirmedEvent(Global_OnOrderConfirmed);
        }
        #endregion

        #region Filter
        /// <summary>
        /// Accepts an order only when the chart has an account, the order has the chart's contract
        /// and a positive ID, and either its allocation block name or its account spec matches the
        /// chart account's spec.
        /// </summary>
        bool Filter(Order Order)
		{
			return Chart.Account != null &&
				Order.Contract == this.Contract &&
				Order.ID > 0 &&
				(Order.AllocationBlock != null ? Order.AllocationBlock.Name == Chart.Account.Spec : Order.Account.Spec == Chart.Account.Spec);
		}
		#endregion
	
		#region Handlers
		void Global_OnOrderConfirmed(Order Order, int OldOrderID)
		{
			// Confirmation can give an order a new ID, with the old one passed in, so the ID order
			// is rebuilt.
			OrderList.Sort(Comparer<TracedOrder>.Default);
		}

		void Global_OnCommandUpdated(Order Order, Command Command)
		{
			if (Filter(Order))
			{
				int index = OrderList.IndexOf(Order);
				if (index > -1)
				{
					// Every Modify command update, successful or not, resets the draft's quantity
					// and price to the order's current values.
					if (Command.Type == CommandType.Modify)
					{
						// check if modify is failed
						TracedOrder tracedOrder = OrderList[index];
						tracedOrder.RollbackModify();
					}
					RaiseChanged();
				}
			}
		}

		void Global_OnOrderStateChanged(Order Order, OrderState OldOrderState)
		{
			if (Filter(Order))
			{
				int index = OrderList.IndexOf(Order);
				// Orders that reach a final state leave the list, new working orders are added,
				// and known working orders only trigger Changed.
				if (Order.IsFinalState)
				{
					if (index == -1)
						return;
					OrderList.RemoveAt(index);
				}
				else if (index == -1)
				{
					OrderList.Add(new TracedOrder(this, Order));
				}
				RaiseChanged();
			}
		}

		void Global_OnDisconnected(bool Unexpected)
		{
			// The list is cleared on disconnect; it is rebuilt by Reload after the next login.
			OrderList.Clear();
			RaiseChanged();
		}

		void Global_OnLoginComplete()
		{
			Reload();
		}
        #endregion

        #region Reload
		/// <summary>
		/// Reload All Working Orders From Global
		/// </summary>
		public void Reload()
		{
			// Drafts not yet sent are dropped as well, because only client orders that pass Filter
			// and are not final are added back.
			OrderList.Clear();
			foreach (Order Order in TORLAFENClient.Global.Orders)
			{
				if (Filter(Order) && !Order.IsFinalState)
					OrderList.Add(new TracedOrder(this, Order));
			}
			RaiseChanged();
		}
		#endregion

		#region Work
		public void Add(IEnumerable<TracedOrder> OrderGroup)
		{
			foreach (TracedOrder tracedOrder in OrderGroup)
			{
				// Each expression is reset before its item joins the list, and one Changed is
				// raised after the whole group.
				tracedOrder.Expression.Reset();
				OrderList.Add(tracedOrder);
			}
			RaiseChanged();
		}

		public void TracePrices()
		{
			if (Enabled)
			{
				// Items that are no longer working go first. Iterating a copy lets the list change
				// during a TracePrice call without breaking the loop.
				OrderList.CleanNonWorking();
				List<TracedOrder> orders = new List<TracedOrder>(OrderList);
				foreach (TracedOrder order in orders)
					order.TracePrice(Profile);
			}
		}
		#endregion

		#region Utility
		public Contract Contract
		{
			get 
			{
                // Null unless the master series carries this chart's ContractInfo type, so Filter
                // then matches only orders with a null contract.
                if (Profile.MasterSeries != null && Profile.MasterSeries.ContractInfo is ContractInfo)
                {
                    ContractInfo ContractInfo = Profile.MasterSeries.ContractInfo as ContractInfo;
                    if (ContractInfo != null)
                        return ContractInfo.Contract;
                }
                return null;
			}
		}

		internal ChartProfile Profile
		{
			get
			{
				if (Chart != null)
					return Chart.Profile;
				else
					return null;
			}
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
            // Removes every subscription this service added.
            this.Chart.ShowStatusChanged -= new EventHandler(Chart_ShowStatusChanged);
            Unhook();
		}
		#endregion

        internal void Stop()
        {
            // Clears the list without raising Changed.
            this.OrderList.Clear();
        }
    }
}

/*
 * Draws a small quantity box at a held order item's price on a chart and records where the box
 * went in Bounds. The item's side comes from the sign of its quantity: zero or below counts as a
 * sell. The border and text use the config's buy or sell color, always faded by HeldOpacity, while
 * the dash style and Inverse flag come from the owning TracedOrder. If part of a filled region
 * lies on the box's row, the box moves right past that region, but only when it still fits before
 * the right edge. With noRealDrawing set, only Bounds is computed. The graphics smoothing mode is
 * restored on every exit.
 */
using System;
using System.Drawing;
using TORLAFEN.Strategy;
using BRIRETO.OrderStrategies;
using TORLAFEN.Chart.Details;
using System.Drawing.Drawing2D;
using TORLAFEN.Chart;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Chart
{
    public class PhantomOrder
    {
        public readonly TracedOrder TracedOrder;
        public readonly OrderItem OrderItem;
        public Order Order { get { return TracedOrder.Order; } }
        /// <summary>
        /// Draw sets this, but leaves it unchanged when the price is off the axis, so it can still
        /// hold the previous box.
        /// </summary>
        public Rectangle Bounds = Rectangle.Empty;

        public PhantomOrder(TracedOrder TracedOrder, OrderItem OrderItem)
        {
            this.TracedOrder = TracedOrder;
            this.OrderItem = OrderItem;
        }

        bool Inverse { get { return TracedOrder.Inverse; } }

        /// <summary>
        /// Derived from the quantity's sign: -3 gives Sell, 0 also gives Sell, and 2 gives Buy.
        /// </summary>
        OrderSide Side
        {
            get
            {
                if (OrderItem.Quantity <= 0)
                    return OrderSide.Sell;
                return OrderSide.Buy;
            }
        }

        public Color GetForeColor(TradingChartConfig TradingChartConfig)
        {
            Color c = Side == OrderSide.Sell ? TradingChartConfig.SellColor : TradingChartConfig.BuyColor;
            int a = TradingChartConfig.HeldOpacity;
            // HeldOpacity is a percentage scaled to a 0–255 alpha with integer division; for
            // example, 50 gives 50*255/100 = 127.
            c = Color.FromArgb(a * 255 / 100, c);
            return c;
        }

        internal DashStyle GetDashStyle(TradingChartConfig TradingChartConfig)
        {
            if (this.Order.Type == OrderType.StopMarket)
                return TradingChartConfig.StopStyle;
            else
                return DashStyle.Solid;
        }
		
        const int InsideBorder = 1;

        public void Draw(Graphics g, float _X1, float _X2, AxisY AxisY, Region filledRegion, Color BackColor, TradingChartConfig TradingChartConfig, bool noRealDrawing)
		{
			int X1 = (int)_X1;
			int X2 = (int)_X2;
			SmoothingMode oldSmoothMode = g.SmoothingMode;
			// Smoothing is off so the box edges stay crisp; the finally block puts the caller's
			// mode back.
			g.SmoothingMode = SmoothingMode.None;
			try
			{
				double Value = this.OrderItem.Price;
				if (AxisY.Inside(Value))
				{
					try
					{
						float PY = AxisY.ValueToPixels(Value);
						
						// The sign is dropped because the side is already shown by the color.
						string qty = Math.Abs(this.OrderItem.Quantity).ToString();
						SizeF bs = g.MeasureString(qty, TradingChartConfig.OrderFont);
                        Size boxSize = new Size((int)bs.Width, (int)bs.Height);

                        int W = boxSize.Width + InsideBorder + InsideBorder;		// inside border
                        int X = X1 + boxSize.Height;
                        // The box is centered on the price line with one border pixel on each
                        // side; for example, PY 100 and text height 14 give a top of 92 and a
                        // bottom of 108.
                        float Y = PY - boxSize.Height / 2 - InsideBorder;
                        float B = PY + boxSize.Height / 2 + InsideBorder;

                        Bounds = new Rectangle(X, (int)Y, W, boxSize.Height + InsideBorder + InsideBorder);

						// adjust left by filled band
						if (!filledRegion.IsEmpty(g))
						{
							Region r = filledRegion.Clone();
							// This is a strip across the whole plot width at the box's row, used
							// to find which part of the filled region shares that row.
							RectangleF rb = new RectangleF(X1, Y - InsideBorder, X2 - X1, boxSize.Height);
							r.Intersect(rb);

							RectangleF rect = r.GetBounds(g);
							// The box moves only if it still fits before X2 after the overlap;
							// otherwise it stays where it is and overlaps the band.
							if (!rect.IsEmpty && rect.Right + Bounds.Width < X2)
							{
								// The box starts two pixels past the overlap; for example, an
								// overlap ending at 200 puts the box at 202.
								Bounds.X = (int)(rect.Right + InsideBorder + InsideBorder);
								X = Bounds.X;
							}
						}

                        if (!noRealDrawing)
						{
							// draw border
							using (Pen BorderPen = new Pen(this.Inverse ? BackColor : GetForeColor(TradingChartConfig)))
							{
                                BorderPen.DashStyle = GetDashStyle(TradingChartConfig);

								// draw background
								using (Brush BrushBack = new SolidBrush(this.Inverse ? GetForeColor(TradingChartConfig) : BackColor))
									g.FillRectangle(BrushBack, Bounds);

								g.DrawRectangle(BorderPen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);

								// The text starts one pixel below the top border.
								Y = Y + InsideBorder;
								B = B - InsideBorder;

								using (Brush BrushFore = new SolidBrush(BorderPen.Color))
									g.DrawString(qty, TradingChartConfig.OrderFont, BrushFore, X + InsideBorder, Y);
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
    }
}

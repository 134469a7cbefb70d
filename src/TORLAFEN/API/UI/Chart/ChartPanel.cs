/*
 * Turns mouse actions on the chart into order actions: picking an existing traced order, dragging
 * its price line, clicking its boxes, or clicking empty space to place a new order. MouseDown
 * records the picked order, the box under the cursor and a drag origin in SelectedOrder,
 * LastPressBox, StartDragingOrder and StartDragingOrderPriceLine. MouseMove reads that state to
 * preview a new price, and MouseUp commits, rolls back or acts on the chosen box, then clears it.
 * A new order is sent on its own as a bracket, or is held in TradingPreviewOrders until a second
 * click sends an OCO or OSO chain.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Expressions;
using TORLAFEN.UI.Layout;

#endregion

namespace TORLAFEN.API.UI.Chart
{
    #region

    #endregion

    public partial class ChartPanel : TORLAFEN.Chart.SimpleChartPanel
    {
        /// <summary>
        /// Order bounds are relative to the chart's working area, so the point is shifted by its
        /// origin first; with origin (50,20), the click (150,80) is tested as (100,60). Returns the
        /// first hit in list order, or null when no order is hit.
        /// </summary>
        TracedOrder FindTracedOrder(Point pnt)
        {
            foreach (TracedOrder o in TracingService.OrderList)
            {
                if (o.Bounds.Contains(pnt.X - chart.WorkingArea.X, pnt.Y - chart.WorkingArea.Y))
                {
                    return o;
                }
            }

            return null;
        }
        private void chart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            if (TradingMode && IsTradingReady)
            {
                SelectedOrder = FindTracedOrder(e.Location);

                // An empty Point means no drag is in progress; MouseMove and MouseUp test it with
                // IsEmpty.
                StartDragingOrder = new Point();
                if (SelectedOrder != null)
                {
                    // Sets SelectedOrder.HighlightedBox from working-area coordinates, which is
                    // then read back as LastPressBox.
                    FindHighlightedBox(SelectedOrder, e.X - chart.WorkingArea.Left, e.Y - chart.WorkingArea.Top);
                    LastPressBox = SelectedOrder.HighlightedBox;
                    // A drag starts only on the Price box, and only when the order is not being
                    // traced or tracing is disabled. The press position and the order's pixel
                    // price line are kept so MouseMove can move the line by the mouse offset.
                    if ((!SelectedOrder.Tracing) || (!TracedOrdersEnabled))
                    {
                        if (LastPressBox == TracedOrderBox.Price)
                        {
                            StartDragingOrder = e.Location;
                            StartDragingOrderPriceLine = SelectedOrder.PriceLine;
                        }
                    }
                    chart.InvalidateAll();
                }
            }
        }
        private void chart_MouseUp(object sender, MouseEventArgs e)
        {
            // A release outside the horizontal working area places nothing; a live order dragged
            // there is rolled back to its pre-drag price, and the drag state is cleared.
            if (e.X > chart.WorkingArea.Right || e.X < chart.WorkingArea.Left)
            {
                // Only a live order (one with an Order) needs a rollback; a draft is simply
                // dropped.
                if (SelectedOrder != null && !StartDragingOrder.IsEmpty && e.Button == MouseButtons.Left)
                {
                    if (SelectedOrder.Order != null)
                        SelectedOrder.RollbackModify();
                    StartDragingOrder = new Point();
                    SelectedOrder = null;
                    chart.InvalidateAll();
                }
                return;
            }

            if (TradingMode && IsTradingReady)
            {
                if (SelectedOrder != null)
                {
                    if (e.Button != MouseButtons.Left)
                        return;
                    // The finally block clears the selection unless the Qty branch turns this off,
                    // because ModifyQty still needs SelectedOrder.
                    bool need_clear = true;
                    try
                    {
                        // Ends a drag: a live order needs confirmation, and declining restores its
                        // previous price; the early return still runs the finally cleanup.
                        if (!StartDragingOrder.IsEmpty)
                        {
                            if (SelectedOrder.Order != null)
                            {
                                string msg = string.Format("Are you sure you want to modify order to {0}?", TracingService.Contract.PriceToString(SelectedOrder.OrderDraft.Price));
                                if (!MessageDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationOrder, msg, "Warning!", true))
                                {
                                    SelectedOrder.RollbackModify();
                                    return;
                                }
                            }
                            SelectedOrder.InitiateModify(false);
                            chart.InvalidateAll();
                        }
                        else if (TracedOrdersEnabled && SelectedOrder.ModifyRect.Contains(e.X, e.Y))
                        {
                            // ModifyRect is tested with raw control coordinates, not offset by the
                            // working area.
                            if (MessageDialog.Confirm("Are you sure you want to turn off tracing?", "Tracing", true))
                            {
                                SelectedOrder.Tracing = false;
                            }
                        }
                        else if (LastPressBox == TracedOrderBox.Cancel)
                        {
                            if (!MessageDialog.Confirm(ref Global.GlobalConfig.Alerts.CancelOrder, "Are you sure you want to cancel order?", "Warning!", true))
                                return;

                            SelectedOrder.Cancel();
                        }
                        else if (LastPressBox == TracedOrderBox.Edit)
                        {
                            if (TracedOrdersEnabled && SelectedOrder.Tracing)
                                TracedOrderForm.Execute(Profile, SelectedOrder);
                            else
                            {
                                {
                                    // Assigning null first means the next assignment is a change
                                    // even if the same order was already selected.
                                    Hub.Instance.SelectedOrder.Value = null;
                                    Hub.Instance.SelectedOrder.Value = SelectedOrder.Order;
                                }
                                ViewManager.Manager.Activate<AbbreviatedOrderPanel>();
                            }

                        }
                        else if (LastPressBox == TracedOrderBox.Qty)
                        {
                            need_clear = false;
                            ModifyQty(SelectedOrder);
                        }
                    }
                    finally
                    {
                        StartDragingOrder = new Point();
                        if (need_clear)
                            SelectedOrder = null;
                        chart.InvalidateAll();
                    }
                    return;
                }
                // New orders are placed only when nothing is selected and the click is not over an
                // existing order; the left button buys and the right button sells.
                if ((SelectedOrder == null) && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) && (FindTracedOrder(e.Location) == null))
                {
                    double resultPrice = 0d;
                    {
                        try
                        {
                            double tickSize = Profile.MasterSeries.ContractInfo.TickSize;
                            // Snaps to the nearest tick: with a tick of 0.25, a pixel value of
                            // 100.37 gives 401.48, which rounds to 401 and yields 100.25. Any
                            // failure, such as missing contract info, silently cancels the click.
                            resultPrice = Math.Round(StockArea.AxisY.PixelsToValue((float)e.Y) / tickSize) * tickSize;
                        }
                        catch
                        {
                            return;
                        }
                        // A price outside the visible axis range places nothing.
                        if (!(StockArea.AxisY.Inside(resultPrice)))
                            return;
                    }
                    
                    OrderType type = GetOrderTypeBySimplePrice(resultPrice, e.Button == MouseButtons.Left ? OrderSide.Buy : OrderSide.Sell, (_AttachExpression!=null));
                    NewOrderDraft draft = CreateDraft(e.Button == MouseButtons.Left, TradingChartConfig.DefaultQuantity, type);
                    // Alt selects OSO and Shift selects OCO; the OCO availability check does not
                    // block a click in OSO mode.
                    OsoMode = ((Control.ModifierKeys & Keys.Alt) != 0);
                    if (!IsOcoAvailable(draft.Side, draft.Type) && !OsoMode)
                        return;

                    draft.Price = resultPrice;
                    OcoMode = ((Control.ModifierKeys & Keys.Shift) != 0);

                    List<TracedOrder> orders = new List<TracedOrder>();
                    orders.Add(new TracedOrder(TracingService));
                    orders[0].OrderDraft = draft;
                    // With an attached expression, the new order starts out tracing that
                    // expression text.
                    if(_AttachExpression!=null)
                    {
                        orders[0].Expression = new DoubleExpression();
                        orders[0].Expression.Text = _AttachExpression;
                        orders[0].Tracing=true;
                    }

                    // The first click in OCO or OSO mode only previews the order. The next click
                    // puts the previewed order first and sends both as a chain.
                    if (OcoMode || OsoMode)
                    {
                        if (TradingPreviewOrders.Count == 0)
                        {
                            HighlightOrders(orders);
                        }
                        else
                        {
                            orders.Insert(0, TradingPreviewOrders[0]);
                            SendChain(orders, OsoMode);
                        }
                    }
                    else
                    {
                        // Without a chain, the order goes out as a bracket sized against the
                        // average position volume, or 0 when there is no position.
                        SendBracketOrder(draft.Price, orders[0], (AvgPos == null ? 0 : AvgPos.Volume));
                    }
                }
            }
        }
        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            if (TradingMode)
            {
                // With nothing selected, the move only triggers a repaint.
                if (SelectedOrder == null)
                {
                    chart.Invalidate();
                    return;
                }

                if ((!StartDragingOrder.IsEmpty) && e.Button == MouseButtons.Left)
                {
                    try
                    {
                        // The new pixel is the original price line plus the vertical mouse offset:
                        // with the line at 200 and the press at 210, moving to 230 gives 220.
                        float y = (float)(e.Y - StartDragingOrder.Y + StartDragingOrderPriceLine);
                        double resultPrice = StockArea.AxisY.PixelsToValue(y);
                        double tickSize = Profile.MasterSeries.ContractInfo.TickSize;
                        resultPrice = Math.Round(resultPrice / tickSize) * tickSize;
                        // The chart repaints only when PreviewModify accepts the price; exceptions
                        // are swallowed, so a bad position just skips this move.
                        if (SelectedOrder.PreviewModify(resultPrice))
                        {
                            chart.Invalidate();
                        }
                    }
                    catch { }
                }
            }
        }
        protected void ClearPreviewOrders()
        {
            TradingPreviewOrders.Clear();
            chart.InvalidateAll();
        }
        public void HighlightOrders(List<TracedOrder> Orders)
        {
            // Replaces any existing previews; each order gets its price traced before it is
            // stored.
            ClearPreviewOrders ();
            if (Orders != null)
            {
                foreach (TracedOrder o in Orders)
                {
                    o.TracePrice(Profile);
                    TradingPreviewOrders.Add(o);
                }
            }
            chart.InvalidateAll();
        }
        private void DrawHighlightOrders(Graphics g)
        {
            foreach (TracedOrder o in TradingPreviewOrders)
            {
                Color clr = o.GetForeColor(TradingChartConfig);
                // A main order is drawn with a solid runner line and any linked order with a
                // dotted one.
                StockArea.DrawRunner(g, o.OrderDraft.Price, clr, (o.LinkedType == OrderLinkedType.Main) ? DashStyle.Solid : DashStyle.Dot, TORLAFEN.Chart.Details.ColoredText.SimpleText(o.ToString(), clr), TradingChartConfig.OrderHintFont);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from each service before disposing it, so no handler runs against a
                // disposed panel.
                StrategyHost.Update -= StrategyHost_Update;
                StrategyHost.Dispose();
                if (TracingService != null)
                {
                    TracingService.Changed -= TracingService_Changed;
                    TracingService.Dispose();
                }
                if (components != null)
                    components.Dispose();

            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Turns a chart panel's toolbar and menu commands into trading and view actions: market entries
 * and bracket chains, cancels, position exits and reversals, quantity entry, histogram panes and
 * option dialogs. Entry orders flow from SendMarketOrder into SendBracketOrder. That either hands
 * the main draft to a checked custom strategy, or adds take-profit and stop-loss legs built from
 * DomOptions before SendChain. DomOptions is shared state: it drives bracket legs, the stop-limit
 * and trailing-stop choices, P/L display and the saved startup contract and account.
 * TracingService holds the traced orders that the cancel, zoom and reload steps walk over. The
 * Account and Contract setters reload tracing and refresh the position readout through
 * UpdatePosition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.Chart;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI;
using TORLAFEN.Chart.Details;

using TORLAFEN.Strategy;

using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Plugins;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.Strategies;
using ContractInfo = TORLAFEN.Chart.ContractInfo;



namespace TORLAFEN.API.UI.Chart
{
    using Color = System.Drawing.Color;
    using SystemColors = System.Drawing.SystemColors;
    using XmlElement = System.Xml.XmlElement;

    public partial class ChartPanel : SimpleChartPanel
    {
        #region Market Orders
        /// <summary>
        /// Exit orders (Exiting true) go straight to the hub as one market order with no bracket.
        /// Entry orders go through SendBracketOrder, with the ask (buy) or bid (sell) as the
        /// reference price for the legs. They pass position 0, so the side check there passes for
        /// both buys and sells.
        /// </summary>
        private void SendMarketOrder(bool Buy, int Qty, bool Exiting)
        {
            NewOrderDraft draft = CreateDraft(Buy, Qty, OrderType.MKT);
            if (Exiting)
                Hub.Instance.SendOrder(draft);
            else
                SendBracketOrder(Buy
                    ? Profile.MasterSeries.ContractInfo.AskPrice
                    : Profile.MasterSeries.ContractInfo.BidPrice,
                    new TracedOrder(TracingService, draft, OrderLinkedType.Main),
                    0);
        }

        /// <summary>
        /// Builds the chain for one entry: the main traced order at index 0, then optional exit
        /// legs. Price is the reference the leg offsets apply to. curpos is a signed position: a
        /// buy with curpos below zero or a sell with curpos above zero gets no legs, but the main
        /// order is still sent.
        /// </summary>
        private void SendBracketOrder(double Price, TracedOrder order, int curpos)
        {
            // A zero quantity sends nothing at all, not even the main order.
            if (order.Qty == 0) return;

            List<TracedOrder> chain = new List<TracedOrder>();
            chain.Add(order);
            
            OrderDraft mainDraft = order.OrderDraft;
            bool buying = mainDraft.Side == OrderSide.Buy;

            // A STP or STPLMT main order becomes its trailing form before it is confirmed or sent;
            // a MKT main order is left as it is.
            PopulateTrailingStop(mainDraft);
            // A checked, enabled toolbar action with a loaded strategy replaces the bracket logic
            // entirely. The method returns without calling SendChain whether the user confirms or
            // declines.
            if (actStrategy.Checked && actStrategy.Enabled && StrategyHost.CustomStrategy != null)
            {
                
                if (Hub.Instance.ConfirmOrders("Strategy " + StrategyHost.CustomStrategy.ToString(), new OrderDraft[] { mainDraft }))
                {
                    // The strategy builds its own orders. Only the one stored under the root key
                    // is linked to the traced main order, and the chain is added to tracing only
                    // when that order exists.
                    StrategyContext ctx = StrategyHost.CustomStrategy.Execute(mainDraft) as StrategyContext;
                    if (ctx != null && ctx.HasPendingOrders)
                    {
                        order.Order = ctx["root"] is StrategyOrder root ? root.Order : null;
                        if (order.Order != null) TracingService.Add(chain);
                        ClearPreviewOrders();
                    }
                }
                return;
            }
            else if (((buying && (DomOptions.BuyBracket.Legs != BracketLegs.None)) && (curpos >= 0)) ||
                ((!buying && (DomOptions.SellBracket.Legs != BracketLegs.None)) && (curpos <= 0)))
            {
                // Example for a buy at 100.00 with LimitFactor 0.50, StopFactor 0.25 and
                // STPLMTFactor 0.10: the limit leg is a sell at 100.50, and the stop leg a sell at
                // 99.75 with Price2 99.85. For a sell every sign flips.
                BracketOption bracket = buying ? DomOptions.BuyBracket : DomOptions.SellBracket;
                
                NewOrderDraft pl = null;
                NewOrderDraft sl = null;

                #region PL Order
                // Legs is a flag set, and Limit and Stop are tested separately, so the chain can
                // get either leg, both or none.
                if ((bracket.Legs & BracketLegs.Limit) != 0)
                {
                    // Exit legs take the opposite side of the main order and its quantity.
                    pl = CreateDraft(!buying, order.Qty, OrderType.LMT);
                    pl.Price = Price + (buying ? 1 : -1) * bracket.LimitFactor;
                }
                #endregion

                #region SL Order
                if ((bracket.Legs & BracketLegs.Stop) != 0)
                {
                    // Price2 is filled in even for a plain STP leg. PopulateTrailingStop may then
                    // turn the leg into TSTP or TSTPLMT.
                    sl = CreateDraft(!buying, order.Qty, DomOptions.STPLMT ? OrderType.STPLMT : OrderType.STP);
                    sl.Price = Price - (buying ? 1 : -1) * bracket.StopFactor;
                    sl.Price2 = sl.Price + DomOptions.STPLMTFactor * (buying ? 1 : -1);
                    PopulateTrailingStop(sl);

                    
                }
                #endregion


                // Legs are appended take-profit first, then stop-loss, after the main order.
                if (pl != null) chain.Add(new TracedOrder(TracingService, pl, OrderLinkedType.TakeProfit));
                if (sl != null) chain.Add(new TracedOrder(TracingService, sl, OrderLinkedType.StopLoss));
            }
            // Reached with or without exit legs, so a chain holding only the main order is still
            // sent.
            SendChain(chain, false);
        }

        /// <summary>
        /// Acts only when trailing stops are on and the draft is a stop or stop-limit. The trailing
        /// type follows the STPLMT option rather than the draft's own type. Its data is seeded from
        /// the master series' last close and the configured delta.
        /// </summary>
        private void PopulateTrailingStop(OrderDraft draft)
        {
            if (DomOptions.TrailingStop)
            {
                if ((draft.Type == OrderType.STP) || (draft.Type == OrderType.STPLMT))
                {
                    draft.Type = DomOptions.STPLMT ? OrderType.TSTPLMT : OrderType.TSTP;
                    draft.SetTSData(Profile.MasterSeries.LastClose, DomOptions.TrailingStopDelta);
                }
            }
        }
        #endregion

        #region Position management
        /// <summary>
        /// Reports whether a traced, non-read-only order exists on a selected side. It uses the
        /// same filter as CancelAll, stops at the first match and asks for no confirmation.
        /// </summary>
        private bool needCancel(bool Buy, bool Sell)
        {
            foreach (TracedOrder order in TracingService.OrderList)
                if (order.Order != null)
                    if (!order.Order.ReadOnly)
                    {
                        if ((order.Order.Side == OrderSide.Buy && Buy)
                            || (order.Order.Side == OrderSide.Sell && Sell)
                            )
                            return true;
                    }
            return false;
        }

        private void CancelAll(bool Buy, bool Sell)
        {
            // Orders are collected first and cancelled afterwards, so the user confirms once for
            // the whole count.
            List<Order> orders = new List<Order>();
            foreach (TracedOrder order in TracingService.OrderList)
                if (order.Order != null)
                    if (!order.Order.ReadOnly)
                    {
                        if ((order.Order.Side == OrderSide.Buy && Buy)
                            || (order.Order.Side == OrderSide.Sell && Sell)
                            )
                            orders.Add(order.Order);
                    }

            // If the user declines, no order on either side is cancelled.
            if (!DOMPanel.Confirm(orders.Count)) return;
            orders.ForEach(Order => TORLAFENClient.Global.CancelOrder(Order));
        }

        /// <summary>
        /// Flattens the average position with one market order of its absolute size on the opposite
        /// side; for example, a long of 3 sends a sell of 3. A reverse then sends the same size
        /// again as an entry through the bracket path. A null or zero position does nothing.
        /// </summary>
        private void ChangePosition(bool reverse)
        {
            VolPrice vp = AvgPos;
            if (vp == null) return;
            if (vp.Volume == 0) return;

            // Working orders on both sides are cancelled first only when the option for this
            // operation is on. Declining that confirmation skips only the cancel; the market
            // orders still go out.
            if ((DomOptions.CancelWOonExitAll && !reverse)
                || (DomOptions.CancelWOonReverse && (reverse)))
                CancelAll(true, true);

            SendMarketOrder(vp.Volume < 0, Math.Abs(vp.Volume), true);
            if (reverse) SendMarketOrder(vp.Volume < 0, Math.Abs(vp.Volume), false);

        }
        #endregion

        #region toobar button's callbacks

        #region MKT Buy & Sell
        private void actBuyMKT_Click(object sender, EventArgs e)
        {
            SendMarketOrder(true, this.TradingChartConfig.DefaultQuantity, false);
        }

        private void actSellMKT_Click(object sender, EventArgs e)
        {
            SendMarketOrder(false, this.TradingChartConfig.DefaultQuantity, false);
        }
        #endregion

        #region Account Management
        private void actAccount_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            // A case that is not an AccountOrBlock sets the account to null, which resets the
            // button label to the placeholder.
            Account = Case as AccountOrBlock;
        }
                

        /// <summary>
        /// Reads the contract from TracingService. On a real change, the setter swaps the master
        /// series' contract info and reloads sources. It then stores the symbol as the startup
        /// contract, refreshes the position, reloads tracing and passes the contract to the
        /// strategy host.
        /// </summary>
        private Contract Contract
        {
            get { return TracingService.Contract; }
            set
            {
                // The tab header is cleared only when moving from one contract to another, not on
                // the first assignment.
                if ((Contract != null) && (Contract != value))
                    TabHeader = string.Empty;

                if (Contract != value)
                {
                    GeneralContractInfo info = DataHub.Instance[value];
                    Profile.MasterSeries.ContractInfo = info;
                    ReloadSources();
                    DomOptions.StartupContract = value.Symbol;
                    UpdatePosition();

                    TracingService.Reload();
                    StrategyHost.Contract = value;
                }
            }
        }

        public AccountOrBlock Account
        {
            get
            {
                // On first read, restores the saved startup account through the setter so the same
                // side effects run. If no account is found it stays null and is looked up again on
                // the next read.
                if (_Account == null) Account = Hub.Instance.FindAccount(DomOptions.StartupAccount) as AccountOrBlock;
                return _Account;
            }
            set
            {
                // Side effects run only when the value changes to a non-null account. The label is
                // reset to the placeholder whenever the result is null.
                if (_Account != value)
                {
                    _Account = value;
                    if (_Account != null)
                    {
                        DomOptions.StartupAccount = _Account.Spec;
                        chart_ProfileChanged(chart, EventArgs.Empty);
                        actAccount.Text = "Acc: " + _Account.Spec;
                        TracingService.Reload();
                        chart.Invalidate();
                        tsQtyEditor.Increment = _Account.MinQty;
                        // Integer division snaps the quantity down to a multiple of the account's
                        // minimum lot; for example, 7 with MinQty 5 becomes 5.
                        tsQtyEditor.Value = tsQtyEditor.Value / _Account.MinQty * _Account.MinQty;
                        UpdatePosition();
                    }
                }
                if (_Account == null) actAccount.Text = "<Account>";
            }
        }

        #endregion

        #region POS management

        private void actExitPos_Click(object sender, EventArgs e)
        {
            ChangePosition(false);
        }

        private void actReversePos_Click(object sender, EventArgs e)
        {
            ChangePosition(true);
        }
        #endregion

        #region NumPad
        /// <summary>
        /// Toggles the number pad: if checked it closes, otherwise it opens. It is placed on the
        /// side away from the toolbar's dock edge: a left dock puts it middle-right, a right dock
        /// middle-left, a bottom dock top-centre, and anything else bottom-centre.
        /// </summary>
        private void actShowNumpad_Click(object sender, EventArgs e)
        {
            if (actShowNumpad.Checked)
            {
                awcNumpad.Close();
                _NumberPad = null;
            }
            else
            {
                actShowNumpad.Checked = true;
                awcNumpad.Controlled = this;
                ContentAlignment alignment = ContentAlignment.BottomCenter;
                switch (HardCodedToolStrip.Dock)
                {
                    case DockStyle.Left:
                        alignment = ContentAlignment.MiddleRight;
                        break;
                    case DockStyle.Right:
                        alignment = ContentAlignment.MiddleLeft;
                        break;
                    case DockStyle.Bottom:
                        alignment = ContentAlignment.TopCenter;
                        break;
                }
                awcNumpad.Alignment = alignment;
                _NumberPad = awcNumpad.Initiate(tbNumPad) as NumberPad;
                _NumberPad.Options = DomOptions;
                if (_NumberPad != null) _NumberPad.OnNumberSelected += new NumberPad.NumberSelectedDelegate(numpad_OnNumberSelected);
            }
        }

        /// <summary>
        /// Applies the picked number as the quantity, then closes the pad and drops the reference
        /// to it.
        /// </summary>
        void numpad_OnNumberSelected(int number)
        {
            SetQty(number);
            awcNumpad.Close();
            _NumberPad = null;
        }
        #endregion

        #region Quantity management

        /// <summary>
        /// The increment is the account's minimum quantity, times the strategy quantity when
        /// strategy mode is checked, and never below 1. The maximum is that increment times the
        /// hub's max order quantity. Example: MinQty 2 and strategy quantity 3 give an increment of
        /// 6, and with a hub maximum of 10 a ceiling of 60. The current value is then re-snapped to
        /// fit.
        /// </summary>
        private void UpdateQty()
        {
            tsQtyEditor.Increment = Math.Max(1, _Account.MinQty * (actStrategy.Checked ? StrategyHost.StrategyQty : 1));
            tsQtyEditor.Maximum = tsQtyEditor.Increment * Hub.Instance.MaxOrderQty;
            SetQty(tsQtyEditor.Value);
        }

        /// <summary>
        /// A non-negative number is rounded to the nearest multiple of the increment. A negative
        /// number asks for DefaultQty instead, rounded the same way. Example: increment 5 and input
        /// 12 give Math.Round(2.4) = 2, so 10. Math.Round uses banker's rounding, so 2.5 also gives
        /// 2. The result is capped at Maximum, and any exception leaves the value unchanged.
        /// </summary>
        private void SetQty(int number)
        {
            try
            {
                int v;
                if (number >= 0) v = (int)Math.Round(1d * number / tsQtyEditor.Increment) * tsQtyEditor.Increment;
                else v = (int)Math.Round(1d * DefaultQty / tsQtyEditor.Increment) * tsQtyEditor.Increment;
                tsQtyEditor.Value = Math.Min(tsQtyEditor.Maximum, v);
            }
            catch { }
        }

        /// <summary>
        /// Uses the preferred-contract default quantity for the contract's base symbol when it is
        /// positive; otherwise returns 1.
        /// </summary>
        private int DefaultQty
        {
            get
            {
                if (Contract != null)
                {
                    PrefContract pc = TORLAFEN.API.UI.Global.GlobalConfig.PrefContracts[Contract.BaseSymbol];
                    if ((pc != null) && (pc.DefQuantity > 0)) return pc.DefQuantity;
                }
                return 1;
            }
        }

        /// <summary>
        /// The same toggle as the numpad button, but anchored to the quantity editor's strip and
        /// placed by the dock edge of that strip's parent.
        /// </summary>
        private void tsQtyEditor_Click(object sender, EventArgs e)
        {
            if (actShowNumpad.Checked)
            {
                awcNumpad.Close();
                _NumberPad = null;
            }
            else
            {
                actShowNumpad.Checked = true;
                awcNumpad.Controlled = tsQtyEditor.Owner;
                ContentAlignment alignment = ContentAlignment.BottomCenter;
                switch (tsQtyEditor.Owner.Parent.Dock)
                {
                    case DockStyle.Left:
                        alignment = ContentAlignment.MiddleRight;
                        break;
                    case DockStyle.Right:
                        alignment = ContentAlignment.MiddleLeft;
                        break;
                    case DockStyle.Bottom:
                        alignment = ContentAlignment.TopCenter;
                        break;
                }
                awcNumpad.Alignment = alignment;
                _NumberPad = awcNumpad.Initiate(tsQtyEditor) as NumberPad;
                _NumberPad.Options = DomOptions;
                if (_NumberPad != null) _NumberPad.OnNumberSelected += new NumberPad.NumberSelectedDelegate(numpad_OnNumberSelected);
            }
        }
        #endregion

        #region Cancelation
        private void actCancelAll_Click(object sender, EventArgs e)
        {
            CancelAll(true, true);
        }
        #endregion

        #endregion

        #region Chart Visual Management
        /// <summary>
        /// Widens the left Y axis of the first area, only when auto-zoom on orders is on. Priced
        /// traced orders, padded by one tick on each side, and trading-mode preview orders then
        /// stay in view. Orders with a zero price are skipped.
        /// </summary>
        private void chart_CustomMinMax(Area Area, AxisType AxisType, ref Double min, ref Double max)
        {
            if ((Area == chart.Areas[0]) && (AxisType ==AxisType.AxisYLeft) && TradingChartConfig.AutoZoomOrders)
            {
                if (ShowTracedOrders)
                {
                    foreach (TracedOrder Draft in TracingService.OrderList)
                        {
                            if (!Tools.EqualDouble(Draft.OrderDraft.Price, 0))
                            {
                                min = Math.Min(min, Draft.OrderDraft.Price - Draft.OrderDraft.Contract.TickSize);
                                max = Math.Max(max, Draft.OrderDraft.Price + Draft.OrderDraft.Contract.TickSize);
                            }
                        }
                }
                if (TradingMode)
                {
                    foreach (TracedOrder Draft in TradingPreviewOrders)
                        {
                            if (!Tools.EqualDouble(Draft.OrderDraft.Price, 0))
                            {
                                min = Math.Min(min, Draft.OrderDraft.Price);
                                max = Math.Max(max, Draft.OrderDraft.Price);
                            }
                        }
                }
            }

        }

        /// <summary>
        /// Clears the box on the previously highlighted order first, then switches to the new one;
        /// passing null just clears it. Qty and Price are exclusive, but Cancel and Edit are tested
        /// afterwards, so they override an earlier match where rectangles overlap.
        /// </summary>
        private void FindHighlightedBox(TracedOrder Order, int X, int Y)
        {
            Point P = new Point(X, Y);
            if (HighlightedOrder != null) HighlightedOrder.HighlightedBox = TracedOrderBox.None;
            HighlightedOrder = Order;
            if (HighlightedOrder != null)
            {
                if (HighlightedOrder.QtyRect.Contains(P))
                {
                    HighlightedOrder.HighlightedBox = TracedOrderBox.Qty;
                }
                else if (HighlightedOrder.ModifyRect.Contains(P))
                    HighlightedOrder.HighlightedBox = TracedOrderBox.Price;
                if (HighlightedOrder.CancelRect.Contains(P))
                    HighlightedOrder.HighlightedBox = TracedOrderBox.Cancel;
                if (HighlightedOrder.EditRect.Contains(P))
                    HighlightedOrder.HighlightedBox = TracedOrderBox.Edit;
            }
        }
        #endregion

        #region Help
        /// <summary>
        /// Each help action opens a fixed page, or the labeling's contact address, through
        /// Tools.OpenLink; About shows a modal dialog.
        /// </summary>
        private void actHelpTORLAFENChartVideo_Click(object sender, EventArgs e)
        {
            Tools.OpenLink("http://www.tradingvendor.example/traderstoolbox/videotutorials.cfm");
        }

        private void actHelpTORLAFENTraderUserGuide_Click(object sender, EventArgs e)
        {
            Tools.OpenLink("http://www.tradingvendor.example/traderstoolbox/userguide.cfm");
        }

        private void actHelpIndicatorDefinitions_Click(object sender, EventArgs e)
        {
            Tools.OpenLink("http://www.tradingvendor.example/software/softwarehighlights_chart.cfm");
        }

        private void actHelpContactUs_Click(object sender, EventArgs e)
        {
            Tools.OpenLink(Global.Labeling.ContactUsUrl);
        }

        private void actHelpAbout_Click(object sender, EventArgs e)
        {
            new AboutDialog().ShowDialog();
        }
        #endregion

        #region Options
        private void actExtOrderOptions_Click(object sender, EventArgs e)
        {
            // The form edits a clone, so cancelling leaves the live options untouched; the clone
            // replaces them only when the form returns true.
            DomOptions clone = DomOptions.Clone() as DomOptions;
            if (ExtOrderOptionsForm.Execute(clone, Contract)) SetOptions(clone);
        }

        private void actDisplaySettings_Click(object sender, EventArgs e)
        {
            // The dialog gets SetOptions as a callback, and a true result applies the current
            // options once more.
            if (TradeModeOptionsDialog.ShowOptions(DomOptions, new TradeModeOptionsDialog.SetOptionsMethod(SetOptions)))
                SetOptions(DomOptions);
        }

        /// <summary>
        /// Replaces the options, stores them through DomOptions.Set, redraws the position readout
        /// and syncs the P/L mode selector.
        /// </summary>
        private void SetOptions(DomOptions newoptions)
        {
            DomOptions = newoptions;
            API.UI.DomOptions.Set(DomOptions, true);
            UpdatePosition();
            actPnlMode.SelectedCase = DomOptions.PnLShowMode;
        }
        #endregion

        #region Position

        /// <summary>
        /// Refreshes the position and P/L boxes and needs both a contract and an account. Reading
        /// Account here may first restore the startup account.
        /// </summary>
        private void UpdatePosition()
        {
            if (Contract == null) return;
            if (Account == null) return;

            tslPLCap.Text = DomOptions.OpenPnL ? "Open P/L:" : "Total P/L:";

            double gain = 0;
            int net = 0;
            double net_price = 0;

            IPositionWrapper wrapper = Account.AvgPositions[Contract.PositionContract];
            if (wrapper != null)
            {
                // Currency values are used when currency P/L is on or the show mode is anything
                // but Currency. Only Currency mode with currency P/L off uses the plain OTE and
                // Gain values. OpenPnL picks open-trade equity over total gain.
                if (DomOptions.CurrencyPnL || DomOptions.PnLShowMode != PnLShowMode.Currency)
                {
                    gain = DomOptions.OpenPnL ? wrapper.CurrencyOTE : wrapper.CurrencyGain;
                }
                else
                {
                    gain = DomOptions.OpenPnL ? wrapper.OTE : wrapper.Gain;
                }
            }
            if ((wrapper != null) && (wrapper.Net != null))
            {
                net = wrapper.Net.Volume;
                net_price = wrapper.Net.Price;
            }

       
            // A flat position shows just 0. Otherwise it shows the net volume at the
            // contract-formatted average price, drawn in red when short.
            tstbPos.Text = net != 0 ?
                string.Format("{0} @ {1}", net, TORLAFEN.API.UI.Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(Contract, net_price)) : "0";
            tstbPos.ForeColor = net >= 0 ? Color.Black : Color.Red;
            UpdateTTTextBox(tstbPos);

            // With currency P/L the contract's currency name follows the amount; otherwise a
            // dollar prefix is used.
            tstbPnL.Text = DomOptions.CurrencyPnL
                    ? gain.ToString("#,0.00") + " " + Contract.Currency.Name
                    : gain.ToString("$ #,0.00");

            tstbPnL.ForeColor = (gain >= 0) ? Color.Black : Color.Red;

            UpdateTTTextBox(tstbPnL);

            // Points and Ticks modes overwrite the text set above, dividing gain by the contract
            // size, and then by the tick size for ticks. A zero divisor blanks the box instead.
            // Example: gain 250, contract size 50 and tick size 0.25 give 5 pts or 20 ticks.
            switch (DomOptions.PnLShowMode)
            {
                case  PnLShowMode.Points:
                    if (Contract.ContractSize == 0) tstbPnL.Text = string.Empty;
                    else
                    {
                        double pts = (double)gain / Contract.ContractSize;
                        tstbPnL.Text = string.Format("{0} pts", Contract.PriceToString(pts));
                    }
                    break;
                case PnLShowMode.Ticks:
                    if ((Contract.ContractSize == 0) || (Contract.TickSize == 0)) tstbPnL.Text = String.Empty;
                    else
                    {
                        int ticks = (int)Math.Round(gain / Contract.ContractSize / Contract.TickSize);
                        tstbPnL.Text = string.Format("{0} ticks", ticks);
                    }
                    break;
                default:
                    break;
            }

            if (TradingChartConfig.AvgPriceVisible)
            {
                // Repaints the chart only when the average price or net changed since the last
                // call. Even then it repaints only if the new price lies within the main Y axis
                // range or the position went flat.
                if ((!TORLAFEN.UI.Tools.EqualDouble(lastAvgPrice, net_price)) || (lastNet != net))
                {
                    lastAvgPrice = net_price;
                    lastNet = net;
                    AxisY ay = Profile.MasterSeries.MainSeries.AxisY;
                    if (((ay.Minimum <= net_price) &&(net_price <= ay.Maximum)) || (net == 0))
                        chart.InvalidateAll(true);
                }
            }
        }

        /// <summary>
        /// Rounds the text width up to the next 10 pixels; for example, 73 becomes 80. In a
        /// vertical strip the box is at least 80 wide and the strip is not invalidated. In a
        /// horizontal strip the exact rounded width is used and the strip repaints.
        /// </summary>
        private void UpdateTTTextBox(ToolStripTextBox ttb)
        {
            int w = (int)(Math.Ceiling(TextRenderer.MeasureText(ttb.Text, ttb.Font).Width / 10.0) * 10);

            if (toolStripTrading.Orientation == Orientation.Vertical)
            {
                if (ttb.Width != w)
                {
                    ttb.Width = Math.Max(80, w);
                }
            }
            else if (ttb.Width != w)
            {
                ttb.Width = w;
                toolStripTrading.Invalidate(true);
            }
        }
        #endregion

        #region OrderSummary

        /// <summary>
        /// Offers are sell orders and bids are buy orders, so each of these buttons cancels one
        /// side after confirmation.
        /// </summary>
        private void actCancelOffers_Click(object sender, EventArgs e)
        {
            CancelAll(false, true);
        }

        private void actCancelBids_Click(object sender, EventArgs e)
        {
            CancelAll(true, false);
        }
        #endregion

        #region menu mode settings

        /// <summary>
        /// Shows the tool pane and selects the first OrderAnnotations provider. If there is none,
        /// only the pane is shown.
        /// </summary>
        private void actOrderDisplaySettings_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            foreach (IAutoAnnotationProvider provider in chart.AutoAnnotationProviders)
                if (provider is OrderAnnotations)
                {
                    SelectedObject = provider;
                    break;
                }
        }

        private void actTradeModeSettings_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            SelectedObject = TradingChartConfig;
        }

        private void actChartProfileSettings_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            SelectedObject = Profile;
        }
        #endregion
        #region menu charts

        private void actNewChart_Click(object sender, EventArgs e)
        {
            BasePanel panel = CreateNewView(this);
            if (panel != null)
            {
                ViewManager.Manager.Activate(panel, true);
            }
        }

        /// <summary>
        /// Closes this panel's container, then closes the hosting dock form only if no chart panel
        /// listed by the view manager still belongs to it.
        /// </summary>
        private void actClose_Click(object sender, EventArgs e)
        {
            DockForm fm = FindForm() as DockForm;
            this.DockContainer.Close();
            if (fm != null)
            {
                foreach (ChartPanel panel in ViewManager.Manager.GetPanels<ChartPanel>())
                    if (panel.FindForm() == fm) return;
                fm.Close();
            }
        }

        /// <summary>
        /// A chart closed by its menu or its container's close box offers to save its profile as a
        /// template while Close Chart Confirmation (Charts &amp; Quotes menu) is on.
        /// </summary>
        protected internal override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Runs the base handling before asking. A yes saves the profile through
            // actSaveProfile; a no only skips saving.
            base.OnClosing(e);
            if (Global.GlobalConfig.Alerts.ConfirmationSaveChartTemplate && TORLAFEN.UI.MessageDialog.Confirm("Do you want to save the current profile as a template?", "Save As Template", true))
                actSaveProfile.Execute();
        }

        private void actCloseAll_Click(object sender, EventArgs e)
        {
            // Closes the form hosting this panel rather than only this panel's container.
            FindForm().Close();
        }

        private void actNewTab_Click(object sender, EventArgs e)
        {
            // Gives the new view its own container with a copy of this container's configuration,
            // then adds it through the view manager relative to this container.
            BasePanel panel = CreateNewView(this);
            if (panel != null)
            {
                ViewManager.Manager.CreateContainer(panel);
                panel.DockContainer.CopyConfiguration(DockContainer);
                ViewManager.Manager.AddNewView(panel.DockContainer, this.DockContainer);
            }
        }

        private void actNewQuotes_Click(object sender, EventArgs e)
        {
            // A cancelled symbol lookup returns null and adds nothing.
            DockForm df = FindForm() as DockForm;
            Contract contract = SymbolLookupForm.LookupSymbol();
            if (contract != null) AddQuote(df, contract);
        }


        private void actRecentCharts_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            // Activates another chart, then sets the selection back to this panel so this panel's
            // menu keeps itself marked.
            ChartPanel p = Case as ChartPanel;
            if ((p != null) && (p != this))
            {
                ViewManager.Manager.Activate(p, false);
                actRecentCharts.SelectedCase = this;
            }
        }
        #endregion

        #region menu View

        private void actToolbars_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            // Toggles the chosen toolbar and clears the selection, so each pick acts as a command
            // rather than a kept choice.
            TORLAFEN.UI.Layout.ToolStrip toolStrip = Case as TORLAFEN.UI.Layout.ToolStrip;
            if (toolStrip != null) toolStrip.Visible = !toolStrip.Visible;
            actToolbars.SelectedCase = null;
        }

        private void actToolbars_CaseDetails(TORLAFEN.UI.Actions.Action sender, ActionCaseDetails Details)
        {
            // Cases are enabled only when the container shows toolbars, and each is checked when
            // it is a visible tool strip.
            Details.Enabled = DockContainer != null && DockContainer.ShowToolBars;
            // The leading empty case (null) is never checked.
            var toolStrip = Details.Case as System.Windows.Forms.ToolStrip;
            Details.Checked = toolStrip != null && toolStrip.Visible;

        }

        private void tradeModeToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            actTradeModeSettings.Execute();
        }
        #endregion
        #region Contracts
        private void actAddContract_Click(object sender, EventArgs e)
        {
            new AddContractToChartForm(this).ShowDialog();
        }
        #endregion


        #region Actions
        private void chart_CustomPaint(object sender, CustomPaintArgs e)
        {
            OnCustomPaint(sender, e);
        }

        #endregion

        #region Histogram
        /// <summary>
        /// A series whose histogram axis is AxisYRight sets leftPanel, which fills
        /// splitHistogramLeft.Panel1 with a control bound to AxisYRight. Any other axis sets
        /// rightPanel, which fills splitHistogram.Panel2 with a control bound to AxisYLeft. A pane
        /// with no matching series is collapsed and emptied, and with no sources both are.
        /// </summary>
        private void ShowHistogram()
        {
            bool rightPanel = false;
            bool leftPanel = false;
            foreach (HistoryTimeSeries series in Profile.Sources)
            {
                if (series.HistogramAxis == AxisType.AxisYRight) leftPanel = true;
                else rightPanel = true;
            }
            if (rightPanel)
            {
                HistogramChartControl hc = new HistogramChartControl();
                hc.Initialize(chart, AxisType.AxisYLeft);
                hc.Dock = DockStyle.Fill;
                hc.ContextMenuStrip = menuHistogram;
                splitHistogram.Panel2.Controls.Clear();
                splitHistogram.Panel2.Controls.Add(hc);
                splitHistogram.Panel2Collapsed = false;
            }
            else
            {
                splitHistogram.Panel2Collapsed = true;
                splitHistogram.Panel2.Controls.Clear();
            }
            if (leftPanel)
            {
                HistogramChartControl hc = new HistogramChartControl();
                hc.Initialize(chart, AxisType.AxisYRight);
                hc.Dock = DockStyle.Fill;
                hc.ContextMenuStrip = menuHistogram;
                splitHistogramLeft.Panel1.Controls.Clear();
                splitHistogramLeft.Panel1.Controls.Add(hc);
                splitHistogramLeft.Panel1Collapsed = false;
            }
            else
            {
                splitHistogramLeft.Panel1Collapsed = true;
                splitHistogramLeft.Panel1.Controls.Clear();
            }
        }

        private void HideHistogram()
        {
            splitHistogram.Panel2Collapsed = true;
            splitHistogram.Panel2.Controls.Clear();
            splitHistogramLeft.Panel1Collapsed = true;
            splitHistogramLeft.Panel1.Controls.Clear();
        }

        [XmlSerializable]
        public Boolean HistogramVisible
        {
            // Visible while either pane is expanded. Setting true rebuilds the panes from the
            // current sources, which can still leave both collapsed. Setting false collapses and
            // empties both.
            get { return !(splitHistogram.Panel2Collapsed && splitHistogramLeft.Panel1Collapsed); }
            set
            {
                if (HistogramVisible != value)
                {
                    if (value)
                        ShowHistogram();
                    else HideHistogram();
                }
            }
        }
        [XmlSerializable]
        public double HistogramSplitterRatio
        {
            get
            {
                // Expressed as a fraction of the split container's width; for example, a distance
                // of 300 on a width of 1200 is 0.25. The setter converts back to pixels and
                // swallows any exception from an out-of-range distance.
                return  (1.0 * splitHistogram.SplitterDistance / splitHistogram.Width);
            }
            set
            {
                try
                {
                    splitHistogram.SplitterDistance = (int)(value * splitHistogram.Width); 
                }
                catch { }
            }
        }

        [XmlSerializable]
        public double HistogramSplitterRatioLeft
        {
            get
            {
                // The same fraction-of-width scheme as HistogramSplitterRatio, applied to the left
                // split container.
                return (1.0 * splitHistogramLeft.SplitterDistance / splitHistogramLeft.Width);
            }
            set
            {
                try
                {
                    splitHistogramLeft.SplitterDistance = (int)(value * splitHistogramLeft.Width);
                }
                catch { }
            }
        }


        private void actHistogram_Click(object sender, EventArgs e)
        {
            HistogramVisible = !HistogramVisible;
        }

        /// <summary>
        /// Rebuilds both panes when an expanded pane's first control reports Empty. One
        /// ShowHistogram call covers both panes, so the first hit returns.
        /// </summary>
        private void CheckHistogramVisibility()
        {
            if (HistogramVisible)
            {
                if (!splitHistogramLeft.Panel1Collapsed && (splitHistogramLeft.Panel1.Controls.Count > 0))
                {
                    HistogramChartControl hc = splitHistogramLeft.Panel1.Controls[0] as HistogramChartControl;
                    if (hc.Empty)
                    {
                        ShowHistogram();
                        return;
                    }
                }
                if (!splitHistogram.Panel2Collapsed && (splitHistogram.Panel2.Controls.Count > 0))
                {
                    HistogramChartControl hc = splitHistogram.Panel2.Controls[0] as HistogramChartControl;
                    if (hc.Empty)
                    {
                        ShowHistogram();
                        return;
                    }
                }
            }
        }

        private void actGeneralProperties_Click(object sender, EventArgs e)
        {
            SelectedObject = Profile;
            try
            {
                // Tries to focus the profile's HistogramBackColor property. Any failure is
                // ignored, and the tool pane is shown either way.
                propertyGrid.SelectProperty(Profile, Profile.GetType().GetProperty("HistogramBackColor"));
            }
            catch { }
            ToolsVisible = true;
        }
        #endregion
        #region Series

        private void actionListHistogram_Update(object sender, EventArgs e)
        {
            // Refreshes the series menu's cases from the profile's current sources on each
            // action-list update.
            actSeriesProperties.Cases = Profile.Sources;
        }

        private void actSeriesProperties_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            HistoryTimeSeries series = Case as HistoryTimeSeries;
            if (series != null)
            {
                bool Allow = false;
                // The Allow flag returned by the dialog is not used; the selection is cleared
                // afterwards so the menu holds no choice.
                TORLAFEN.Chart.Dialogs.PropertyDialog.EditChartObject(series, series.Title, ref Allow);
                actSeriesProperties.SelectedCase = null;
            }
        }


        #endregion

        #region Orders
        private void actAttachOrders_Click(object sender, EventArgs e)
        {
            TracedMode = !TracedMode;
        }
        #endregion

        #region PNL Mode
        private void actPnlMode_CaseClick(TORLAFEN.UI.Actions.Action sender, object Case)
        {
            // Case is cast directly, so it must be a PnLShowMode value; the readout is redrawn at
            // once.
            DomOptions.PnLShowMode = (PnLShowMode)Case;
            UpdatePosition();
        }
        #endregion
        #region LinkingToQuotes

        private void actLinkToQuotes_Click(object sender, EventArgs e)
        {
            LinkToQuotes = !LinkToQuotes;
            actLinkToQuotes.Checked = LinkToQuotes;
        }

        /// <summary>
        /// Plugin context bound to one chart control. Contract follows the current profile's master
        /// series and ignores assignments.
        /// </summary>
        public class ChartPluginContext : PluginContext
        {
            public readonly TORLAFEN.Chart.ChartControl ChartControl;
            public TORLAFEN.UI.Actions.Action NewCustomIndicatorAction;

            internal ChartPluginContext(TORLAFEN.Chart.ChartControl ChartControl)
            {
                this.ChartControl = ChartControl;
            }

            public override Contract Contract
            {
                get
                {
                    // Null when there is no master series or no contract info.
                    if ((ChartControl.CurrentProfile.MasterSeries == null) || (ChartControl.CurrentProfile.MasterSeries.ContractInfo == null)) return null;
                    return (ChartControl.CurrentProfile.MasterSeries.ContractInfo as ContractInfo).Contract;
                }
                set { }
            }
        }

        private void actNewCustomIndicator_Click(object sender, EventArgs e)
        {
            // Forwards to the action stored on the plugin context, which must be set before this
            // click runs.
            this._ChartPluginContext.NewCustomIndicatorAction.Execute();
        }


        #endregion

    }
}

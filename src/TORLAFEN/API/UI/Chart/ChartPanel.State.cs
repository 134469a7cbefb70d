using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using Contract = TORLAFEN.API.Contract;

namespace TORLAFEN.API.UI.Chart
{
    /// <summary>
    /// The trading state of the chart panel: the account, the trade mode, the traced orders and
    /// the order being pressed or dragged, and how they are drawn on the chart.
    /// </summary>
    public partial class ChartPanel
    {
        /// <summary>
        /// Trading from charts (the trade toolbar, orders placed by clicking the chart). A program
        /// that only shows charts turns it off before charts open.
        /// </summary>
        public static bool TradingEnabled = true;

        /// <summary>
        /// Orders that follow an expression of the chart (traced orders) can be placed.
        /// </summary>
        public static bool TracedOrdersEnabled = true;

        AccountOrBlock _Account;
        NumberPad _NumberPad;
        ChartPluginContext _ChartPluginContext;
        PriceLine _PositionLine;
        TracingService _TracingService;

        // The order under the mouse press, the order whose part is highlighted, the part pressed,
        // and where a price drag started (empty when none).
        TracedOrder SelectedOrder;
        TracedOrder HighlightedOrder;
        TracedOrderBox LastPressBox;
        Point StartDragingOrder;

        // Shift (OCO) and Alt (OSO) held at the click that placed the order.
        bool OcoMode;
        bool OsoMode;

        // The expression the next placed order follows; null places plain orders.
        string _AttachExpression;

        // The position last shown, so the chart is redrawn only when it changes.
        double lastAvgPrice = double.NaN;
        int lastNet;

        bool _TradingMode;

        public TracingService TracingService
        {
            get
            {
                if (_TracingService == null)
                {
                    _TracingService = new TracingService(this);
                    _TracingService.Changed += TracingService_Changed;
                }
                return _TracingService;
            }
        }

        public DomOptions DomOptions
        {
            get { return _DomOptions; }
            set { _DomOptions = value ?? new DomOptions(); }
        }

        /// <summary>
        /// The trade mode settings, kept with the chart profile.
        /// </summary>
        public TradingChartConfig TradingChartConfig
        {
            get { return Profile.Extension.Get<TradingChartConfig>(); }
        }

        /// <summary>
        /// In trade mode clicks on the chart place orders and the traced orders can be dragged.
        /// The crosshair is hidden meanwhile when the settings ask for it.
        /// </summary>
        public bool TradingMode
        {
            get { return _TradingMode; }
            set
            {
                if (_TradingMode == value)
                    return;
                _TradingMode = value;
                actSwitchMode.Checked = value;
                // A panel whose chart has no profile (being torn down) has no crosshair to hide.
                if (Profile != null && TradingChartConfig.HideCrosshair)
                {
                    if (value)
                    {
                        _ReservedCrosshair = Profile.CrosshairOnMouse;
                        Profile.CrosshairOnMouse = CrosshairOnMouse.Hidden;
                    }
                    else
                        Profile.CrosshairOnMouse = _ReservedCrosshair;
                }
                if (!value)
                {
                    SelectedOrder = null;
                    StartDragingOrder = new Point();
                    TradingPreviewOrders.Clear();
                }
                chart.InvalidateAll();
            }
        }

        /// <summary>
        /// Orders can be sent: connected, with an account and a contract.
        /// </summary>
        bool IsTradingReady
        {
            get { return TradingEnabled && TORLAFENClient.Global.CompleteConnected && Account != null && Contract != null; }
        }

        /// <summary>
        /// The chart follows the contract selected in the quote lists.
        /// </summary>
        [XmlSerializable]
        public bool LinkToQuotes { get; set; }

        bool ShowTracedOrders
        {
            get
            {
                switch (TradingChartConfig.ShowOrders)
                {
                    case ShowTracedOrdersMode.Always:
                        return true;
                    case ShowTracedOrdersMode.TradingMode:
                        return TradingMode;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The area of the prices, where orders are placed and drawn.
        /// </summary>
        Area StockArea
        {
            get { return chart.Areas[0]; }
        }

        /// <summary>
        /// The net position of the account in the chart's contract, or null.
        /// </summary>
        VolPrice AvgPos
        {
            get
            {
                if (Contract == null || Account == null)
                    return null;
                IPositionWrapper wrapper = Account.AvgPositions[Contract.PositionContract];
                return wrapper != null ? wrapper.Net : null;
            }
        }

        /// <summary>
        /// The type of an order placed at a price by a click: a buy below the market (a sell above
        /// it) rests as a limit order, a buy above (a sell below) as a stop, or stop-limit when
        /// the options ask for it. Without a market price the order is a limit order.
        /// </summary>
        OrderType GetOrderTypeBySimplePrice(double price, OrderSide side, bool traced)
        {
            GeneralContractInfo info = Profile.MasterSeries != null ? Profile.MasterSeries.ContractInfo : null;
            if (info == null)
                return OrderType.Limit;
            double market = side == OrderSide.Buy ? info.AskPrice : info.BidPrice;
            if (double.IsNaN(market) || market <= 0)
                market = Profile.MasterSeries.LastClose;
            if (double.IsNaN(market) || market <= 0)
                return OrderType.Limit;
            bool beyond = side == OrderSide.Buy ? price > market : price < market;
            if (!beyond)
                return OrderType.Limit;
            // A traced order moves with its expression, so it stays a plain stop.
            return DomOptions.STPLMT && !traced ? OrderType.StopLimit : OrderType.StopMarket;
        }

        /// <summary>
        /// Whether an order of this side and type can join the order previewed by a first
        /// Shift-click: the two orders of a one-cancels-other pair are on one side, one a limit
        /// and the other a stop. Without a preview any order can go.
        /// </summary>
        bool IsOcoAvailable(OrderSide side, OrderType type)
        {
            if (TradingPreviewOrders.Count == 0)
                return true;
            OrderDraft first = TradingPreviewOrders[0].OrderDraft;
            return first.Side == side && IsLimit(first.Type) != IsLimit(type);
        }

        static bool IsLimit(OrderType type)
        {
            return type == OrderType.Limit || type == OrderType.MarketIfTouched;
        }

        /// <summary>
        /// The user picks a contract for a chart; only contracts with chart data qualify.
        /// </summary>
        static Contract SelectChartContract()
        {
            Contract contract = SymbolLookupForm.LookupSymbol();
            if (contract != null && !Singleton<ContractUpdatableFilter>.Instance.Test(contract))
            {
                MessageDialog.AlertLocalized(OwnerStyle.Default, "No chart data for {0}", contract.Symbol);
                return null;
            }
            return contract;
        }

        /// <summary>
        /// A new quote list with the contract, beside the chart in its window, or in a window of
        /// its own.
        /// </summary>
        void AddQuote(DockForm form, Contract contract)
        {
            QuoteListPanel quotes = QuoteListPanel.CreatePanel(Resources.Localize("Quotes"), WatchListCopyMode.None, null);
            quotes.UpdateContract(contract, 0);
            ViewManager.Manager.CreateContainer(quotes);
            if (form != null && DockContainer != null)
                ViewManager.Manager.AddNewView(quotes.DockContainer, DockContainer);
            else
                quotes.DockContainer.Popup();
        }

        void TradingChartConfig_Changed(object sender, EventArgs e)
        {
            if (tsQtyEditor.Value != TradingChartConfig.DefaultQuantity)
                SetQty(TradingChartConfig.DefaultQuantity);
            chart.InvalidateAll(true);
        }

        void TracingService_Changed(object sender, EventArgs e)
        {
            chart.InvalidateAll();
        }

        /// <summary>
        /// A new last bar moves the traced orders after their expressions.
        /// </summary>
        private void chart_UpdateLastBar(object sender, EventArgs e)
        {
            if (TracedMode && TracedOrdersEnabled)
                TracingService.TracePrices();
        }

        /// <summary>
        /// Escape drops the order previewed for a chain and any drag in progress.
        /// </summary>
        private void chart_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape)
                return;
            if (SelectedOrder != null && !StartDragingOrder.IsEmpty)
                SelectedOrder.RollbackModify();
            SelectedOrder = null;
            StartDragingOrder = new Point();
            ClearPreviewOrders();
        }

        /// <summary>
        /// Draws into the price area, over the series: the average position line, the traced
        /// orders and the orders previewed in trade mode.
        /// </summary>
        void OnCustomPaint(object sender, CustomPaintArgs e)
        {
            if (e.Area != StockArea || e.Stage != PaintStage.PostQuick)
                return;
            Graphics g = e.Graphics;
            TradingChartConfig config = TradingChartConfig;

            VolPrice position = AvgPos;
            if (config.AvgPriceVisible && position != null && position.Volume != 0)
            {
                Color color = config.TradeLineColor;
                StockArea.DrawRunner(g, position.Price, color, config.AvgPriceStyle,
                    ColoredText.SimpleText(string.Format("{0} @ {1}", position.Volume, Contract.PriceToString(position.Price)), color),
                    config.OrderHintFont);
            }

            if (ShowTracedOrders)
            {
                float right = chart.WorkingArea.Width;
                using (Region filled = new Region(RectangleF.Empty))
                    foreach (TracedOrder order in TracingService.OrderList)
                    {
                        Color color = order.GetForeColor(config);
                        using (Pen pen = new Pen(color))
                        {
                            float y = StockArea.AxisY.ValueToPixels(order.OrderDraft.Price);
                            if (StockArea.AxisY.Inside(order.OrderDraft.Price))
                                g.DrawLine(pen, 0, y, right, y);
                        }
                        order.Draw(g, 0, right, StockArea.AxisY, filled, chart.BackColor, config, false);
                        if (!order.Bounds.IsEmpty)
                            filled.Union(order.Bounds);
                    }
            }

            if (TradingMode)
                DrawHighlightOrders(g);
        }
    }
}

/*
 * Trading control for one contract: sell and buy price buttons, a quantity box, position and P&L,
 * the day's low and high, optional buy and sell bracket panels and, for Forex and Metal contracts,
 * a depth-of-market list that can be opened. Setting Contract moves the market-data subscription
 * to the new contract, shares it with both brackets and refreshes the display through
 * UpdateWidget. Orders from the price buttons, brackets, DOM rows and context menu are built by
 * GetDraft or CreateEmpty and all leave through SendOrder. Layout is worked out by
 * UpdateBracketWidths, which reports a wanted and a minimum size through RequireNewSize, while
 * OnResize scales the panels in proportion to the width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using FontStyle = System.Drawing.FontStyle;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
    public class DealWidget : UserControl
    {
        /// <summary>
        /// Base layout sizes at scale 1. OnResize multiplies the bracket and center widths by Width
        /// / _minWidth, and GetMinHeight adds MinDomHeight while the DOM is shown.
        /// </summary>
        private const int MinBracketWidth = 70;
        private const int MinCenterWidth = 200;
        private const int MinHeight = 130;
        private const int MinDomHeight = 65;

        /// <summary>
        /// Returned by GetPreferredSize whatever size is proposed, so auto-sizing parents always
        /// see this size and not the expanded one.
        /// </summary>
        private readonly Size PreferredCollapsedSize = new Size(200, 130);
        private readonly Font ArrowsFont = new Font("Webdings", 8f, FontStyle.Regular, GraphicsUnit.Point, 204);

        private bool _isHightlighted;
        private bool _showBuyBracket;
        private bool _showSellBracket;
        /// <summary>
        /// Smallest width for the parts now shown. It stays 0 until UpdateBracketWidths first runs,
        /// and OnResize does nothing while it is 0.
        /// </summary>
        private int _minWidth;
        private string _symbol = string.Empty;
        private bool _fixedWings;
        private bool _showRightHand;
        private bool _showDOM;
        private bool _showVWAP;
        private DealWidgetOptions _options = new DealWidgetOptions();

        private IContainer components;
        private ContextMenuStrip widgetContext;
        private ToolStripMenuItem miBuyMKT;
        private ToolStripMenuItem miSellMKT;
        private ToolStripMenuItem miExitAtMKT;
        private ToolStripMenuItem miReverse;
        private ToolStripMenuItem miCancelOffers;
        private ToolStripMenuItem miCancelBids;
        private ToolStripMenuItem miCancelAll;
        private ToolStripMenuItem miOptions;
        private FxDomExtListView lvDOM;
        private ExtPanel pnDomOpener;
        private HoverPanel pnDomOpenerInner;
        private Panel oldPanel;
        private ExtPanel pnBuyBracketOpener;
        private HoverPanel pnBuyBracketOpenerInner;
        private ExtPanel pnBuyBracket;
        private DealBracket buyBracket;
        private ExtPanel pnSellBracketOpener;
        private HoverPanel pnSellBracketOpenerInner;
        private ExtPanel pnSellBracket;
        private DealBracket sellBracket;
        private ExtPanel pnCenter;
        private ExtPanel pnButtons;
        private ExtPanel pnLotSize;
        private QuantityEditor cbQty;
        private BufferedTable tblButtons;
        private PriceButton btSell;
        private PriceButton btBuy;
        private BufferedTable tblPosPL;
        private ExtPanel pnPosContainer;
        private Label lbPos;
        private Label lbPosTitle;
        private ExtPanel pnPnLContainer;
        private Label lbPnL;
        private Label lbPLTitle;
        private ExtPanel pnBottomPrices;
        private Label lbHighPrice;
        private Label lbLowPrice;
        private ExtPanel pnHeader;
        private PictureBox pictureBoxRight;
        private PictureBox pictureBoxLeft;
        private Label lbHeader;
        private Button btnRightHand;
        private ToolStripMenuItem miVWAPDOM;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miLinkToQuotes;
        private ToolStripMenuItem miChangeContract;

        /// <summary>
        /// Raised by UpdateBracketWidths with the wanted size first and the minimum size second,
        /// before the control resizes itself.
        /// </summary>
        public event RequireNewSizeHandler RequireNewSize;

        public DealWidget()
        {
            // Set before InitializeComponent so the widget starts unlinked from the selected
            // contract.
            LinkToQuotes = false;
            InitializeComponent();
            cbQty.CreateControl();
            SetBackGround();
            // Bracket drafts are made by CreateEmpty, so they get the GTX template just as drafts
            // from GetDraft do.
            buyBracket.OrderCreate += CreateEmpty;
            sellBracket.OrderCreate += CreateEmpty;
            buyBracket.OrderSend += bracket_OrderSend;
            sellBracket.OrderSend += bracket_OrderSend;
            // Subscribes to a Hub singleton event; Dispose removes the handler so the singleton
            // does not keep calling a disposed widget.
            Hub.Instance.SelectedContract.OnPropertyChanged += SelectedContract_Changed;
            lvDOM.SendOrder += lvDOM_SendOrder;
            btnRightHand.Font = lvDOM.Font;
            // Stays hidden until ShowDOM turns the DOM on, because the VWAP item only matters for
            // the DOM list.
            miVWAPDOM.Visible = false;
            // Sets the first _minWidth, Size and MinimumSize; until this runs OnResize skips
            // scaling.
            UpdateBracketWidths();
        }

        [XmlSerializable]
        [DefaultValue(false)]
        public bool LinkToQuotes { get; set; }

        [XmlSerializable]
        public string Symbol
        {
            get { return _symbol; }
            set
            {
                // The header label shows the raw symbol, and the flag pictures are worked out
                // again from it.
                _symbol = lbHeader.Text = value;
                UpdateMarketPicture();
            }
        }

        [XmlSerializable]
        public bool ShowBuyBracket
        {
            get { return _showBuyBracket; }
            set
            {
                _showBuyBracket = value;
                UpdateBracketWidths();
            }
        }

        [XmlSerializable]
        public bool ShowRightHand
        {
            get { return _showRightHand; }
            set
            {
                _showRightHand = value;
                UpdateHand();
            }
        }

        [XmlSerializable]
        public bool ShowSellBracket
        {
            get { return _showSellBracket; }
            set
            {
                _showSellBracket = value;
                UpdateBracketWidths();
            }
        }

        [XmlSerializable]
        public BracketOption SellBracketOptions
        {
            get { return sellBracket.Options; }
            set { sellBracket.Options = value; }
        }

        [XmlSerializable]
        public BracketOption BuyBracketOptions
        {
            get { return buyBracket.Options; }
            set { buyBracket.Options = value; }
        }

        public bool ShowHeader
        {
            get { return pnHeader.Visible; }
            set { pnHeader.Visible = value; }
        }

        /// <summary>
        /// Fixed wings hide all three openers and shrink the side openers from 6 to 3 pixels.
        /// ShowDOM is cleared before _fixedWings is set, because the ShowDOM setter ignores changes
        /// once FixedWings is true; the later ShowDOM = false is then a no-op.
        /// </summary>
        public bool FixedWings
        {
            get { return _fixedWings; }
            set
            {
                if (value)
                {
                    ShowDOM = false;
                }
                _fixedWings = value;
                pnBuyBracketOpenerInner.Visible = 
                    pnSellBracketOpenerInner.Visible = 
                    pnDomOpenerInner.Visible = !_fixedWings;
                pnBuyBracketOpener.Width = pnSellBracketOpener.Width = (_fixedWings ? 3 : 6);
                UpdateDomOpener();
                if (_fixedWings)
                {
                    ShowBuyBracket = ShowSellBracket = ShowDOM = false;
                }
            }
        }

        [XmlSerializable]
        public bool GTX
        {
            // True only for Metal and Forex contracts. It gates the DOM, the hand button and the
            // GTX order data.
            get { return Contract != null && (Contract.BaseContract.ContractKind == ContractKind.Metal || Contract.BaseContract.ContractKind == ContractKind.Forex); }
        }

        [XmlSerializable]
        public bool ShowDOM
        {
            get { return _showDOM; }
            set
            {
                // Only stocks and other non-GTX kinds are refused; with no contract the flag can
                // still change.
                if (value != _showDOM && !FixedWings)
                {
                    if (Contract == null || GTX)
                    {
                        // Unsubscribe runs with the old flag and Subscribe with the new one,
                        // because both check ShowDOM to decide on the DOM feed; this keeps DOM
                        // subscribe and unsubscribe calls in pairs.
                        Unsubscribe();
                        _showDOM = value;
                        miVWAPDOM.Visible = lvDOM.Visible = _showDOM;
                        Subscribe();
                        if (_showDOM && Contract != null && Contract.DOM != null)
                        {
                            UpdateDOMs();
                        }
                        // Opening or closing the DOM changes both width and height, so the wanted
                        // size is recomputed.
                        UpdateBracketWidths();
                    }
                }
            }
        }

        [XmlSerializable]
        public bool ShowVWAP
        {
            get { return _showVWAP; }
            set
            {
                if (value != _showVWAP)
                {
                    _showVWAP = value;
                    // Reloads the visible DOM in the other mode (VWAP or Basic), so the list
                    // changes without waiting for the next update.
                    if (ShowDOM && Contract != null && Contract.DOM != null)
                    {
                        UpdateDOMs();
                    }
                    miVWAPDOM.Checked = value;
                }
            }
        }

        public Contract Contract
        {
            // Both brackets hold the same contract; sellBracket is the one read back.
            get { return sellBracket.Contract; }
            set 
            {
                if (Contract != value)
                {
                    // Unsubscribe reads Contract, so it has to run while the old contract is still
                    // set.
                    if (Contract != null)
                    {
                        Unsubscribe();
                    }
                    sellBracket.Contract = buyBracket.Contract = value;
                    if (Contract != null)
                    {
                        Symbol = Contract.Symbol;
                        // Starts from the favorite quantity for this contract, or
                        // Global.DefaultQuantity if there is none.
                        cbQty.Value = Global.GlobalConfig.Favorites.GetDefaultQty(Contract, Global.DefaultQuantity);
                        Subscribe();
                    }
                    UpdateQtyEditor();
                    UpdateWidget();
                    
                    // Raised after the display is refreshed, so ContractChanged handlers see the
                    // new symbol, quantities and prices.
                    RaiseContractChanged();
                }
            }
        }

        private static string[] BigQties = new[] { "100k", "200k", "300k", "400k", "500k", "1m", "2m", "3m", "4m", "5m", "10m", "15m", "20m", "25m", "30m" };
        private static string[] MetalQties = new[] { "100", "200", "300", "400", "500", "1k", "2k", "3k", "4k", "5k", "10k" };
        private static int[] SmallQties = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 20, 25, 30, 40, 50, 75, 100 };

        /// <summary>
        /// Stocks use the plain SmallQties list. Contracts whose "Metal" property is "1" use
        /// MetalQties, and every other contract, including a null one, uses BigQties. The string
        /// lists are parsed into ints by Strings.KiloNumberFormatter.
        /// </summary>
        internal static int[] GetStandardQuantities(Contract contract)
        {
            string[] strings = BigQties;
            if (contract != null && contract.BaseContract.ContractKind == ContractKind.Stock)
            {
                return SmallQties;
            }
            if (contract != null && contract.BaseContract.Properties["Metal"] == "1")
            {
                strings = MetalQties;
            }
            return TORLAFEN.Tools.ToArray(TORLAFEN.Tools.Convert<string, int>(strings, bq => (int)Strings.KiloNumberFormatter.Parse(bq).Value));
        }

        /// <summary>
        /// Refills the quantity choices for the current contract, shows the hand button only for
        /// GTX contracts, and sizes pnLotSize to fit the widest expected quantity text.
        /// </summary>
        private void UpdateQtyEditor()
        {
            cbQty.Enabled = Contract != null;
            if (Contract != null)
            {
                cbQty.Items.Clear();
                string sampleForCalculate = "100";
                foreach (var q in GetStandardQuantities(Contract))
                {
                    cbQty.Items.Add(q);
                }
                if (GTX)
                {
                    UpdateHand();
                    btnRightHand.Visible = true;
                    sampleForCalculate = "750K";
                }
                else
                {
                    btnRightHand.Visible = false;
                }
                using (var g = cbQty.CreateGraphics())
                {
                    // Width is hand button + measured sample text with one extra '0' for margin +
                    // a scroll-bar thumb for the drop-down arrow + left and right padding, for
                    // example the text "750K0" on GTX contracts.
                    pnLotSize.Width = btnRightHand.Width + (int)g.MeasureString(sampleForCalculate + '0', cbQty.Font).Width
                        + SystemInformation.HorizontalScrollBarThumbWidth + pnLotSize.Padding.Left + pnLotSize.Padding.Right;
                }
                cbQty.SelectedItem = cbQty.Items[0];
                // Centers the editor panel in its parent after the width change.
                pnLotSize.Left = (pnLotSize.Parent.Width - pnLotSize.Width) / 2;
            }
        }

        [XmlSerializable]
        public DealWidgetOptions Options
        {
            get { return _options; }
            set
            {
                // A null value is ignored, so Options is never null.
                if (value != null)
                {
                    _options = value;
                    RaiseOptionsChanged();
                }
            }
        }

        private void RaiseOptionsChanged()
        {
            UpdateWidget();
            if (OptionsChanged != null)
            {
                OptionsChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler OptionsChanged;

        public event EventHandler ContractChanged;

        private void RaiseContractChanged()
        {
            if (ContractChanged != null)
            {
                ContractChanged(this, EventArgs.Empty);
            }
        }

        public bool IsHightlighted
        {
            get { return _isHightlighted; }
            set
            {
                _isHightlighted = value;
                SetBackGround();
            }
        }

        public ContextMenuStrip ContextMenu
        {
            get { return widgetContext; }
        }
        
        public override Size GetPreferredSize(Size proposedSize)
        {
            return PreferredCollapsedSize;
        }
        
        /// <summary>
        /// Full refresh of position, prices, menu texts, flags, DOM opener and docking. Both the
        /// Contract and Options setters call it.
        /// </summary>
        public void UpdateWidget()
        {
            UpdatePosition();
            UpdatePrices();
            UpdateContextMenu();
            UpdateMarketPicture();
            UpdateDomOpener();
            CheckDockSettings();
        }

        /// <summary>
        /// The DOM opener strip shows only for GTX contracts. It is 6 pixels high with a clickable
        /// inner part, or 3 pixels with no inner part when wings are fixed or the contract is not
        /// GTX.
        /// </summary>
        void UpdateDomOpener()
        {
            pnDomOpener.Visible = GTX;
            pnDomOpenerInner.Visible = !_fixedWings && GTX;
            pnDomOpener.Height = !GTX || _fixedWings ? 3 : 6;
        }

        public double AskPrice
        {
            // 0 when there is no contract or no current price yet. UpdatePrices passes these zeros
            // to the brackets.
            get { return Contract == null || Contract.CurrentPrice == null ? 0 : Contract.CurrentPrice.AskPrice; }
        }

        public double BidPrice
        {
            get { return Contract == null || Contract.CurrentPrice == null ? 0 : Contract.CurrentPrice.BidPrice; }
        }
        
        public void UpdatePrices()
        {
            // Brackets are updated before the null check, so they also get the zero prices when
            // there is no quote.
            sellBracket.UpdateBracket(AskPrice, BidPrice);
            buyBracket.UpdateBracket(AskPrice, BidPrice);

            if (Contract == null || Contract.CurrentPrice == null)
            {
                btBuy.Clear();
                btSell.Clear();
                lbLowPrice.Text = Resources.Localize("Low: {0}", 0);
                lbHighPrice.Text = Resources.Localize("High: {0}", 0);
                return;
            }
            btBuy.SetPrice(Contract, AskPrice);
            btSell.SetPrice(Contract, BidPrice);
            lbLowPrice.Text = Resources.Localize("Low: {0}", Contract.PriceToString(Contract.CurrentPrice.LowPrice));
            lbHighPrice.Text = Resources.Localize("High: {0}", Contract.PriceToString(Contract.CurrentPrice.HighPrice));
        }

        /// <summary>
        /// Reloads the DOM rows for the current mode. Layout is recomputed only when the columns
        /// have grown, so a narrower reload never shrinks the widget.
        /// </summary>
        public void UpdateDOMs()
        {
            if (lvDOM.Visible)
            {
                var oldWidth = GetDomWidth();
                lvDOM.List.Reload(Contract, ShowVWAP ? FxDomEntryExtList.DomMode.VWAP : FxDomEntryExtList.DomMode.Basic);
                var newWidth = GetDomWidth();
                if (oldWidth < newWidth)
                {
                    UpdateBracketWidths();
                }
            }
        }
        
        /// <summary>
        /// Shows net position as volume@average price, and P&amp;L in the mode chosen in Options.
        /// The label text turns red when the net volume or the shown P&amp;L is negative. There is
        /// no change when there is no account or contract.
        /// </summary>
        public void UpdatePosition()
        {
            var position = GetPosition();
            if (position == null)
            {
                return;
            }
            var volume = position.Net.Volume;
            var avgPrice = position.Net.Price;
            lbPos.Text = volume != 0
                             ? string.Format("{0}@{1}",
                                             Strings.KiloNumberFormatter.Format(volume),
                                             Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(Contract, avgPrice))
                             : "";
            lbPos.ForeColor = volume >= 0 ? Color.Black : Color.Red;

            double pnl;
            // Currency OTE or gain is used when CurrencyPnL is set or the mode is Points or Ticks.
            // The account-currency OTE or gain is used only for Currency mode without CurrencyPnL.
            if (Options.CurrencyPnL || Options.PnLShowMode != PnLShowMode.Currency)
            {
                pnl = Options.OpenPnL ? position.CurrencyOTE : position.CurrencyGain;
            }
            else
            {
                pnl = Options.OpenPnL ? position.OTE : position.Gain;
            }

            if (Options.PnLShowMode == PnLShowMode.Points)
            {
                if (Contract.ContractSize == 0)
                {
                    pnl = 0;
                }
                else
                {
                    // Example: pnl 500 with ContractSize 5 gives 500 / 5 / 10 = 10, then formatted
                    // with the contract's price format.
                    pnl = pnl / Contract.ContractSize / 10;
                }
                lbPnL.Text = Resources.Localize("{0} pts", Contract.PriceToString(pnl));
            }
            else if (Options.PnLShowMode == PnLShowMode.Ticks)
            {
                if (Contract.ContractSize == 0 || Contract.TickSize == 0)
                {
                    pnl = 0;
                }
                else
                {
                    // Example: pnl 500, ContractSize 5, TickSize 0.5 gives round(500 / 5 / 0.5) =
                    // 200, and the line below shows round(200 / 10) = 20 ticks.
                    pnl = Math.Round(pnl / Contract.ContractSize / Contract.TickSize);
                }
                var ticks = (int)Math.Round(pnl / 10);
                lbPnL.Text = Resources.Localize("{0} ticks", ticks);
            }
            else if (Options.CurrencyPnL)
            {
                lbPnL.Text = pnl.ToString("#,0.00") + Contract.Currency.Name;
            }
            else
            {
                lbPnL.Text = SelectedAccount.TotalBalance.MoneyToString(pnl);
            }
            // pnl holds the converted value here, so the colour follows the sign of what is shown.
            lbPnL.ForeColor = pnl >= 0 ? Color.Black : Color.Red;
        }

        public Image FlagLeft
        {
            get { return pictureBoxLeft.Image; }
        }
        public Image FlagRight
        {
            get { return pictureBoxRight.Image; }
        }
        public Size FlagSize
        {
            get { return pictureBoxLeft.Size; }
        }

        private void UpdateMarketPicture()
        {
            SetFlagBitmap(pictureBoxLeft, true);
            SetFlagBitmap(pictureBoxRight, false);
        }

        /// <summary>
        /// Flags and hand names come only from Stock or Forex symbols, or from the symbol while no
        /// contract is set; Metal and other kinds get null, so their flags are hidden.
        /// </summary>
        private string GetHand(bool isRightHand)
        {
            if (Contract == null || 
                Contract.BaseContract.ContractKind == ContractKind.Stock || 
                Contract.BaseContract.ContractKind == ContractKind.Forex)
            {
                return GetHand(Symbol, isRightHand);
            }
            return null;
        }

        /// <summary>
        /// Takes the text before the first space and splits it on '/'. For example "EUR/USD" gives
        /// "EUR" for the left hand and "USD" for the right. Any symbol without exactly one slash,
        /// including an empty one, gives null.
        /// </summary>
        public static string GetHand(string symbol, bool isRightHand)
        {
            string[] parts = symbol.Split(' ');
            parts = parts[0].Split('/');

            return parts.Length == 2 ? parts[isRightHand ? 1 : 0] : null;
        }

        private void SetFlagBitmap(PictureBox pictureBox, bool isLeft)
        {
            // The left picture shows the left part of the symbol and the right picture shows the
            // right part. The part is used as a resource name in Properties.Flags, and the picture
            // is hidden when there is no bitmap by that name.
            string fileName = GetHand(!isLeft);
            if (!String.IsNullOrEmpty(fileName))
            {
                var resource = Properties.Flags.ResourceManager.GetObject(fileName);
                var img = resource as Bitmap;
                if (img != null)
                {
                    pictureBox.Image = img;
                    pictureBox.Visible = true;
                    return;
                }
            }
            pictureBox.Visible = false;
        }

        private void UpdateContextMenu()
        {
            // "&&" shows as a single ampersand in WinForms menu text. The suffix only appears when
            // the cancel-working-orders option is on for that action.
            miExitAtMKT.Text = Resources.Localize("Exit at Mkt") + (Options.CancelWOonExitAll ? Resources.Localize(" && Cxl") : "");
            miReverse.Text = Resources.Localize("Reverse") + (Options.CancelWOonReverse ? Resources.Localize(" && Cxl") : "");
        }

        #region Events

        private IPositionWrapper GetPosition()
        {
            if (SelectedAccount == null || Contract == null)
            { 
                return null;
            }
            // Position for this contract in the selected account or block; the Hub resolves the
            // account for the contract.
            return SelectedAccount.AvgPositions[Contract];
        }

        /// <summary>
        /// Drafts sent by a bracket get the widget's quantity, default flag and comment, so these
        /// override anything the bracket set.
        /// </summary>
        private void bracket_OrderSend(OrderDraft draft)
        {
            draft.Quantity = Quantity;
            draft.Flags = Options.DefaultFlag;
            draft.Comments = Resources.Localize("Deal Manager");

            SendOrder(draft);
        }

        int Quantity
        {
            get
            {
                return cbQty.Value;
            }
        }
        
        IAccountOrBlock SelectedAccount
        {
            get
            {
                if (Contract == null || Hub.Instance.SelectedAccount == null || Hub.Instance.SelectedAccount.Value == null)
                {
                    return null;
                }
                // The selected account value is indexed by the contract, giving the account or
                // block used for it.
                return Hub.Instance.SelectedAccount.Value[Contract];
            }
        }

        private void SetBackGround()
        {
            // All four surfaces share one grey, a little lighter while highlighted.
            pnCenter.BackColor = sellBracket.BackColor = pnLotSize.BackColor = buyBracket.BackColor =
                IsHightlighted ? Color.FromArgb(220, 220, 220) : Color.FromArgb(204, 204, 204);
        }

        private void pnSellBracketOpenerInner_Click(object sender, EventArgs e)
        {
            ShowSellBracket = !ShowSellBracket;
        }

        private void pnBuyBracketOpenerInner_Click(object sender, EventArgs e)
        {
            ShowBuyBracket = !ShowBuyBracket;
        }

        private void btSell_Click(object sender, EventArgs e)
        {
            Send(sellBracket);
        }

        private void btBuy_Click(object sender, EventArgs e)
        {
            Send(buyBracket);
        }

        /// <summary>
        /// Price buttons send a limit order at the current ask (buy) or bid (sell). With no bracket
        /// legs it goes out alone; otherwise each leg gets the widget quantity and comment, and the
        /// default flag only if UseDefaultFlagForLegs is set. Nothing happens when there is no
        /// contract, no full connection or no quote.
        /// </summary>
        private void Send(DealBracket bracketControl)
        {
            if (Contract == null || !TORLAFENClient.Global.CompleteConnected || Contract.CurrentPrice == null)
            {
                return;
            }
            var sendingOrder = GetDraft(bracketControl.Side, OrderType.Limit, Options.DefaultFlag);
            sendingOrder.Price = bracketControl.Side == OrderSide.Buy ? Contract.CurrentPrice.AskPrice : Contract.CurrentPrice.BidPrice;

            var legs = bracketControl.GetLegs();

            if (legs.Length == 0)
            {
                SendOrder(sendingOrder);
            }
            else
            {
                foreach (var leg in legs)
                {
                    leg.Flags = Options.UseDefaultFlagForLegs ? Options.DefaultFlag : OrderFlags.None;
                    leg.Comments = Resources.Localize("Deal Manager");
                    leg.Quantity = Quantity;
                }
                SendOrder(sendingOrder, legs);
            }
        }

        /// <summary>
        /// These forward clicks and mouse events from child labels, panels and pictures to the
        /// widget's own handlers, so code that listens on the widget sees them wherever they happen
        /// on its surface.
        /// </summary>
        private void lbHeader_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        private void lbHeader_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void lbHeader_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        /// <summary>
        /// Shared draft builder: template defaults from CreateEmpty, then contract, account from
        /// the Hub, type, flags, comment, widget quantity and side. GTX data is added only for GTX
        /// contracts with the right hand selected.
        /// </summary>
        private OrderDraft GetDraft(OrderSide side, OrderType type, OrderFlags flag)
        {
            var draft = CreateEmpty();
            draft.Contract = Contract;
            Hub.Instance.SetAccount(draft);
            draft.Type = type;
            draft.Flags = flag;
            draft.Comments = Resources.Localize("Deal Manager");
            draft.Quantity = Quantity;
            draft.Side = side;
            if (GTX && ShowRightHand)
            {
                draft.SetGtxData(0, 0, 0, PegScope.None, TriggerPriceType.None, ShowRightHand, AvgPxLimitType.None);
            }
            return draft;
        }

        private OrderDraft CreateEmpty()
        {
            // Applies the GTX template only to GTX contracts; other contracts get the client's
            // empty draft unchanged.
            var draft = TORLAFENClient.Global.CreateDraft();
            if (Options.GTXTemplate != null && GTX)
            {
                Options.GTXTemplate.ToDraft(draft);
                Options.GTXTemplate.SetRelatedTimeTo(draft);
            }
            return draft;
        }
        
        /// <summary>
        /// A DOM row click sends a limit order at that row's price: buy on a bid row, sell
        /// otherwise. In VWAP mode the row's size replaces the widget quantity.
        /// </summary>
        private void lvDOM_SendOrder(bool isBid, float price, uint size)
        {
            var draft = GetDraft(isBid ? OrderSide.Buy : OrderSide.Sell, OrderType.Limit, Options.DefaultFlag);
            if (ShowVWAP)
            {
                draft.Quantity = (int)size;
            }
            draft.Price = price;
            SendOrder(draft);
        }
        
        private void miBuyMKT_Click(object sender, EventArgs e)
        {
            SendOrder(GetDraft(OrderSide.Buy, OrderType.Market, MarketFlags));
        }
        
        private void miSellMKT_Click(object sender, EventArgs e)
        {
            SendOrder(GetDraft(OrderSide.Sell, OrderType.Market, MarketFlags));
        }
        
        private void miOptions_Click(object sender, EventArgs e)
        {
            if (Options.GTXTemplate == null)
            {
                // The options dialog needs a template to edit, so an empty one with this symbol is
                // made first.
                Options.GTXTemplate = new OrderDraftSerializable(){ Symbol = Symbol };
            }
            // OptionsChanged is raised only when the dialog reports that the options were
            // accepted.
            if (DealWidgetOptionsDialog.ShowAndSetOptions(Options, GTX))
            {
                RaiseOptionsChanged();
            }
        }
        
        private OrderFlags MarketFlags
        {
            get
            {
                return Options.UseDefaultFlagForMarketOrders ? Options.DefaultFlag : OrderFlags.None;
            }
        }

        private void miExitAtMKT_Click(object sender, EventArgs e)
        {
            if (Options.CancelWOonExitAll)
            {
                CancelAll(true, true);
            }
            // Sends a market order for the whole net position on the opposite side, closing it.
            // Working orders on both sides are cancelled first when the option is on.
            Reverse(GetNet());
        }

        private void miReverse_Click(object sender, EventArgs e)
        {
            if (Options.CancelWOonReverse)
            {
                CancelAll(true, true);
            }
            // Twice the net volume on the opposite side. For example net +300 sells 600, leaving
            // -300; net -5 buys 10.
            Reverse(GetNet() * 2);
        }

        private void miCancelOffers_Click(object sender, EventArgs e)
        {
            CancelAll(false, true);
        }

        private void miCancelBids_Click(object sender, EventArgs e)
        {
            CancelAll(true, false);
        }

        private void miCancelAll_Click(object sender, EventArgs e)
        {
            CancelAll(true, true);
        }

        /// <summary>
        /// 0 when there is no position, which keeps Exit and Reverse disabled in
        /// widgetContext_Opening.
        /// </summary>
        private int GetNet()
        {
            var position = GetPosition();
            return position == null ? 0 : position.Net.Volume;
        }

        /// <summary>
        /// Positive qty (long) sells and negative qty buys, always with the absolute quantity, as a
        /// market order with MarketFlags.
        /// </summary>
        private void Reverse(int qty)
        {
            var draft = GetDraft(qty > 0 ? OrderSide.Sell : OrderSide.Buy, OrderType.Market, MarketFlags);
            draft.Quantity = Math.Abs(qty);
            SendOrder(draft);
        }

        /// <summary>
        /// Collects non-final orders for this contract whose account or allocation block passes the
        /// selected account's Test and whose side is picked. It asks once for the whole count and
        /// cancels only if confirmed. With no selected account value it returns without asking.
        /// </summary>
        private void CancelAll(bool isBuy, bool isSell)
        {
            var selectedAccount = Hub.Instance.SelectedAccount.Value;
            if (selectedAccount == null)
            {
                return;
            }
            var orders = new List<Order>();
            foreach (Order order in TORLAFENClient.Global.Orders)
            {
                if (order.Contract == Contract && !order.IsFinalState)
                {
                    if (((order.Account != null && selectedAccount.Test(new AccountOrBlock(order.Account))) ||
                         (order.AllocationBlock != null && selectedAccount.Test(new AccountOrBlock(order.AllocationBlock)))))
                    {
                        if ((order.IsBuySide && isBuy) || (!order.IsBuySide && isSell))
                        {
                            orders.Add(order);
                        }
                    }
                }
            }
            if (!DOMPanel.Confirm(FindForm(), orders.Count))
            {
                return;
            }
            orders.ForEach(Order => TORLAFENClient.Global.CancelOrder(Order));
        }

        private void widgetContext_Opening(object sender, CancelEventArgs e)
        {
            // Order and cancel items need a full connection and a contract; Exit and Reverse also
            // need a non-zero net position.
            bool connected = TORLAFENClient.Global.CompleteConnected && Contract != null;
            miBuyMKT.Enabled = miSellMKT.Enabled = miCancelOffers.Enabled = miCancelBids.Enabled = miCancelAll.Enabled = connected;
            miExitAtMKT.Enabled = miReverse.Enabled = (connected && GetNet() != 0);
            miChangeContract.Enabled = connected;
        }
        #endregion

        /// <summary>
        /// Scales only upward from the minimum layout. Example: _minWidth 340 (200 + 70 + 70) and
        /// Width 510 give scale 1.5, so each shown bracket is 105 and the center is 300. A hidden
        /// bracket is set to width 0.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_minWidth == 0)
            {
                return;
            }
            var scale = (double)Width / _minWidth;
            if (scale >= 1)
            {
                var bracketWidth = (int)Math.Round(MinBracketWidth * scale);
                pnBuyBracket.Width = ShowBuyBracket ? bracketWidth : 0;
                pnSellBracket.Width = ShowSellBracket ? bracketWidth : 0;
                pnCenter.Width = (int)Math.Round(MinCenterWidth * scale);
                pnDomOpenerInner.Left = (pnDomOpener.Width - pnDomOpenerInner.Width)/ 2;
            }
        }

        /// <summary>
        /// Order matters: _minWidth is recomputed first because GetWidth, GetDomWidth and the
        /// minimum size use the current visibility. The openers are invalidated so their arrows
        /// redraw for the new state.
        /// </summary>
        private void UpdateBracketWidths()
        {
            UpdateMinWidth();
             
            pnSellBracketOpenerInner.Invalidate();
            pnBuyBracketOpenerInner.Invalidate();
            pnDomOpenerInner.Invalidate();

            var newWidth = GetWidth();
            var newHeight = GetHeight();
            var newSize = new Size(newWidth, newHeight);
            
            var newMinHeight = GetMinHeight();
            var newMinSize = new Size(_minWidth, newMinHeight);
            if (RequireNewSize != null)
            {
                RequireNewSize(newSize, newMinSize);
            }

            // The new size is applied when either dimension reaches its minimum. MinimumSize is
            // set after that in every case.
            if (newWidth >= _minWidth || newHeight >= newMinHeight)
            {
                Size = newSize;
            }
            MinimumSize = newMinSize;
            CheckDockSettings();
        }

        /// <summary>
        /// 0 without DOM. Otherwise two borders plus a vertical scroll bar, plus each titled
        /// column's width and one border; columns with empty text are not counted.
        /// </summary>
        private int GetDomWidth()
        {
            var result = 0;
            if (ShowDOM)
            {
                result = SystemInformation.BorderSize.Width * 2 + SystemInformation.VerticalScrollBarWidth;

                foreach (ColumnHeader col in lvDOM.Columns)
                {
                    if (col.Text != string.Empty)
                    {
                        result += col.Width + SystemInformation.BorderSize.Width;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the current scale: bracket widths follow the center's present width, not the
        /// minimum. Example: pnCenter 300 gives scale 1.5, so each shown bracket adds 105. The
        /// total is at least the DOM width.
        /// </summary>
        private int GetWidth()
        {
            var scale = (double)pnCenter.Width / MinCenterWidth;
            return Math.Max(pnCenter.Width + (GTX ? btnRightHand.Width : 0)
                + (ShowBuyBracket ? (int)Math.Round(MinBracketWidth * scale) : 0) 
                + (ShowSellBracket ? (int)Math.Round(MinBracketWidth * scale) : 0)
                , GetDomWidth());
        }

        /// <summary>
        /// Uses the current center height but never less than MinHeight, then adds the DOM list
        /// height and, for GTX contracts, the opener strip height.
        /// </summary>
        private int GetHeight()
        {
            var newHeight = Math.Max(pnCenter.Height, MinHeight);
            if (ShowDOM)
            {
                newHeight += lvDOM.Height;
            }
            if (GTX)
            {
                newHeight += pnDomOpener.Height;
            }
            return newHeight;
        }

        private int GetMinHeight()
        {
            var newMinHeight = MinHeight;
            if (ShowDOM)
            {
                newMinHeight += MinDomHeight;
            }
            if (GTX)
            {
                newMinHeight += pnDomOpener.Height;
            }
            return newMinHeight;
        }

        /// <summary>
        /// Example: a GTX contract with both brackets gives 200 + hand button width + 70 + 70,
        /// raised to the DOM width if the DOM is wider.
        /// </summary>
        private void UpdateMinWidth()
        {
            _minWidth = MinCenterWidth + (GTX ? btnRightHand.Width : 0) + (ShowBuyBracket ? MinBracketWidth : 0) + (ShowSellBracket ? MinBracketWidth : 0);
            _minWidth = Math.Max(_minWidth, GetDomWidth());
        }

        private void pnSellBracketOpenerInner_Paint(object sender, PaintEventArgs e)
        {
            // Draws one of two ArrowsFont glyphs depending on whether the sell bracket is open;
            // the buy opener uses the same pair the other way round, since it sits on the other
            // side.
            e.Graphics.DrawString(_showSellBracket ? "4" : "3", ArrowsFont, Brushes.Black, new Point(-4, pnSellBracketOpenerInner.Height / 2 - 8));
        }

        private void pnBuyBracketOpenerInner_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString(_showBuyBracket ? "3" : "4", ArrowsFont, Brushes.Black, new Point(-4, pnBuyBracketOpenerInner.Height / 2 - 8));
        }

        private void pnDomOpenerInner_Paint(object sender, PaintEventArgs e)
        {
            // Fills a triangle 12 pixels wide at the base. While the DOM is hidden the base is at
            // the top and the apex at the bottom; while shown they swap.
            var halfWidth = pnDomOpenerInner.Width / 2;
            var bottom = pnDomOpenerInner.Height;
            var top = 0;
            if (ShowDOM)
            {
                top = bottom;
                bottom = 0;
            }
            // The smoothing mode is restored because the Graphics object is shared with the rest
            // of the panel's painting.
            var old = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.FillPolygon(Brushes.Black, new[]{ 
                new Point(halfWidth - 6, top),
                new Point(halfWidth + 6, top),
                new Point(halfWidth, bottom)
            });
            e.Graphics.SmoothingMode = old;
        }

        private void pnDomOpenerInner_Click(object sender, EventArgs e)
        {
            ShowDOM = !ShowDOM;
        }

        private void lbHeader_Paint(object sender, PaintEventArgs e)
        {
            RenderTools.RenderSmallCaption(e.Graphics, lbHeader, _isHightlighted, true);
        }

        /// <summary>
        /// Subscribes to prices for the current contract, and to the DOM feed only while ShowDOM is
        /// set. Unsubscribe must mirror it with the same ShowDOM value.
        /// </summary>
        public void Subscribe()
        {
            if (Contract != null)
            {
                TORLAFENClient.Global.Subscribe(Contract, false);
                if (ShowDOM)
                {
                    TORLAFENClient.Global.SubscribeDOM(Contract);
                }
            }
        }

        public void Unsubscribe()
        {
            if (Contract != null)
            {
                TORLAFENClient.Global.Unsubscribe(Contract);
                if (ShowDOM)
                {
                    TORLAFENClient.Global.UnsubscribeDOM(Contract);
                }
                // Clears old rows so a DOM reopened for another contract never shows stale depth.
                lvDOM.List.Clear();
            }
        }

        private void btnRightHand_Click(object sender, EventArgs e)
        {
            ShowRightHand = !ShowRightHand;
        }

        private void UpdateHand()
        {
            // The button shows the symbol part that is dealt in; GetHand gives null for symbols it
            // cannot split.
            btnRightHand.Text = GetHand(ShowRightHand);
        }

        private void miVWAPDOM_Click(object sender, EventArgs e)
        {
            ShowVWAP = !ShowVWAP;
        }

        /// <summary>
        /// Builds the list with the main order first, then any bracket legs. A single order goes
        /// out on its own. With legs, the whole set is shown for confirmation, and only if that is
        /// accepted is the main order sent linked to its legs. GTX pairs (Forex, Metal) are sent too:
        /// their drafts carry the GTX data GetDraft sets.
        /// </summary>
        public void SendOrder(OrderDraft draft, OrderDraft[] legs = null)
        {
            var drafts = new List<OrderDraft> { draft };
            if (legs != null && legs.Length > 0)
            {
                drafts.AddRange(legs);
            }
            {
                if (drafts.Count < 2)
                {
                    Hub.Instance.SendOrder(draft);            
                }
                else
                {
                    var list = new List<OrderDraft>(legs);
                    list.Insert(0, draft);
                    if (Hub.Instance.ConfirmOrders("Bracket", list.ToArray()))
                    {
                        Hub.Instance.SendLinkedOrders(draft, legs);
                    }
                }
            }
        }

        /// <summary>
        /// The menu check mark is kept equal to LinkToQuotes here; the property setter itself does
        /// not update it.
        /// </summary>
        private void miLinkToQuotes_Click(object sender, EventArgs e)
        {
            LinkToQuotes = !LinkToQuotes;
            miLinkToQuotes.Checked = LinkToQuotes;
        }
        
        private void miChangeContract_Click(object sender, EventArgs e)
        {
            // The lookup offers only the current contract's kind, or Stock and Forex while no
            // contract is set.
            var kinds = Contract != null
                            ? new List<ContractKind> { Contract.BaseContract.ContractKind }
                            : new List<ContractKind> { ContractKind.Stock, ContractKind.Forex };
            var criteria = new SymbolLookupCriteria
            {
                ContractKinds = kinds,
            };
            var newContract = SymbolLookupForm.LookupSymbol(string.Empty, null, criteria);
            ChangeContractTo(newContract);
        }

        /// <summary>
        /// Accepts only Forex contracts of the same kind as the current one; null and anything else
        /// are ignored. The old symbol is kept so DealWidgetsManager can be told what was replaced.
        /// </summary>
        private void ChangeContractTo(Contract value)
        {
            if (value == null || !value.IsForex)
            {
                return;
            }
            if (Contract != null && Contract.BaseContract.ContractKind != value.BaseContract.ContractKind)
            {
                return;
            }
            var oldSymbol = Symbol;
            Contract = value;
            DealWidgetsManager.Instance.ContractChanged(this, oldSymbol);
        }

        private void SelectedContract_Changed(Contract value)
        {
            if (LinkToQuotes)
            {
                ChangeContractTo(value);
            }            
        }

        /// <summary>
        /// Refreshes prices whenever the quantity text changes.
        /// </summary>
        private void cbQty_TextChanged(object sender, EventArgs e)
        {
            UpdatePrices();
        }

        /// <summary>
        /// With the DOM shown, oldPanel docks to the top and keeps its own height, leaving the rest
        /// of the client area to the other docked controls; without the DOM it fills the control.
        /// </summary>
        private void CheckDockSettings()
        {
            if (ShowDOM)
            {
                oldPanel.Dock = DockStyle.Top;
            }
            else
            {
                oldPanel.Dock = DockStyle.Fill;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Hub.Instance.SelectedContract.OnPropertyChanged -= SelectedContract_Changed;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls. Most panels get widgetContext as their context menu so a
        /// right-click anywhere opens the same menu. Layout is suspended while the parts are added
        /// and resumed at the end, and the DOM list runs in virtual mode.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DealWidget));
            widgetContext = new ContextMenuStrip(components);
            miBuyMKT = new ToolStripMenuItem();
            miSellMKT = new ToolStripMenuItem();
            miExitAtMKT = new ToolStripMenuItem();
            miReverse = new ToolStripMenuItem();
            miCancelOffers = new ToolStripMenuItem();
            miCancelBids = new ToolStripMenuItem();
            miCancelAll = new ToolStripMenuItem();
            miOptions = new ToolStripMenuItem();
            miVWAPDOM = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            miLinkToQuotes = new ToolStripMenuItem();
            miChangeContract = new ToolStripMenuItem();
            pnDomOpener = new ExtPanel();
            pnDomOpenerInner = new HoverPanel();
            oldPanel = new Panel();
            pnCenter = new ExtPanel();
            pnButtons = new ExtPanel();
            pnLotSize = new ExtPanel();
            cbQty = new QuantityEditor();
            btnRightHand = new Button();
            tblButtons = new BufferedTable();
            btSell = new PriceButton();
            btBuy = new PriceButton();
            tblPosPL = new BufferedTable();
            pnPosContainer = new ExtPanel();
            lbPos = new Label();
            lbPosTitle = new Label();
            pnPnLContainer = new ExtPanel();
            lbPnL = new Label();
            lbPLTitle = new Label();
            pnBottomPrices = new ExtPanel();
            lbHighPrice = new Label();
            lbLowPrice = new Label();
            pnHeader = new ExtPanel();
            pictureBoxRight = new PictureBox();
            pictureBoxLeft = new PictureBox();
            lbHeader = new Label();
            pnBuyBracketOpener = new ExtPanel();
            pnBuyBracketOpenerInner = new HoverPanel();
            pnBuyBracket = new ExtPanel();
            buyBracket = new DealBracket();
            pnSellBracketOpener = new ExtPanel();
            pnSellBracketOpenerInner = new HoverPanel();
            pnSellBracket = new ExtPanel();
            sellBracket = new DealBracket();
            lvDOM = new FxDomExtListView();
            widgetContext.SuspendLayout();
            pnDomOpener.SuspendLayout();
            oldPanel.SuspendLayout();
            pnCenter.SuspendLayout();
            pnButtons.SuspendLayout();
            pnLotSize.SuspendLayout();
            tblButtons.SuspendLayout();
            tblPosPL.SuspendLayout();
            pnPosContainer.SuspendLayout();
            pnPnLContainer.SuspendLayout();
            pnBottomPrices.SuspendLayout();
            pnHeader.SuspendLayout();
            ((ISupportInitialize)pictureBoxRight).BeginInit();
            ((ISupportInitialize)pictureBoxLeft).BeginInit();
            pnBuyBracketOpener.SuspendLayout();
            pnBuyBracket.SuspendLayout();
            pnSellBracketOpener.SuspendLayout();
            pnSellBracket.SuspendLayout();
            SuspendLayout();
            // 
            // widgetContext
            // 
            widgetContext.Items.AddRange(new ToolStripItem[] {
                miBuyMKT,
                miSellMKT,
                miExitAtMKT,
                miReverse,
                miCancelOffers,
                miCancelBids,
                miCancelAll,
                miOptions,
                miVWAPDOM,
                toolStripSeparator1,
                miLinkToQuotes,
                miChangeContract});
            widgetContext.Name = "widgetContext";
            resources.ApplyResources(widgetContext, "widgetContext");
            widgetContext.Opening += widgetContext_Opening;
            // 
            // miBuyMKT
            // 
            miBuyMKT.Name = "miBuyMKT";
            resources.ApplyResources(miBuyMKT, "miBuyMKT");
            miBuyMKT.Click += miBuyMKT_Click;
            // 
            // miSellMKT
            // 
            miSellMKT.Name = "miSellMKT";
            resources.ApplyResources(miSellMKT, "miSellMKT");
            miSellMKT.Click += miSellMKT_Click;
            // 
            // miExitAtMKT
            // 
            miExitAtMKT.Name = "miExitAtMKT";
            resources.ApplyResources(miExitAtMKT, "miExitAtMKT");
            miExitAtMKT.Click += miExitAtMKT_Click;
            // 
            // miReverse
            // 
            miReverse.Name = "miReverse";
            resources.ApplyResources(miReverse, "miReverse");
            miReverse.Click += miReverse_Click;
            // 
            // miCancelOffers
            // 
            miCancelOffers.Name = "miCancelOffers";
            resources.ApplyResources(miCancelOffers, "miCancelOffers");
            miCancelOffers.Click += miCancelOffers_Click;
            // 
            // miCancelBids
            // 
            miCancelBids.Name = "miCancelBids";
            resources.ApplyResources(miCancelBids, "miCancelBids");
            miCancelBids.Click += miCancelBids_Click;
            // 
            // miCancelAll
            // 
            miCancelAll.Name = "miCancelAll";
            resources.ApplyResources(miCancelAll, "miCancelAll");
            miCancelAll.Click += miCancelAll_Click;
            // 
            // miOptions
            // 
            miOptions.Name = "miOptions";
            resources.ApplyResources(miOptions, "miOptions");
            miOptions.Click += miOptions_Click;
            // 
            // miVWAPDOM
            // 
            miVWAPDOM.Name = "miVWAPDOM";
            resources.ApplyResources(miVWAPDOM, "miVWAPDOM");
            miVWAPDOM.Click += miVWAPDOM_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // miLinkToQuotes
            // 
            miLinkToQuotes.Name = "miLinkToQuotes";
            resources.ApplyResources(miLinkToQuotes, "miLinkToQuotes");
            miLinkToQuotes.Click += miLinkToQuotes_Click;
            // 
            // miChangeContract
            // 
            miChangeContract.Name = "miChangeContract";
            resources.ApplyResources(miChangeContract, "miChangeContract");
            miChangeContract.Click += miChangeContract_Click;
            // 
            // pnDomOpener
            // 
            pnDomOpener.BackColor = Color.FromArgb(102, 102, 102);
            pnDomOpener.BorderColor = Color.Black;
            pnDomOpener.BorderStyleEx = ExtBorderStyle.Solid;
            pnDomOpener.BorderStyleSides = ExtBorderStyleSides.All;
            pnDomOpener.BorderWidth = 1f;
            pnDomOpener.ContextMenuStrip = widgetContext;
            pnDomOpener.Controls.Add(pnDomOpenerInner);
            resources.ApplyResources(pnDomOpener, "pnDomOpener");
            pnDomOpener.ForeColor = Color.Black;
            pnDomOpener.Name = "pnDomOpener";
            // 
            // pnDomOpenerInner
            // 
            resources.ApplyResources(pnDomOpenerInner, "pnDomOpenerInner");
            pnDomOpenerInner.BackColor = Color.Gainsboro;
            pnDomOpenerInner.BorderColor = Color.Black;
            pnDomOpenerInner.BorderStyleEx = ExtBorderStyle.Solid;
            pnDomOpenerInner.BorderStyleSides = ExtBorderStyleSides.All;
            pnDomOpenerInner.BorderWidth = 1f;
            pnDomOpenerInner.ClickedColor = Color.Empty;
            pnDomOpenerInner.ContextMenuStrip = widgetContext;
            pnDomOpenerInner.ForeColor = Color.Black;
            pnDomOpenerInner.HoverColor = Color.WhiteSmoke;
            pnDomOpenerInner.Name = "pnDomOpenerInner";
            pnDomOpenerInner.Click += pnDomOpenerInner_Click;
            pnDomOpenerInner.Paint += pnDomOpenerInner_Paint;
            // 
            // oldPanel
            // 
            oldPanel.Controls.Add(pnCenter);
            oldPanel.Controls.Add(pnBuyBracketOpener);
            oldPanel.Controls.Add(pnBuyBracket);
            oldPanel.Controls.Add(pnSellBracketOpener);
            oldPanel.Controls.Add(pnSellBracket);
            resources.ApplyResources(oldPanel, "oldPanel");
            oldPanel.Name = "oldPanel";
            // 
            // pnCenter
            // 
            pnCenter.BackColor = Color.FromArgb(204, 204, 204);
            pnCenter.BorderColor = Color.Black;
            pnCenter.BorderStyleEx = ExtBorderStyle.Solid;
            pnCenter.BorderStyleSides = ExtBorderStyleSides.All;
            pnCenter.BorderWidth = 1f;
            pnCenter.ContextMenuStrip = widgetContext;
            pnCenter.Controls.Add(pnButtons);
            pnCenter.Controls.Add(tblPosPL);
            pnCenter.Controls.Add(pnBottomPrices);
            pnCenter.Controls.Add(pnHeader);
            resources.ApplyResources(pnCenter, "pnCenter");
            pnCenter.ForeColor = Color.Black;
            pnCenter.Name = "pnCenter";
            // 
            // pnButtons
            // 
            pnButtons.BackColor = Color.Transparent;
            pnButtons.BorderColor = Color.Gray;
            pnButtons.BorderStyleEx = ExtBorderStyle.Dotted;
            pnButtons.BorderStyleSides = ExtBorderStyleSides.Bottom;
            pnButtons.BorderWidth = 1f;
            pnButtons.ContextMenuStrip = widgetContext;
            pnButtons.Controls.Add(pnLotSize);
            pnButtons.Controls.Add(tblButtons);
            resources.ApplyResources(pnButtons, "pnButtons");
            pnButtons.ForeColor = Color.Black;
            pnButtons.Name = "pnButtons";
            // 
            // pnLotSize
            // 
            resources.ApplyResources(pnLotSize, "pnLotSize");
            pnLotSize.BackColor = Color.FromArgb(204, 204, 204);
            pnLotSize.BorderColor = Color.Black;
            pnLotSize.BorderStyleEx = ExtBorderStyle.Solid;
            pnLotSize.BorderStyleSides = ExtBorderStyleSides.None;
            pnLotSize.BorderWidth = 1f;
            pnLotSize.Controls.Add(cbQty);
            pnLotSize.Controls.Add(btnRightHand);
            pnLotSize.Name = "pnLotSize";
            pnLotSize.Click += lbHeader_Click;
            pnLotSize.MouseDown += lbHeader_MouseDown;
            pnLotSize.MouseMove += lbHeader_MouseMove;
            // 
            // cbQty
            // 
            resources.ApplyResources(cbQty, "cbQty");
            cbQty.FormattingEnabled = true;
            cbQty.Items.AddRange(new object[] {
                resources.GetString("cbQty.Items"),
                resources.GetString("cbQty.Items1"),
                resources.GetString("cbQty.Items2"),
                resources.GetString("cbQty.Items3"),
                resources.GetString("cbQty.Items4"),
                resources.GetString("cbQty.Items5"),
                resources.GetString("cbQty.Items6"),
                resources.GetString("cbQty.Items7")});
            cbQty.MaxValue = 100000000;
            cbQty.Name = "cbQty";
            cbQty.Value = 1;
            cbQty.TextChanged += cbQty_TextChanged;
            // 
            // btnRightHand
            // 
            resources.ApplyResources(btnRightHand, "btnRightHand");
            btnRightHand.Name = "btnRightHand";
            btnRightHand.UseVisualStyleBackColor = true;
            btnRightHand.Click += btnRightHand_Click;
            // 
            // tblButtons
            // 
            resources.ApplyResources(tblButtons, "tblButtons");
            tblButtons.Controls.Add(btSell, 0, 0);
            tblButtons.Controls.Add(btBuy, 1, 0);
            tblButtons.Name = "tblButtons";
            tblButtons.Click += lbHeader_Click;
            tblButtons.MouseDown += lbHeader_MouseDown;
            tblButtons.MouseMove += lbHeader_MouseMove;
            // 
            // btSell
            // 
            btSell.BackColor = Color.FromArgb(225, 25, 24);
            btSell.BorderColor = Color.Black;
            btSell.BorderStyleEx = ExtBorderStyle.Raised;
            btSell.BorderStyleSides = ExtBorderStyleSides.All;
            btSell.BorderWidth = 2f;
            btSell.BottomOffset = 25f;
            resources.ApplyResources(btSell, "btSell");
            btSell.CaptionOffset = -11;
            btSell.ClickedColor = Color.FromArgb(235, 60, 24);
            btSell.DisabledColor = Color.FromArgb(150, 150, 150);
            btSell.HoverColor = Color.FromArgb(235, 75, 74);
            btSell.Name = "btSell";
            btSell.TopOffset = -5f;
            btSell.Click += btSell_Click;
            // 
            // btBuy
            // 
            btBuy.BackColor = Color.FromArgb(23, 136, 23);
            btBuy.BorderColor = Color.Black;
            btBuy.BorderStyleEx = ExtBorderStyle.Raised;
            btBuy.BorderStyleSides = ExtBorderStyleSides.All;
            btBuy.BorderWidth = 2f;
            btBuy.BottomOffset = 25f;
            resources.ApplyResources(btBuy, "btBuy");
            btBuy.CaptionOffset = 11;
            btBuy.ClickedColor = Color.FromArgb(43, 156, 43);
            btBuy.DisabledColor = Color.FromArgb(150, 150, 150);
            btBuy.HoverColor = Color.FromArgb(73, 176, 73);
            btBuy.Name = "btBuy";
            btBuy.TopOffset = -5f;
            btBuy.Click += btBuy_Click;
            // 
            // tblPosPL
            // 
            resources.ApplyResources(tblPosPL, "tblPosPL");
            tblPosPL.Controls.Add(pnPosContainer, 0, 0);
            tblPosPL.Controls.Add(pnPnLContainer, 1, 0);
            tblPosPL.Name = "tblPosPL";
            tblPosPL.Click += lbHeader_Click;
            tblPosPL.MouseDown += lbHeader_MouseDown;
            tblPosPL.MouseMove += lbHeader_MouseMove;
            // 
            // pnPosContainer
            // 
            pnPosContainer.BorderColor = Color.Black;
            pnPosContainer.BorderStyleEx = ExtBorderStyle.Solid;
            pnPosContainer.BorderStyleSides = ExtBorderStyleSides.None;
            pnPosContainer.BorderWidth = 1f;
            pnPosContainer.Controls.Add(lbPos);
            pnPosContainer.Controls.Add(lbPosTitle);
            resources.ApplyResources(pnPosContainer, "pnPosContainer");
            pnPosContainer.Name = "pnPosContainer";
            // 
            // lbPos
            // 
            resources.ApplyResources(lbPos, "lbPos");
            lbPos.AutoEllipsis = true;
            lbPos.BackColor = Color.White;
            lbPos.Name = "lbPos";
            lbPos.Click += lbHeader_Click;
            lbPos.MouseDown += lbHeader_MouseDown;
            lbPos.MouseMove += lbHeader_MouseMove;
            // 
            // lbPosTitle
            // 
            lbPosTitle.AutoEllipsis = true;
            resources.ApplyResources(lbPosTitle, "lbPosTitle");
            lbPosTitle.Name = "lbPosTitle";
            lbPosTitle.UseMnemonic = false;
            lbPosTitle.Click += lbHeader_Click;
            lbPosTitle.MouseDown += lbHeader_MouseDown;
            lbPosTitle.MouseMove += lbHeader_MouseMove;
            // 
            // pnPnLContainer
            // 
            pnPnLContainer.BorderColor = Color.Black;
            pnPnLContainer.BorderStyleEx = ExtBorderStyle.Solid;
            pnPnLContainer.BorderStyleSides = ExtBorderStyleSides.None;
            pnPnLContainer.BorderWidth = 1f;
            pnPnLContainer.Controls.Add(lbPnL);
            pnPnLContainer.Controls.Add(lbPLTitle);
            resources.ApplyResources(pnPnLContainer, "pnPnLContainer");
            pnPnLContainer.Name = "pnPnLContainer";
            // 
            // lbPnL
            // 
            resources.ApplyResources(lbPnL, "lbPnL");
            lbPnL.AutoEllipsis = true;
            lbPnL.BackColor = Color.White;
            lbPnL.Name = "lbPnL";
            lbPnL.Click += lbHeader_Click;
            lbPnL.MouseDown += lbHeader_MouseDown;
            lbPnL.MouseMove += lbHeader_MouseMove;
            // 
            // lbPLTitle
            // 
            lbPLTitle.AutoEllipsis = true;
            resources.ApplyResources(lbPLTitle, "lbPLTitle");
            lbPLTitle.Name = "lbPLTitle";
            lbPLTitle.UseMnemonic = false;
            lbPLTitle.Click += lbHeader_Click;
            lbPLTitle.MouseDown += lbHeader_MouseDown;
            lbPLTitle.MouseMove += lbHeader_MouseMove;
            // 
            // pnBottomPrices
            // 
            pnBottomPrices.BackColor = Color.Transparent;
            pnBottomPrices.BorderColor = Color.Black;
            pnBottomPrices.BorderStyleEx = ExtBorderStyle.Solid;
            pnBottomPrices.BorderStyleSides = ExtBorderStyleSides.All;
            pnBottomPrices.BorderWidth = 1f;
            pnBottomPrices.ContextMenuStrip = widgetContext;
            pnBottomPrices.Controls.Add(lbHighPrice);
            pnBottomPrices.Controls.Add(lbLowPrice);
            resources.ApplyResources(pnBottomPrices, "pnBottomPrices");
            pnBottomPrices.ForeColor = Color.Black;
            pnBottomPrices.Name = "pnBottomPrices";
            pnBottomPrices.Click += lbHeader_Click;
            pnBottomPrices.MouseDown += lbHeader_MouseDown;
            pnBottomPrices.MouseMove += lbHeader_MouseMove;
            // 
            // lbHighPrice
            // 
            resources.ApplyResources(lbHighPrice, "lbHighPrice");
            lbHighPrice.Name = "lbHighPrice";
            lbHighPrice.MouseDown += lbHeader_MouseDown;
            lbHighPrice.MouseMove += lbHeader_MouseMove;
            // 
            // lbLowPrice
            // 
            resources.ApplyResources(lbLowPrice, "lbLowPrice");
            lbLowPrice.Name = "lbLowPrice";
            lbLowPrice.MouseDown += lbHeader_MouseDown;
            lbLowPrice.MouseMove += lbHeader_MouseMove;
            // 
            // pnHeader
            // 
            pnHeader.BackColor = Color.Transparent;
            pnHeader.BorderColor = Color.Black;
            pnHeader.BorderStyleEx = ExtBorderStyle.Solid;
            pnHeader.BorderStyleSides = ExtBorderStyleSides.All;
            pnHeader.BorderWidth = 3f;
            pnHeader.ContextMenuStrip = widgetContext;
            pnHeader.Controls.Add(pictureBoxRight);
            pnHeader.Controls.Add(pictureBoxLeft);
            pnHeader.Controls.Add(lbHeader);
            resources.ApplyResources(pnHeader, "pnHeader");
            pnHeader.ForeColor = Color.Black;
            pnHeader.Name = "pnHeader";
            // 
            // pictureBoxRight
            // 
            resources.ApplyResources(pictureBoxRight, "pictureBoxRight");
            pictureBoxRight.BackColor = Color.Transparent;
            pictureBoxRight.Name = "pictureBoxRight";
            pictureBoxRight.TabStop = false;
            pictureBoxRight.Click += lbHeader_Click;
            pictureBoxRight.MouseDown += lbHeader_MouseDown;
            pictureBoxRight.MouseMove += lbHeader_MouseMove;
            // 
            // pictureBoxLeft
            // 
            pictureBoxLeft.BackColor = Color.Transparent;
            resources.ApplyResources(pictureBoxLeft, "pictureBoxLeft");
            pictureBoxLeft.Name = "pictureBoxLeft";
            pictureBoxLeft.TabStop = false;
            pictureBoxLeft.Click += lbHeader_Click;
            pictureBoxLeft.MouseDown += lbHeader_MouseDown;
            pictureBoxLeft.MouseMove += lbHeader_MouseMove;
            // 
            // lbHeader
            // 
            lbHeader.AutoEllipsis = true;
            lbHeader.BackColor = Color.Transparent;
            resources.ApplyResources(lbHeader, "lbHeader");
            lbHeader.ForeColor = Color.White;
            lbHeader.Name = "lbHeader";
            lbHeader.UseMnemonic = false;
            lbHeader.Click += lbHeader_Click;
            lbHeader.Paint += lbHeader_Paint;
            lbHeader.MouseDown += lbHeader_MouseDown;
            lbHeader.MouseMove += lbHeader_MouseMove;
            // 
            // pnBuyBracketOpener
            // 
            pnBuyBracketOpener.BackColor = Color.FromArgb(102, 102, 102);
            pnBuyBracketOpener.BorderColor = Color.Black;
            pnBuyBracketOpener.BorderStyleEx = ExtBorderStyle.Solid;
            pnBuyBracketOpener.BorderStyleSides = ExtBorderStyleSides.All;
            pnBuyBracketOpener.BorderWidth = 1f;
            pnBuyBracketOpener.ContextMenuStrip = widgetContext;
            pnBuyBracketOpener.Controls.Add(pnBuyBracketOpenerInner);
            resources.ApplyResources(pnBuyBracketOpener, "pnBuyBracketOpener");
            pnBuyBracketOpener.ForeColor = Color.Black;
            pnBuyBracketOpener.Name = "pnBuyBracketOpener";
            // 
            // pnBuyBracketOpenerInner
            // 
            resources.ApplyResources(pnBuyBracketOpenerInner, "pnBuyBracketOpenerInner");
            pnBuyBracketOpenerInner.BackColor = Color.Gainsboro;
            pnBuyBracketOpenerInner.BorderColor = Color.Black;
            pnBuyBracketOpenerInner.BorderStyleEx = ExtBorderStyle.Solid;
            pnBuyBracketOpenerInner.BorderStyleSides = ExtBorderStyleSides.All;
            pnBuyBracketOpenerInner.BorderWidth = 1f;
            pnBuyBracketOpenerInner.ClickedColor = Color.Empty;
            pnBuyBracketOpenerInner.ContextMenuStrip = widgetContext;
            pnBuyBracketOpenerInner.ForeColor = Color.Black;
            pnBuyBracketOpenerInner.HoverColor = Color.WhiteSmoke;
            pnBuyBracketOpenerInner.Name = "pnBuyBracketOpenerInner";
            pnBuyBracketOpenerInner.Click += pnBuyBracketOpenerInner_Click;
            pnBuyBracketOpenerInner.Paint += pnBuyBracketOpenerInner_Paint;
            // 
            // pnBuyBracket
            // 
            pnBuyBracket.BorderColor = Color.Black;
            pnBuyBracket.BorderStyleEx = ExtBorderStyle.Solid;
            pnBuyBracket.BorderStyleSides = ExtBorderStyleSides.None;
            pnBuyBracket.BorderWidth = 1f;
            pnBuyBracket.ContextMenuStrip = widgetContext;
            pnBuyBracket.Controls.Add(buyBracket);
            resources.ApplyResources(pnBuyBracket, "pnBuyBracket");
            pnBuyBracket.Name = "pnBuyBracket";
            // 
            // buyBracket
            // 
            buyBracket.BackColor = Color.FromArgb(204, 204, 204);
            buyBracket.Contract = null;
            resources.ApplyResources(buyBracket, "buyBracket");
            buyBracket.Name = "buyBracket";
            buyBracket.Side = OrderSide.Buy;
            // 
            // pnSellBracketOpener
            // 
            pnSellBracketOpener.BackColor = Color.FromArgb(102, 102, 102);
            pnSellBracketOpener.BorderColor = Color.Black;
            pnSellBracketOpener.BorderStyleEx = ExtBorderStyle.Solid;
            pnSellBracketOpener.BorderStyleSides = ExtBorderStyleSides.All;
            pnSellBracketOpener.BorderWidth = 1f;
            pnSellBracketOpener.ContextMenuStrip = widgetContext;
            pnSellBracketOpener.Controls.Add(pnSellBracketOpenerInner);
            resources.ApplyResources(pnSellBracketOpener, "pnSellBracketOpener");
            pnSellBracketOpener.ForeColor = Color.Black;
            pnSellBracketOpener.Name = "pnSellBracketOpener";
            // 
            // pnSellBracketOpenerInner
            // 
            resources.ApplyResources(pnSellBracketOpenerInner, "pnSellBracketOpenerInner");
            pnSellBracketOpenerInner.BackColor = Color.Gainsboro;
            pnSellBracketOpenerInner.BorderColor = Color.Black;
            pnSellBracketOpenerInner.BorderStyleEx = ExtBorderStyle.Solid;
            pnSellBracketOpenerInner.BorderStyleSides = ExtBorderStyleSides.All;
            pnSellBracketOpenerInner.BorderWidth = 1f;
            pnSellBracketOpenerInner.ClickedColor = Color.Empty;
            pnSellBracketOpenerInner.ContextMenuStrip = widgetContext;
            pnSellBracketOpenerInner.ForeColor = Color.Black;
            pnSellBracketOpenerInner.HoverColor = Color.WhiteSmoke;
            pnSellBracketOpenerInner.Name = "pnSellBracketOpenerInner";
            pnSellBracketOpenerInner.Click += pnSellBracketOpenerInner_Click;
            pnSellBracketOpenerInner.Paint += pnSellBracketOpenerInner_Paint;
            // 
            // pnSellBracket
            // 
            pnSellBracket.BackColor = Color.Transparent;
            pnSellBracket.BorderColor = Color.Black;
            pnSellBracket.BorderStyleEx = ExtBorderStyle.Solid;
            pnSellBracket.BorderStyleSides = ExtBorderStyleSides.All;
            pnSellBracket.BorderWidth = 1f;
            pnSellBracket.ContextMenuStrip = widgetContext;
            pnSellBracket.Controls.Add(sellBracket);
            resources.ApplyResources(pnSellBracket, "pnSellBracket");
            pnSellBracket.ForeColor = Color.Black;
            pnSellBracket.Name = "pnSellBracket";
            // 
            // sellBracket
            // 
            sellBracket.BackColor = Color.FromArgb(204, 204, 204);
            sellBracket.Contract = null;
            resources.ApplyResources(sellBracket, "sellBracket");
            sellBracket.Name = "sellBracket";
            sellBracket.Side = OrderSide.Sell;
            // 
            // lvDOM
            // 
            lvDOM.AllowColumnReorder = true;
            lvDOM.ContextMenuStrip = widgetContext;
            lvDOM.CustomColor = CustomColor.BidAsk;
            resources.ApplyResources(lvDOM, "lvDOM");
            lvDOM.FullRowSelect = true;
            lvDOM.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvDOM.MultiSelect = false;
            lvDOM.Name = "lvDOM";
            lvDOM.SelectedObject = null;
            lvDOM.SortColumn = "";
            lvDOM.SortReverse = true;
            lvDOM.UseCompatibleStateImageBehavior = false;
            lvDOM.View = View.Details;
            lvDOM.VirtualMode = true;
            // 
            // DealWidget
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(102, 102, 102);
            Controls.Add(lvDOM);
            Controls.Add(oldPanel);
            Controls.Add(pnDomOpener);
            DoubleBuffered = true;
            Name = "DealWidget";
            widgetContext.ResumeLayout(false);
            pnDomOpener.ResumeLayout(false);
            oldPanel.ResumeLayout(false);
            pnCenter.ResumeLayout(false);
            pnButtons.ResumeLayout(false);
            pnLotSize.ResumeLayout(false);
            pnLotSize.PerformLayout();
            tblButtons.ResumeLayout(false);
            tblPosPL.ResumeLayout(false);
            pnPosContainer.ResumeLayout(false);
            pnPnLContainer.ResumeLayout(false);
            pnBottomPrices.ResumeLayout(false);
            pnBottomPrices.PerformLayout();
            pnHeader.ResumeLayout(false);
            ((ISupportInitialize)pictureBoxRight).EndInit();
            ((ISupportInitialize)pictureBoxLeft).EndInit();
            pnBuyBracketOpener.ResumeLayout(false);
            pnBuyBracket.ResumeLayout(false);
            pnSellBracketOpener.ResumeLayout(false);
            pnSellBracket.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

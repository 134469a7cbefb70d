/*
 * A WinForms control for one leg of a deal: a checkbox enables it, an edit box holds an offset
 * factor, and a button shows the leg's computed price and sends its order. Side sets the button
 * colours, and editing the factor refreshes the button price through UpdateLeg. A button click
 * builds an OrderDraft with GetLeg and raises OrderSend. AskPrice and BidPrice are set from within
 * the assembly and are the base of every computed price.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TORLAFEN.UI;
using TORLAFEN.Data;
using TORLAFEN.API;

namespace TORLAFEN.API.UI.Controls.DealWidget {
    public partial class DealLeg : UserControl
    {
        public DealLeg()
        {
            InitializeComponent();

            edFactor.setParameters(0, 0, 1, 4);
            // Called with null arguments so the button and edit box start enabled or disabled to
            // match the checkbox; the handler never reads its arguments.
            this.chbActive_CheckedChanged(null, null);
            this.DoubleBuffered = true;
        }

        public double Factor {
            get { return edFactor.Price; }
            set { edFactor.Price = value; }
        }

        private TORLAFEN.API.Contract _contract;
        public TORLAFEN.API.Contract Contract {
            get { return _contract; }
            set { _contract = value; }
        }
        private OrderSide _side;
        public OrderSide Side {
            get { return _side; }
            set {
                _side = value;
                btOrder.BackColor = _side == OrderSide.Buy ? Color.FromArgb(23, 136, 23) : Color.FromArgb(225, 25, 24);
                btOrder.HoverColor = _side == OrderSide.Buy ? Color.FromArgb(73, 176, 73) : Color.FromArgb(235, 75, 74);
                btOrder.ClickedColor = _side == OrderSide.Buy ? Color.FromArgb(43, 156, 43) : Color.FromArgb(235, 60, 24);
            }
        }

        private OrderType _type;
        public OrderType Type {
            get { return _type; }
            set { _type = value; }
        }

        public bool Active {
            get { return chbActive.Checked; }
            set { chbActive.Checked = value; }
        }

        public OrderDraft GetLeg() {
            // A host can supply the draft through OrderCreate; without a handler, or if it returns
            // null, the global client creates one.
            OrderDraft draft = OrderCreate != null ? OrderCreate() : null;
            if (draft == null) draft = API.TORLAFENClient.Global.CreateDraft();

            draft.Contract = this.Contract;
            draft.Type = Type;
            draft.Side = Side;
            // Gives 0 when there is no contract or current price, matching GetPrice's own guard.
            draft.Price = this.Contract != null && this.Contract.CurrentPrice != null ? GetPrice() : 0;
        
            Hub.Instance.SetAccount(draft);

            return draft;
        }

        public delegate void OrderSendHandler(OrderDraft draft);
        public event OrderSendHandler OrderSend;

        public event TORLAFEN.Func<OrderDraft> OrderCreate;

        public void UpdateLeg() {
            btOrder.SetPrice(this.Contract, GetPrice());
            // A negative factor is drawn in red.
            edFactor.ForeColor = edFactor.Price >= 0 ? Color.Black : Color.Red;
        }

        IAccountOrBlock SelectedAccount {
            get { return Hub.Instance.SelectedAccount == null ? null : Hub.Instance.SelectedAccount.Value[Contract]; }
        }

        public double AskPrice {
            get;
            internal set;
        }

        public double BidPrice {
            get;
            internal set;
        }
        private double GetPrice() {
            if (Contract == null || Contract.CurrentPrice == null) return 0;
            // Buy uses the bid and Sell the ask, offset by factor × tick size × 10. Buy Limit and
            // Sell Stop add the offset; other cases subtract it. Example: Buy Limit, bid 100,
            // factor 2, tick 0.01 gives 100 + 0.2 = 100.2.
            return (Side == OrderSide.Buy ? this.BidPrice : this.AskPrice) + edFactor.Price * this.Contract.TickSize * 10 * (Side == OrderSide.Buy && Type == OrderType.Limit || Side == OrderSide.Sell && Type == OrderType.Stop ? 1 : -1);
            
        }

        private void smoothButton1_Click(object sender, EventArgs e) {
            // Without a contract, an OrderSend subscriber or a complete connection, the click does
            // nothing.
            if (Contract != null && OrderSend != null && API.TORLAFENClient.Global.CompleteConnected) OrderSend(GetLeg());
        }

        private void chbActive_CheckedChanged(object sender, EventArgs e) {
            btOrder.Enabled = edFactor.Enabled = chbActive.Checked;
        }

        private void lbBig_Click(object sender, EventArgs e) {
            this.OnClick(e);
        }

        private void edFactor_TextChanged(object sender, EventArgs e) {
           UpdateLeg();
        }
    }
}

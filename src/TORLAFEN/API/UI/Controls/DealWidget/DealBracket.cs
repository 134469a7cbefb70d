/*
 * A user control that drives two DealLeg controls as a bracket of orders on the side opposite
 * Side. Setting Side flips both legs to the other side and picks which leg and label play the
 * limit role and which play the stop role. Each leg's OrderSend is re-raised through this
 * control's OrderSend, and each leg's OrderCreate is answered by this control's OrderCreate
 * subscriber. Options maps active flags and factors through the current roles, so set Side before
 * Options or the values land on the wrong physical leg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls.DealWidget
{
    public partial class DealBracket : UserControl
    {
        OrderSide _side;
        BracketOption _options;

        public DealBracket()
        {
            InitializeComponent();
            // Both legs share one forwarding handler and one draft provider, so subscribers cannot
            // tell which leg raised the event.
            dealLeg2.OrderSend += new DealLeg.OrderSendHandler(dealLeg_OrderSend);
            dealLeg1.OrderSend += new DealLeg.OrderSendHandler(dealLeg_OrderSend);
            dealLeg1.OrderCreate += new TORLAFEN.Func<TORLAFEN.API.OrderDraft>(GetOrderCreate);
            dealLeg2.OrderCreate += new TORLAFEN.Func<TORLAFEN.API.OrderDraft>(GetOrderCreate);
        }

        public event DealLeg.OrderSendHandler OrderSend;

        public event TORLAFEN.Func<TORLAFEN.API.OrderDraft> OrderCreate;

        public TORLAFEN.API.OrderDraft GetOrderCreate()
        {
            if (OrderCreate != null)
                return OrderCreate();

            // With no OrderCreate subscriber, the legs receive null as their draft.
            return null;
        }


        #region parameters

        public OrderSide Side
        {
            get
            {
                return _side;
            }
            set
            {
                _side = value;
                // Buy gives both legs Sell; any other value gives both legs Buy.
                if (_side == OrderSide.Buy)
                    dealLeg1.Side = dealLeg2.Side = OrderSide.Sell;
                else
                    dealLeg1.Side = dealLeg2.Side = OrderSide.Buy;
                // For example, with Side Buy the limit leg is dealLeg1 (Sell), so lbPrice1 reads
                // "SELL LMT" and lbPrice2 reads "SELL STP".
                UpdateControls();
            }
        }

        void UpdateControls()
        {
            LimitLabel.Text = LimitLeg.Side.ToString().ToUpper() + " LMT";
            StopLabel.Text = StopLeg.Side.ToString().ToUpper() + " STP";

            // The two physical legs swap roles when Side changes, so each leg's order type is
            // reassigned here.
            LimitLeg.Type = OrderType.Limit;
            StopLeg.Type = OrderType.Stop;
        }

        Label LimitLabel
        {
            get
            {
                if (Side != OrderSide.Buy)
                    return lbPrice2;
                else
                    return lbPrice1;
            }
        }

        Label StopLabel
        {
            get
            {
                if (Side != OrderSide.Buy)
                    return lbPrice1;
                else
                    return lbPrice2;
            }
        }

        DealLeg LimitLeg
        {
            get
            {
                if (Side != OrderSide.Buy)
                    return dealLeg2;
                else
                    return dealLeg1;
            }
        }

        DealLeg StopLeg
        {
            get
            {
                if (Side != OrderSide.Buy)
                    return dealLeg1;
                else
                    return dealLeg2;
            }
        }


        public OrderDraft[] GetLegs()
        {
            var legs = new List<OrderDraft>();
            // Inactive legs are skipped, so the array holds zero to two drafts, dealLeg2 first.
            if (dealLeg2.Active)
                legs.Add(dealLeg2.GetLeg());
            if (dealLeg1.Active)
                legs.Add(dealLeg1.GetLeg());
            return legs.ToArray();
        }


        public BracketOption Options
        {
            get
            {
                // Legs is cleared before the OR steps so flags from an earlier value do not
                // survive.
                _options.Legs = BracketLegs.None;
                if (LimitLeg.Active)
                    _options.Legs |= BracketLegs.Limit;
                if (StopLeg.Active)
                    _options.Legs |= BracketLegs.Stop;
                _options.LimitFactor = LimitLeg.Factor;
                _options.StopFactor = StopLeg.Factor;
                return _options;
            }
            set
            {
                // Only Legs and the two factors are pushed to the legs; any other fields of the
                // value are kept in _options.
                _options = value;
                LimitLeg.Active = (_options.Legs & BracketLegs.Limit) != 0;
                StopLeg.Active = (_options.Legs & BracketLegs.Stop) != 0;
                LimitLeg.Factor = _options.LimitFactor;
                StopLeg.Factor = _options.StopFactor;
            }
        }

        public Contract Contract
        {
            // Only dealLeg2 is read because the setter always gives both legs the same contract.
            get { return dealLeg2.Contract; }
            set { dealLeg2.Contract = dealLeg1.Contract = value; }
        }

        #endregion

        void dealLeg_OrderSend(OrderDraft draft)
        {
            if (OrderSend != null)
                OrderSend(draft);
        }

        public void UpdateBracket(double askPrice, double bidPrice)
        {
            dealLeg1.AskPrice = dealLeg2.AskPrice = askPrice;
            dealLeg1.BidPrice = dealLeg2.BidPrice = bidPrice;

            // Both legs get the same ask and bid before each one is updated.
            dealLeg1.UpdateLeg();
            dealLeg2.UpdateLeg();
        }

    }
}

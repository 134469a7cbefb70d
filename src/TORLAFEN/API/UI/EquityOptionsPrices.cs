/*
 * Price helpers for order entry: picking one side's quote, costing a limit order, and combining
 * leg quotes into a bid and ask for a multi-leg position. The compound-leg overload turns legs
 * into PricerItems with absolute quantities and passes them to the list overload, which sums
 * signed leg prices and, for net prices, divides by a common quantity factor.
 */
using System; 
using System.Collections.Generic;

using TORLAFEN.API.UI.Panels; 
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI {
    public class EquityOptionsPrices {
        public delegate bool EquityPriceRuleHandler(List<PricerItem> items, int index);

        /// <summary>
        /// Buyers get the ask and sellers the bid, falling back to the last price when that quote
        /// is zero; a contract without a current price gives 0.
        /// </summary>
        public static double GetPrice(Contract contract, OrderSide side) {
            var price = contract?.CurrentPrice;
            if (price == null)
                return 0.0;
            if (Tools.IsBuySide(side))
                return Math.Abs(price.AskPrice) > double.Epsilon ? price.AskPrice : price.LastPrice;
            return Math.Abs(price.BidPrice) > double.Epsilon ? price.BidPrice : price.LastPrice;
        }

        public static double GetPrice(BidAskPrices prices, OrderSide side) {
            return Tools.IsBuySide(side) ? prices.Ask : prices.Bid;
        }

        public static double CalculateLimitCost(Contract contract, int qty, double limitPrice) {
            if (contract == null)
                return 0.0;
            return limitPrice * qty * contract.ContractSize;
        }

        public static BidAskPrices CalculatePrices(CustomCompoundLegList legs, bool netPrices = true, EquityPriceRuleHandler priceRule = null) {
            var orderItems = new List<PricerItem>();
            for (int i = 0; i < legs.Count; i++) {
                var leg = legs[i];
                orderItems.Add(new PricerItem { Contract = leg.Contract, Qty = Math.Abs(leg.Quantity), Side = leg.Side });
            }

            return CalculatePrices(orderItems, netPrices, priceRule);
        }

        public static BidAskPrices CalculatePrices(List<PricerItem> items, bool netPrices = true, EquityPriceRuleHandler priceRule = null) {
            var denom = 1;
            var accumulatedBid = 0.0;
            var accumulatedAsk = 0.0;
            Contract contract = null;
            // Net pricing counts down from the first item's quantity to the largest value dividing
            // every quantity, so quantities 2, 4, 6 give a divisor of 2.
            if (netPrices) {
                denom = items[0].Qty;
                for (; denom > 0; denom--) {
                    int sDenom = denom;
                    if (items.TrueForAll(item => item.Qty % sDenom == 0)) {
                        break;
                    }
                }
            }


            for (var i = 0; i < items.Count; i++) {
                var item = items[i];
                if (item.Contract == null)
                    continue;
                contract = item.Contract;
                var price = contract.CurrentPrice;
                if (price == null)
                    continue;
                // Gross pricing scales each quantity by contract size; net pricing uses raw
                // quantities.
                double contractSize = netPrices ? 1.0 : contract.ContractSize;
                double qty = item.Qty * contractSize;
                // Buy legs add bid and ask, while sell legs subtract the opposite quote, so the
                // combined bid stays below the ask. A price rule, when given, decides which legs
                // count as buys.
                if (priceRule != null ? priceRule(items, i) : Tools.IsBuySide(item.Side)) {
                    accumulatedBid += price.BidPrice * qty;
                    accumulatedAsk += price.AskPrice * qty;
                } else {
                    accumulatedBid -= price.AskPrice * qty;
                    accumulatedAsk -= price.BidPrice * qty;
                }
            }

            // Contract is the last leg that had a contract; if none did, bid and ask stay 0.
            var bidAskPrices = new BidAskPrices { Contract = contract };
            if (contract != null) {
                bidAskPrices.Ask = accumulatedAsk / denom;
                bidAskPrices.Bid = accumulatedBid / denom;
            }


            return bidAskPrices;
        }

        public static bool IsOptionOrEmpty(PricerItem item) {
            return item.Contract == null || (item.Contract != null && item.Contract.IsOption);
        }
    }

    public class BidAskPrices {
        public Contract Contract { get; set; }

        public double Bid { get; set; }
        public double Ask { get; set; }
        public double Price => Ask;
    }
}

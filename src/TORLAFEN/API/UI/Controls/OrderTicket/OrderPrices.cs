/*
 * Converts an order's type-dependent raw prices (Price, Price2) into separate limit price, stop
 * price and order type fields, and back again. Both SetFrom overloads for Order and OrderDraft
 * share one mapping, and PutTo writes the reverse mapping into a draft. Under this mapping, MIT,
 * MOC, LMT_MARKET and LMT_MKT_TIMED keep the stop in Price, and the last two also keep the limit
 * in Price2. LMT, IOC and G_C keep the limit in Price, and other types map to no prices.
 */
using System;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
    /// <summary>
    /// DTO: now order is laid out in three fields, and only for a few type we put
    /// it into two prices only. So the semantics of order.Price depends on the type
    /// of the order. This struct abstract this complexity to DTO of 3 price fields.
    /// </summary>
    public struct OrderPrices
    {
        public OrderPrices(API.Order order)
        {
            // A struct constructor must assign every field before it can call an instance method,
            // so these placeholders are set first and then overwritten by SetFrom.
            LimitPrice = null;
            StopPrice = null;
            OrderType = Data.OrderType.LMT;
            SetFrom(order);
        }

        public OrderPrices(double? limitPrice, double? stopPrice, TORLAFEN.Data.OrderType orderType)
        {
            LimitPrice = limitPrice;
            StopPrice = stopPrice;
            OrderType = orderType;

        }

        public double? LimitPrice;
        public double? StopPrice;

        public Data.OrderType OrderType;

        public void SetFrom(API.Order order)
        { 
            SetFrom(order.Type, order.Price, order.Price2);
        }

        public void SetFrom(API.OrderDraft draft)
        {
            SetFrom(draft.Type, draft.Price, draft.Price2);
        }

        public void SetFrom(Data.OrderType orderType, double price, double price2)
        {
            // Both prices are cleared first so that a type using fewer prices leaves no stale
            // value behind.
            LimitPrice = null;
            StopPrice = null;
            OrderType = orderType;
            switch (OrderType)
            {
                case Data.OrderType.MIT:
                case Data.OrderType.MOC:
                case Data.OrderType.LMT_MARKET:
                case Data.OrderType.LMT_MKT_TIMED:
                    StopPrice = price;
                    if (OrderType == Data.OrderType.LMT_MARKET ||
                        OrderType == Data.OrderType.LMT_MKT_TIMED)
                        LimitPrice = price2;
                    break;
                case Data.OrderType.LMT:
                case Data.OrderType.IOC:
                case Data.OrderType.G_C:
                    LimitPrice = price;
                    break;
                default:
                    break;
            }
        }

        public void PutTo(API.OrderDraft draft)
        {
            // Both draft prices are zeroed and a null field is written as 0.0. For example,
            // LMT_MARKET with StopPrice 100 and LimitPrice 101.5 gives Price 100 and Price2 101.5.
            draft.Price = 0.0;
            draft.Price2 = 0.0;
            draft.Type = OrderType;
            switch (OrderType)
            {
                case Data.OrderType.MIT:
                case Data.OrderType.MOC:
                case Data.OrderType.LMT_MARKET:
                case Data.OrderType.LMT_MKT_TIMED:
                    draft.Price = StopPrice ?? 0.0;
                    if (OrderType == Data.OrderType.LMT_MARKET ||
                        OrderType == Data.OrderType.LMT_MKT_TIMED)
                        draft.Price2 = LimitPrice ?? 0.0;
                    break;
                case Data.OrderType.LMT:
                case Data.OrderType.IOC:
                case Data.OrderType.G_C:
                    draft.Price = LimitPrice ?? 0.0;
                    break;
                default:
                    break;
            }
        }


    }
}

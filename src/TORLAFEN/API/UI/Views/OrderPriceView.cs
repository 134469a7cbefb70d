/*
 * Defines a Price view with the base row column plus Ask and Bid columns, each bound by field name
 * and tied to its PriceFields flag.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.Data;
using TORLAFEN.UI.View;
using TORLAFEN.API;

// ReSharper disable once CheckNamespace
namespace TORLAFEN.API.UI.Views
{
    public class OrderPriceView : ExtView<Price>
    {
        public OrderPriceView()
            : base(ThisColumn, new IColumn<Price>[]
                       {
                           new PriceView.PriceFieldColumn<double>("Ask", (Field<Price, double>)"AskPrice",false, PriceFields.AskPrice),
                           new PriceView.PriceFieldColumn<double>("Bid", (Field<Price, double>)"BidPrice",false, PriceFields.BidPrice)
                       })
        {
        }
    }
}

using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The columns of the average position grid: who holds what, how much was bought and sold at
    /// which average prices, and the profit or loss in the contract's currency and in dollars.
    /// </summary>
    public partial class AvgPositionView
    {
        protected AvgPositionView(AccountColumn accountColumn)
            : base(
                new ThisColumn<IPositionWrapper>(new ColumnStyle<IPositionWrapper>(Singleton<PositionWrapperNetColorer>.Instance, Singleton<PositionComparer>.Instance)),
                accountColumn,
                new ContractColumn(),
                new EmptyableIntColumn("#Prev", pos => pos.Prev.Volume),
                new EmptyableIntColumn("#Bought", pos => pos.Long.Volume),
                new PriceColumn("Avg. Buy Price", pos => pos.Long.Volume != 0 ? pos.Long.Price : double.NaN),
                new EmptyableIntColumn("#Sold", pos => pos.Short.Volume),
                new PriceColumn("Avg. Sell Price", pos => pos.Short.Volume != 0 ? pos.Short.Price : double.NaN),
                new NetPosColumn(),
                new PriceColumn("Avg. Price", pos => pos.Net.Volume != 0 ? pos.Net.Price : double.NaN),
                new PriceColumn("Market Price", pos => pos.MarketPrice != 0 ? pos.MarketPrice : double.NaN),
                new CurrencyColumn("Realized P/L", pos => pos.CurrencyNetGain),
                new MoneyColumn("$ Realized P/L", pos => pos.NetGain),
                new CurrencyColumn("Open P/L", pos => pos.CurrencyOTE),
                new MoneyColumn("$ Open P/L", pos => pos.OTE),
                new CurrencyColumn("Total P/L", pos => pos.CurrencyGain),
                new MoneyColumn("$ Total P/L", pos => pos.Gain),
                new MoneyColumn("Initial Margin", pos => pos.InitialMargin),
                new MoneyColumn("Maintenance Margin", pos => pos.MaintenanceMargin))
        {
        }

        /// <summary>
        /// Rows sort by the positions' own order: contract, account, then date.
        /// </summary>
        private class PositionComparer : System.Collections.Generic.IComparer<IPositionWrapper>
        {
            public int Compare(IPositionWrapper x, IPositionWrapper y)
            {
                if (ReferenceEquals(x, y)) return 0;
                if (x == null) return 1;
                return x.CompareTo(y);
            }
        }
    }
}

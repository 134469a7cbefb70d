/*
 * Columns for completed round trips: the contract's market, symbol and description, entry and exit
 * times with duration, quantity, entry and exit prices, and the P/L in dollars.
 */
namespace TORLAFEN.API.UI.Views
{
	using TORLAFEN.API;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering;
	using BRIRETO.Filtering.Fields;
	using TORLAFEN.API.UI.Classes.PerformanceAnalyze;

	internal partial class PurchaseAndSaleExtView
	{
		/// <summary>
		/// Market and Contract Description read through BaseContract, so each row needs a contract,
		/// and Market also needs an exchange set on it.
		/// </summary>
		public PurchaseAndSaleExtView()  
		{
			// The product columns, then the round trip and its P/L.
			this.AddColumns(
				new Column<string>("Market", x => x.BaseContract.Exchange.Name),
				new Column<string>("Symbol", x => x.Symbol),
				new Column<string>("Contract Description", x => x.BaseContract.Name),
				new Column<System.DateTime>("Entry Time", x => x.EntryTime),
				new Column<System.DateTime>("Exit Time", x => x.ExitTime),
				new Column<System.TimeSpan>("Duration", x => x.Duration),
				new Column<int>("Quantity", x => x.Quantity),
				new PriceColumn("Entry Price", new DelegateField<PurchaseAndSale, double>(x => x.EntryPrice)),
				new PriceColumn("Exit Price", new DelegateField<PurchaseAndSale, double>(x => x.ExitPrice)),
				new DollarColumn<PurchaseAndSale>("P/L", x => x.PnS));
		}
    }
}

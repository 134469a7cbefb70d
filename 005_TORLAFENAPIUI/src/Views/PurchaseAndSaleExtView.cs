namespace TORLAFEN.API.UI.Views
{
	using TORLAFEN.API;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering;
	using BRIRETO.Filtering.Fields;
	using TORLAFEN.API.UI.Classes.PerformanceAnalyze;

	/// <summary>
	/// Product columns for a purchase-and-sale record, followed by the P/L columns.
	/// </summary>
	internal partial class PurchaseAndSaleExtView
	{
		public PurchaseAndSaleExtView()  
		{
			this.AddView(ThisColumn,Singleton<PLView>.Instance);
		}
    }
}

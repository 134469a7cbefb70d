/*
 * Purchase-and-sale list and its list view. The list adds nothing to its base, and the view lets
 * the user select only one row at a time.
 */
namespace TORLAFEN.API.UI.Views
{
	using TORLAFEN.API;
	using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering;
	using BRIRETO.Filtering.Fields;

	internal class PurchaseAndSaleList : BaseExtList<PurchaseAndSale>
	{
		public PurchaseAndSaleList()
		{
		}
	}

	internal class PurchaseAndSaleExtListView : ExtListView<PurchaseAndSale, PurchaseAndSaleList, PurchaseAndSaleExtView> 
	{
		public PurchaseAndSaleExtListView() : base()
		{
			this.MultiSelect = false;
		}

	}
}

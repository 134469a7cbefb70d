/*
 * List view of open positions, built from the open position list and its row view, with multi-row
 * selection switched off.
 */
namespace TORLAFEN.API.UI.Views
{
	using TORLAFEN.API;
	using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering;
	using BRIRETO.Filtering.Fields;

	internal class OpenPositionsExtListView : ExtListView<OpenPosition, OpenPositionList, OpenPositionExtView> 
	{
		public OpenPositionsExtListView() : base()
		{
			this.MultiSelect = false;
		}

	}
}

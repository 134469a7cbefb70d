/*
 * Open position grid: the product columns from its base view, plus the full P/L column set for
 * each position.
 */
namespace TORLAFEN.API.UI.Views
{
	using TORLAFEN.API;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering;
	using BRIRETO.Filtering.Fields;
	using TORLAFEN.API.UI.Classes.PerformanceAnalyze;

	internal class OpenPositionExtView : APIProductExtView<OpenPosition> 
	{
		public OpenPositionExtView()  
		{
			this.AddView(ThisColumn, Singleton<PLView>.Instance);
		}
    }
}

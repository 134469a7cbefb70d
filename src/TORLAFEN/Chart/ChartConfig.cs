namespace TORLAFEN.Chart
{
	/// <summary>
	/// Settings shared by all charts: the saved default properties of new series and drawings, the
	/// counter that numbers drawings from 1 (an ID of 0 means none), the sessions chosen per base
	/// symbol, the default timeframe and template of new charts, and whether expressions are colored.
	/// </summary>
	public class ChartConfig
	{
		public static readonly ChartConfig Instance = new ChartConfig();

		public DefaultSeriesProperties DefaultSeriesProperties = new DefaultSeriesProperties();

		public int AnnotationCounter = 1;

		/// <summary>
		/// Most bars a series keeps and asks for.
		/// </summary>
		public const int MaxPointCount = 10000;

		/// <summary>
		/// Name of the stored profile new charts open with; empty for a fresh one.
		/// </summary>
		public string DefaultProfile = string.Empty;

		public Details.SessionTimes SessionTimes = new Details.SessionTimes();

		// A tick chart (the first of the standard timeframes); a Timeframe's own default has size 0, which no
		// constructor makes and whose ticks no chart takes.
		public Timeframe DefaultTimeframe = new Timeframe(false, 1);

		public bool ExpressionColoring = true;
	}
}

namespace TORLAFEN.Chart
{
	/// <summary>
	/// Settings shared by all charts: the saved default properties of new series and drawings, and
	/// the counter that numbers drawings from 1 (an ID of 0 means none).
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
	}
}

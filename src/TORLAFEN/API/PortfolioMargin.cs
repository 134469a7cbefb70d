namespace TORLAFEN.API
{
	/// <summary>
	/// An account's margin figured by the server over its whole portfolio; Current is the one its
	/// positions carry now (a hypothetical one, asked for a trade not made, doesn't replace it).
	/// </summary>
	public class PortfolioMargin
	{
		public PortfolioMarginValues Current { get; internal set; } = new PortfolioMarginValues(new Data.PortfolioMargin());
	}
}

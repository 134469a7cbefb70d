/*
 * Carries a tooltip position fixed at construction and text that handlers may replace.
 */
namespace TORLAFEN.Chart.Details
{
	public class ToolTipEventArgs
	{
		public readonly int X;
		public readonly int Y;
		public string Text;

		public ToolTipEventArgs(string Text, int X, int Y)
		{
			this.Text = Text;
			this.X = X;
			this.Y = Y;
		}
	}
}

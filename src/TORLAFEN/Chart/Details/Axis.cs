using System.Drawing;

namespace TORLAFEN.Chart.Details
{
	/// <summary>Class provides properties for axis</summary>
	public abstract class Axis
	{
		/// <summary>Gets the font</summary>
		public abstract Font Font { get; }

		/// <summary>Gets fontcolor</summary>
		public abstract Color FontColor { get; }

		/// <summary>
		/// Called once per paint to render the axis.
		/// </summary>
		internal abstract void Draw(Graphics g);

		protected Axis()
		{
		}
	}
}

using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>Extended data of a trailing stop: the price it trails from and its distance.</summary>
	public class TrailingStopData : Data.ExtendedData
	{
		public double ReferencePrice { get; set; }
		public double Delta { get; set; }
	}
}

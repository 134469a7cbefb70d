using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	/// <summary>
	/// One leg of a strategy order as the policies see it: contract, side and quantity (weight).
	/// </summary>
	public interface ICompoundLeg
	{
		IContract Contract { get; }
		OrderSide Side { get; }
		int Weight { get; }
	}
}

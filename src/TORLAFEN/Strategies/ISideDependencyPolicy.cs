using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	public interface ISideDependencyPolicy
	{
		/// <summary>
		/// Gives the side a leg must have for a given first-leg side.
		/// </summary>
		OrderSide ShouldBe(OrderSide firstLegSide);
	}
}

using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A compound the user puts together from legs of any contracts, for one order.</summary>
	public class CustomCompound
	{
		internal CustomCompound(CompoundType compoundType)
		{
			CompoundType = compoundType;
		}

		public CompoundType CompoundType { get; }
		public CustomCompoundLegList Legs { get; } = new CustomCompoundLegList();

		public CustomCompoundLeg AddLeg(Contract contract, OrderSide side, int quantity)
		{
			var leg = new CustomCompoundLeg(contract, side, quantity);
			Legs.Add(leg);
			return leg;
		}
	}
}

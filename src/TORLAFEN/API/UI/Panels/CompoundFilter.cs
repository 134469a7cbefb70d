/*
 * Passes only contracts whose IsCompound flag is true.
 */
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.Panels
{
	internal class CompoundFilter: Filter<Contract>
	{
		public override bool Test(Contract contract)
		{
			return contract.IsCompound;
		}
	}
}

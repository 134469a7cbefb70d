/*
 * Leg list used by the contract-legs views; it adds nothing to its base.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class ContractLegsList : BaseExtList<Leg>
	{
		public ContractLegsList()
		{ }
	}
}

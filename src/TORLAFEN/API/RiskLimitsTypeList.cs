using System.Linq;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>What the risk limits on a contract leave allowed, by risk provider.</summary>
	public class RiskLimitsTypeList
	{
		readonly Contract m_contract;

		internal RiskLimitsTypeList(Contract contract)
		{
			m_contract = contract;
		}

		public RiskLimitsType this[int providerId]
		{
			get
			{
				return Protocol.RiskLimits.GetLimitType(TORLAFENClient.Global.RiskLimits
					.Where(r => r.Key.ProviderID == providerId && r.Key.ContractID == m_contract.ID).Select(r => r.Limit), false);
			}
		}
	}
}

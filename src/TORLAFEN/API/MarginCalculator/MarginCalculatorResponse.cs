using Data = TORLAFEN.Data;

namespace TORLAFEN.API.MarginCalculator
{
	/// <summary>The margin the server worked out for a request's hypothetical orders and positions.</summary>
	public class MarginCalculatorResponse
	{
		/// <summary>
		/// The values are copied here, so later changes to the data object are not seen.
		/// </summary>
		internal MarginCalculatorResponse(Data.MarginCalculator data)
		{
			RequestID = data.RequestID;
			InitialMarginRequirements = data.InitialMarginRequirements;
			MaintenanceMarginRequirements = data.MaintenanceMarginRequirements;
			NetOptionValue = data.NetOptionValue;
			PreTradeCashRequirements = data.PreTradeCashRequirements;
			RiskValue = data.RiskValue;
		}

		public int RequestID { get; }
		public double InitialMarginRequirements { get; }
		public double MaintenanceMarginRequirements { get; }
		public double NetOptionValue { get; }
		public double PreTradeCashRequirements { get; }
		public double RiskValue { get; }
	}
}

namespace TORLAFEN.API
{
	/// <summary>
	/// One portfolio margin: the risk is the margin of the positions, the requirement what is left
	/// of it once the options' net value is credited.
	/// </summary>
	public class PortfolioMarginValues
	{
		readonly Data.PortfolioMargin data;

		internal PortfolioMarginValues(Data.PortfolioMargin data)
		{
			this.data = data;
		}

		public double InitialRisk => data.Initial;
		public double MaintenanceRisk => data.Maintenance;
		public double InitialReq => data.Initial - data.NetOptionValue;
		public double MaintenanceReq => data.Maintenance - data.NetOptionValue;
		public double RiskValue => data.RiskValue;
	}
}

namespace TORLAFEN.API
{
	public partial class Contract
	{
		/// <summary>The current quote; null until the server has sent one.</summary>
		public Price CurrentPrice { get; internal set; }
		public DOM DOM { get; } = new DOM();
		/// <summary>The last histogram received for the contract.</summary>
		public Histogram Histogram { get; internal set; }
		/// <summary>The margins of one lot.</summary>
		internal double InitialMargin => Item.Initial;
		internal double MaintenanceMargin => Item.Maintenance;
	}
}

namespace TORLAFEN.API
{
	public abstract partial class OrderDraft
	{
		/// <summary>
		/// Settable at any time; nothing here checks them against each other.
		/// </summary>
		public Route Route { get; set; }
		public CustomCompound CustomCompound { get; set; }
		public Data.DealQuote DealQuote { get; set; }
	}
}

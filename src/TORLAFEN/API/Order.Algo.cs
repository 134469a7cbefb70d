namespace TORLAFEN.API
{
	/// <summary>The order's part in algo (OSM) orders and server strategies.</summary>
	public partial class Order
	{
		/// <summary>The strategy the order belongs to; null for an order of the user's own.</summary>
		public Strategies.ServerStrategy ServerStrategy { get; internal set; }
		/// <summary>The algo root order that placed this one.</summary>
		public Order OsmRoot { get; internal set; }
		public bool IsOsmRoot => ExtData is OSM.RootOrder;
		public bool IsOsmChild => OsmRoot != null;
	}
}

namespace TORLAFEN.API
{
	/// <summary>A fill as it moved a position: its signed quantity, its price and the position before it.</summary>
	public class PositionFill
	{
		readonly int fillID;

		internal PositionFill(int fillID, int quantity, double price, VolPrice previous)
		{
			this.fillID = fillID;
			Quantity = quantity;
			Price = price;
			SourcePreviousPosition = previous;
		}

		/// <summary>The order's fill; looked up when read, as the fill and the position come in separate messages.</summary>
		public Fill SourceFill => TORLAFENClient.Global.FindFill(fillID);
		public int Quantity { get; }
		public int AbsQuantity => System.Math.Abs(Quantity);
		public double Price { get; }
		public VolPrice SourcePreviousPosition { get; }
	}
}

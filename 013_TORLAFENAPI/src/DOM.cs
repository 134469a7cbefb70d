using TORLAFEN.API.Bases;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>The contract's order book: bid and ask prices with their sizes, best first.</summary>
	public class DOM
	{
		readonly Data.DOM book = new Data.DOM();

		public FloatList BidLevels { get; private set; } = new FloatList();
		public UintList BidSizes { get; private set; } = new UintList();
		public FloatList AskLevels { get; private set; } = new FloatList();
		public UintList AskSizes { get; private set; } = new UintList();

		/// <summary>Takes a whole book, or merges a delta (a size of 0 removes the level).</summary>
		internal void Update(Data.DOM dom, double tickSize)
		{
			if (dom.Delta)
				book.Update(dom, true, tickSize / 2);
			else
			{
				book.Bids = dom.Bids;
				book.Asks = dom.Asks;
			}
			book.Bids.Sort((x, y) => y.Price.CompareTo(x.Price));
			book.Asks.Sort((x, y) => x.Price.CompareTo(y.Price));
			var bidLevels = new FloatList();
			var bidSizes = new UintList();
			var askLevels = new FloatList();
			var askSizes = new UintList();
			foreach (var level in book.Bids)
			{
				bidLevels.Add(level.Price);
				bidSizes.Add(level.Size);
			}
			foreach (var level in book.Asks)
			{
				askLevels.Add(level.Price);
				askSizes.Add(level.Size);
			}
			BidLevels = bidLevels;
			BidSizes = bidSizes;
			AskLevels = askLevels;
			AskSizes = askSizes;
		}
	}
}

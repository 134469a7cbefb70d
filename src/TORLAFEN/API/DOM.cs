using TORLAFEN.API.Bases;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>The contract's order book: bid and ask prices with their sizes, best first.</summary>
	public class DOM
	{
		readonly Data.DOM book = new Data.DOM();

		public FloatList BidLevels { get; private set; } = new FloatList(new float[0]);
		public UintList BidSizes { get; private set; } = new UintList(new uint[0]);
		public FloatList AskLevels { get; private set; } = new FloatList(new float[0]);
		public UintList AskSizes { get; private set; } = new UintList(new uint[0]);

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
			BidLevels = new FloatList(book.Bids.ConvertAll(l => l.Price).ToArray());
			BidSizes = new UintList(book.Bids.ConvertAll(l => l.Size).ToArray());
			AskLevels = new FloatList(book.Asks.ConvertAll(l => l.Price).ToArray());
			AskSizes = new UintList(book.Asks.ConvertAll(l => l.Size).ToArray());
		}
	}
}

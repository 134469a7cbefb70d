using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Takes price and size in pairs, so an odd count reads past the end of the array and
        /// throws. Sizes pass through float and are cast to uint. For example, Levels(10, 5, 11, 3)
        /// gives 10:5 then 11:3.
        /// </summary>
        static List<PriceLevel> Levels(params float[] priceSize)
        {
            var list = new List<PriceLevel>();
            for (int i = 0; i < priceSize.Length; i += 2)
                list.Add(new PriceLevel { Price = priceSize[i], Size = (uint)priceSize[i + 1] });
            return list;
        }

        [Fact]
        public void DomDeltaTurnsOneBookIntoTheOther()
        {
            var before = new DOM { Bids = Levels(10, 5, 11, 3), Asks = Levels(12, 1) };
            var after = new DOM { Bids = Levels(10, 5, 12, 2), Asks = Levels(12, 4) };

            DOM delta = before.Diff(after, 0.001);

            Assert.True(delta.Delta);
            // The delta holds only the bid levels that changed. The new 12 comes at size 2, and
            // the vanished 11 comes at size 0. The unchanged 10:5 is left out.
            Assert.Equal(new[] { "12:2", "11:0" }, delta.Bids.Select(l => l.Price + ":" + l.Size));
            // Applying the delta to the old book must give the new book. The size-0 level drops
            // the 11 price, and 12:4 replaces the old 12:1 ask.
            before.Update(delta, true, 0.001);
            Assert.Equal(new[] { "10:5", "12:2" }, before.Bids.Select(l => l.Price + ":" + l.Size));
            Assert.Equal(new[] { "12:4" }, before.Asks.Select(l => l.Price + ":" + l.Size));
        }

        [Fact]
        public void DomMergesPricesWithinTheTickPrecision()
        {
            var book = new DOM { Bids = Levels(10f, 5) };

            // 10.0001 lies within 0.01 of 10, so its size 7 overwrites the level at 10 and no new
            // level is added. 10.5 is outside that distance and becomes a level of its own.
            book.Update(new DOM { Bids = Levels(10.0001f, 7, 10.5f, 1) }, false, 0.01);

            Assert.Equal(new[] { "10:7", "10.5:1" }, book.Bids.Select(l => l.Price + ":" + l.Size));
        }
    }
}

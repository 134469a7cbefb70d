/*
 * Holds an order book for one contract as bid and ask price levels, and computes and applies
 * changes between books. Diff compares this book with a newer one through ListDiff. Update merges
 * such a delta, or a partial list, into this book's lists through ListUpdate. Prices are matched
 * with a tolerance: by PriceLevelComparer in ListDiff, and by exact or Tools.EqualDouble
 * comparison in ListUpdate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using ProtoSharp.Core;


namespace TORLAFEN.Data {
    [EditorBrowsable(EditorBrowsableState.Never)] 
    public class DOM {
        #region members

        [Tag(1)]
        public int               ContractID;

        [Tag(2)]
        public DateTime          Timestamp = DateTime.MinValue;		// UTC

        /// <summary>
        /// Change flag. May be set to true when DOM data contains only changed values.
        /// </summary>
        [Tag(3)]
        public bool Delta;

        [Tag(100)]
        public List< PriceLevel > Bids = new List< PriceLevel > (); // first - closes to LastPrice

        [Tag(101)]
        public List< PriceLevel > Asks = new List< PriceLevel > (); // first - closes to LastPrice

        #endregion

        /// <summary>
        /// ContractID comes from this book and Timestamp from other, and the result is always
        /// flagged Delta. Levels missing from other arrive with size 0, so Update with nodelta true
        /// removes them.
        /// </summary>
        public DOM Diff(DOM other, double tickPrecision = float.Epsilon) {
            return new DOM { ContractID = ContractID, Timestamp = other.Timestamp, Delta = true, 
                Bids = ListDiff(Bids, other.Bids, tickPrecision),  Asks = ListDiff(Asks, other.Asks, tickPrecision)
                };
        }

        public void Update(DOM other, bool nodelta, double tickPrecision) {
            ListUpdate(Bids, other.Bids, nodelta, tickPrecision);
            ListUpdate(Asks, other.Asks, nodelta, tickPrecision);
            Timestamp = other.Timestamp;
        }

        /// <summary>
        /// Numbers each list from 0 by index, asks and bids independently; a null list is skipped.
        /// </summary>
        public void EnumerateEntryNos() {
            if (Asks != null) for (int i = 0; i < Asks.Count; i++) Asks[i].EntryNo = i;
            if (Bids != null) for (int i = 0; i < Bids.Count; i++) Bids[i].EntryNo = i;
        }

        #region implementation

        /// <summary>
        /// Reports 0 when Tools.EqualDouble holds for the two prices within the tick precision, so
        /// the SortedList in ListDiff treats nearby prices as one key.
        /// </summary>
        public class PriceLevelComparer : IComparer<PriceLevel> {
            public static PriceLevelComparer Instance = new PriceLevelComparer();
            private readonly double _tickPrecision;

            public PriceLevelComparer()
                : this(float.Epsilon) {
            }
            public PriceLevelComparer(double tickPrecision) {
                _tickPrecision = tickPrecision;
            }
            public int Compare(PriceLevel x, PriceLevel y) {
                return Tools.EqualDouble(x.Price, y.Price, _tickPrecision) ? 0 : x.Price.CompareTo(y.Price);
            }
        }

        /// <summary>
        /// Returns the right levels whose size differs from the summed left size at that price (a
        /// missing price counts as 0), then a size-0 level for each left price absent from right,
        /// in ascending price. Example: left {100:5, 101:3}, right {100:5, 102:2} gives [102:2,
        /// 101:0].
        /// </summary>
        public static List<PriceLevel> ListDiff(List<PriceLevel> left, List<PriceLevel> right, double tickPrecision) {
            var leftDict = new SortedList<PriceLevel, PriceLevel>(left.Count, new PriceLevelComparer(tickPrecision));

            // mix all similar price levels into one
            foreach (PriceLevel l in left) {
                // Duplicate prices are summed into the first PriceLevel seen at that price, the
                // same object held in left.
                if (leftDict.ContainsKey(l)) leftDict[l].Size += l.Size; else leftDict.Add(l, l);
            }

            // remove matched price levels from enumerations
            var changed = new List<PriceLevel>();
            foreach (PriceLevel r in right) {
                PriceLevel lv;
                leftDict.TryGetValue(r, out lv);
                if (r.Size != (lv == null ? 0 : lv.Size)) {
                    var pl = r.Clone();
                    changed.Add(pl);
                }

                // Removing matched keys leaves only left prices missing from right for the final
                // loop.
                leftDict.Remove(r);
            }

            // remaining items are not changed, add as 0 size
            foreach (var v in leftDict) changed.Add(new PriceLevel { Price = v.Key.Price, Size = 0 });

            return changed;
        }

        /// <summary>
        /// With nodelta true, a size-0 level deletes every matching dst level. Otherwise its size
        /// is written into every matching level, or a clone is appended at the end when none
        /// matches, so dst does not stay sorted.
        /// </summary>
        public static void ListUpdate(List<PriceLevel> dst, IEnumerable<PriceLevel> src, bool nodelta, double tickPrecision) {
            foreach (PriceLevel level in Tools.NotNull(src)) {
                if (nodelta && level.Size == 0) {
                    // "list part" is provided, so remove item
                    dst.RemoveAll(l => l.Price == level.Price || (tickPrecision > 0 && Tools.EqualDouble(l.Price, level.Price, tickPrecision)));
                } else {
                    bool done = false;

                    // update size if present
                    dst.ForEach(l => {
                        if (l.Price == level.Price || (tickPrecision > 0 && Tools.EqualDouble(l.Price, level.Price, tickPrecision))) {
                            l.Size = level.Size;
                            done = true;
                        }
                    });

                    // add if not present
                    if (!done) dst.Add(level.Clone());
                }
            }
        }

        /// <summary>
        /// Update with precision 0 copies the levels by exact price into new PriceLevel objects, so
        /// levels sharing a price collapse into one with the last size.
        /// </summary>
        public DOM Clone() {
            var clone = new DOM { ContractID = ContractID, Delta = Delta };
            clone.Update(this, false, 0);
            EnumerateEntryNos();
            return clone;
        }

        #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Never)] 
    public class PriceLevel {
        [Tag(1)]
        public uint Size;

        [Tag(2)]
        public float Price;

        public string Exchange;

        public int ExchangeID;

        public int EntryNo;

        public override string ToString() {
            return string.Format("{0} {1} at {2}", Price, Size, EntryNo);
        }

        /// <summary>
        /// Exchange and ExchangeID are not carried over.
        /// </summary>
        internal PriceLevel Clone() {
            return new PriceLevel { Price = Price, Size = Size, EntryNo = EntryNo };
        }
    }
}

/*
 * Represents one row that holds a contract, a header string, or neither (an empty row), and keeps
 * a short tick history for that row. The nested PriceTracker receives each Price through AddPrice.
 * It keeps up to eleven snapshots of every accepted tick and a second window of ticks where the
 * last price moved. From these it sets ask/bid direction flags and paints a strip of up/down
 * cells. Equality, hashing, the sort key and ordering all check for a contract first, then the
 * header flag, so the three row kinds never mix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// Either a contract, or a header (static string) should appear in a specific row in the Preferences tab.
    /// </summary>
    public class ContractOrHeader : IKeyed<ContractSortKey>,IComparable<ContractOrHeader>
    {
        /// <summary>
        /// Copies the price values when it is built, so the history keeps each tick as it was,
        /// whatever later happens to the Price object.
        /// </summary>
        public class TickPrice
        {
            public double AskPrice;
            public double BidPrice;
            public double LastPrice;
            public double HighPrice;
            public double LowPrice;
            public DateTime LastDateTime;
            public PriceFields Fields;
            public TickPrice(Price price)
            {
                AskPrice = price.AskPrice;
                BidPrice = price.BidPrice;
                LastPrice = price.LastPrice;
                HighPrice = price.HighPrice;
                LowPrice = price.LowPrice;
                LastDateTime = price.LastDateTime;
                Fields = price.Fields;
            }
        }

        public class PriceTracker
        {
            /// <summary>
            /// Holds every accepted tick; the ask/bid flags and the new-high/low checks read only
            /// its last one or two entries.
            /// </summary>
            private List<TickPrice> prices = new List<TickPrice>();
            /// <summary>
            /// Holds only ticks whose last price changed. DrawTrend draws its cells from this list.
            /// </summary>
            private List<TickPrice> lastPrices = new List<TickPrice>();

            /// <summary>
            /// Window length for both lists. DrawTrend also uses it: 11 entries give 10 compared
            /// pairs, drawn as 10 cells.
            /// </summary>
            private int size = 11;


            public void AddPrice(Price price)
            {
                // Hidden and PnL-only prices are dropped before any list or flag is touched.
                if (price.Hidden|| price.PnLOnly) 
                    return;
                
                var p = new TickPrice(price);

                prices.Add(p);
                // The first tick always starts the window. After that, a tick joins only if its
                // Fields include LastPrice, its time is later than the newest entry's time, and
                // its last price differs. Example: newest entry 100.25 at t1; a tick of 100.25 at
                // t2 is skipped, while 100.50 at t2 is added.
                if (lastPrices.Count > 0)
                {
                    var lastOriginalPrice = lastPrices[lastPrices.Count - 1];
                    if ((price.Fields & PriceFields.LastPrice) == PriceFields.LastPrice &&
                        lastOriginalPrice.LastDateTime < price.LastDateTime &&
                        lastOriginalPrice.LastPrice != price.LastPrice)
                        lastPrices.Add(p);
                }
                else
                    lastPrices.Add(p);

                // One tick is added per call, so a single removal of the oldest entry keeps each
                // list at no more than 11.
                if (prices.Count > size)
                    prices.RemoveAt(0);

                if (lastPrices.Count > size)
                    lastPrices.RemoveAt(0);

                // Compares the two newest ticks. Equal prices leave both the up and down flags
                // false, and with only one tick all four flags keep their default false.
                if (prices.Count >= 2)
                {
                    var last = prices[prices.Count - 1];
                    var prevLast = prices[prices.Count - 2];
                    IsUpAsk = last.AskPrice > prevLast.AskPrice;
                    IsDownAsk = last.AskPrice < prevLast.AskPrice;
                    IsUpBid = last.BidPrice > prevLast.BidPrice;
                    IsDownBid = last.BidPrice < prevLast.BidPrice;
                }
            }

            public bool IsNewHigh
            {
                get
                {
                    if (prices.Count == 0) return false;
                    var last = prices[prices.Count - 1];
                    // Exact double equality: true only when the latest last price equals that
                    // tick's high. An empty history gives false.
                    return last.LastPrice == last.HighPrice;
                }
            }

            public bool IsNewLow
            {
                get
                {
                    if (prices.Count == 0) return false;
                    var last = prices[prices.Count - 1];
                    return last.LastPrice == last.LowPrice;
                }
            }


            public bool IsUpAsk { get; private set; }
            public bool IsDownAsk { get; private set; }

            public bool IsUpBid { get; private set; }
            public bool IsDownBid { get; private set; }

            public void DrawTrend(Graphics g, Rectangle r, QuotesDisplayConfig config)
            {
                // Leaves a 1px margin on each side and splits the rest into size-1 cells. Example:
                // a width of 102 gives (102-2)/10 = 10px per cell.
                var width = (r.Width - 2) / (float)(size - 1);

                if (lastPrices.Count >= 2)
                {
                    using (var pen = new Pen(Color.Black))
                    using (var upTickBrush = new SolidBrush(config.UpTickColor))
                    using (var downTickBrush = new SolidBrush(config.DownTickColor))
                    {
                        var brushColor = upTickBrush;
                        // i = 0 compares the newest pair and is drawn leftmost, so the strip reads
                        // from newest to oldest.
                        for (int i = 0; i < lastPrices.Count - 1; i++)
                        {
                            var change = lastPrices[lastPrices.Count - 1 - i].LastPrice.CompareTo(lastPrices[lastPrices.Count - 2 - i].LastPrice);
                            // Only 1 and -1 change the brush. Any other result reuses the previous
                            // cell's brush, and the first cell starts with the up-tick brush.
                            switch (change)
                            {
                                case 1:
                                    brushColor = upTickBrush;
                                    break;
                                case -1:
                                    brushColor = downTickBrush;
                                    break;
                            }

                            // Each cell is inset 1px from the top and left and is outlined in
                            // black.
                            var rect = new RectangleF(r.Left + 1 + width * (i), r.Top + 1, width, r.Height - 2);
                            g.FillRectangle(brushColor, rect);
                            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Built in the field initializer, so an instance made by the copy constructor or Clone
        /// starts with an empty tracker.
        /// </summary>
        public readonly PriceTracker Tracker = new PriceTracker();
        /// <summary>
        /// A contract.
        /// </summary>
        public Contract contract;

        /// <summary>
        /// A header (i.e. category name).
        /// </summary>
        public string header;

        /// <summary>
        /// Whether this instance is a header.
        /// </summary>
        private bool isheader;

        /// <summary>
        /// Create a header instance.
        /// </summary>
        public ContractOrHeader(string header)
        {
            this.header = header;
            isheader = true;
        }

        /// <summary>
        /// Create a contract instance.
        /// </summary>
        public ContractOrHeader(Contract contract)
        {
            this.contract = contract;
            // If the contract passed in is null, this row is empty. The empty header then keeps
            // GetHashCode and ToString working on a real string.
            this.header = "";
            isheader = false;
        }

        /// <summary>
        /// Create a copy of an instance.
        /// </summary>
        public ContractOrHeader(ContractOrHeader ch)
        {
            this.contract = ch.contract;
            this.header = ch.header;
            // IsContract reads the contract assigned just above, so the copy is a header exactly
            // when the source has no contract.
            this.isheader = !IsContract;
        }

        internal ContractOrHeader Clone()
        {
            return new ContractOrHeader(this);
        }

        /// <summary>
        /// Determine whether this instance is a contract.
        /// </summary>
        public bool IsContract
        {
            get
            {
                return contract != null;
            }
        }

        /// <summary>
        /// Determine whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return !IsHeader && !IsContract;
            }
        }

        /// <summary>
        /// Determine whether this instance is a header.
        /// </summary>
        public bool IsHeader
        {
            get
            {
                // A contract always wins: the header flag counts only when no contract is set.
                return !IsContract && isheader;
            }
        }

        /// <summary>
        /// Override the GetHashCode method,
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same split as Equals (the contract's hash for contract rows, the header
            // text otherwise), so equal instances hash alike.
            int result = base.GetHashCode();
            if (IsContract)
                result = contract.GetHashCode();
            else
                result = header.GetHashCode();
            return result;
        }

        /// <summary>
        /// Override the Equals method.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ContractOrHeader;
            if (other != null)
            {
                // Rows of different kinds are never equal. Objects of another type fall through to
                // the base comparison.
                if (IsContract && other.IsContract) 
                    return contract == other.contract;
                if (IsHeader && other.IsHeader) 
                    return header == other.header;
                if (IsEmpty && other.IsEmpty) 
                    return true;
                return false;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Get the key for comparing this instance with other instances.
        /// </summary>
        public ContractSortKey Key
        {
            get
            {
                // A header gets a sort key made from its text with both numeric parts zero.
                return IsContract ? contract.Key : new ContractSortKey(header, 0, 0);
            }
        }

        /// <summary>
        /// Convert to a string.
        /// </summary>
        public override string ToString()
        {
            return IsContract ? contract.ToString() : header;
        }

        public string Trend
        {
            get
            {
                return "....";
            }
        }

        /// <summary>
        /// Orders empty rows first, then contracts, then headers. Contracts are ordered by their
        /// ToString text and headers by string comparison. Example: empty vs contract gives -1,
        /// contract vs header gives -1, header vs empty gives 1. A null argument sorts before
        /// everything.
        /// </summary>
        public int CompareTo(ContractOrHeader other)
        {
            if (other == null) return 1;
            if (IsContract && other.IsContract) 
                return contract.ToString().CompareTo(other.contract.ToString());
            if (IsHeader && other.IsHeader) 
                return String.Compare(header, other.header);
            if (IsEmpty && other.IsEmpty) 
                return 0;
            if (IsHeader) 
                return 1;
            if (!IsEmpty)
            {
                if (!other.IsHeader) 
                    return 1;                
                return -1;
            }
            return -1;
        }
    }
}

/*
 * Holds a market quote for one contract as nullable fields, where null means the value is not
 * carried, plus flags for fields that were explicitly cleared. UpdateDiff treats this quote as the
 * baseline, compares an incoming quote with it, and writes into a target only the values that
 * changed. Settlement values are accepted only when their timestamp moves forward. Clone reuses
 * UpdateDiff against an empty quote to copy every set field. Clean nulls chosen fields and records
 * them in Cleared, and UpdateDiff passes such clearing on for the ask and bid fields only.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using ProtoSharp.Core;


namespace TORLAFEN.Data {
    [EditorBrowsable(EditorBrowsableState.Never)] 
    public class Quote {
        #region members

        [Tag(1)]
        public int ContractID;

        [Tag(2)]
        public bool Pit;

        [Tag(3)]
        public double? LastPrice;

        [Tag(4)]
        public int? LastVol;

        [Tag(5)]
        public DateTime? LastDateTime; // For market day, contains the time of last price, For the day before market day it change on crossing UTC midnight

        [Tag(6)]
        public int? TotalVol;

        [Tag(7)]
        public double? AskPrice;

        [Tag(8)]
        public int? AskVol;

        [Tag(9)]
        public double? BidPrice;

        [Tag(10)]
        public int? BidVol;

        [Tag(11)]
        public double? OpenPrice;

        [Tag(12)]
        public double? HighPrice;

        [Tag(13)]
        public double? LowPrice;

        [Tag(14)]
        public double? Change;		// LastPrice - Prev Settlement 1. not is use on server; 2. can be different in ICE and CME

        [Tag(15)]
        public double? ChangePercent;	// 100 * Change / Prev Settlement 1. not is use on server; 2. can be different in ICE and CME

        [Tag(16)]
        public double? Settlement;         // Settlement for settlement date

        [Tag(17)]
        public int? OpenInterest;

        [Tag(18)]
        public DateTime? SettlementTimestamp;     // Settlement date

        [Tag(19)]
        public int? CumLastVol;

        [Tag(20)]
        public double? PendingSettlement;          // Setlement for the next market day

        [Tag(21)]
        public DateTime? PendingSettlementTimestamp;  // Next market date

        [Tag(100)] public bool OldPrice;
        [Tag(101)] public bool Hidden;				// the price is older only hours than OldPrice criteria

        /// <summary>
        /// Not tagged, unlike the fields around it; UpdateDiff ignores it and Clone copies it
        /// directly.
        /// </summary>
        public bool FullQuote = false;

        [Tag(200)]
		public double? Rho;			// IV (implied volatility) parameters

        [Tag(201)]
		public double? Vega;

        [Tag(202)]
		public double? Theta;

        [Tag(203)]
		public double? Gamma;

        [Tag(204)]
		public double? Delta;

        [Tag(205)]
		public double? ImpliedVolatility;

        [Tag(206)]
        public double? TheoreticalPrice;

        /// <summary>
        /// Bit set of fields nulled on purpose, filled by Clean; UpdateDiff reads it from the
        /// incoming quote to clear the target's ask and bid fields, which a null value alone never
        /// does.
        /// </summary>
        [Tag(300)] public PriceFields Cleared = PriceFields.None;

        #endregion

        #region overriden methods

        /// <summary>
        /// Writes an XML-like element with only the fields that have a value, plus Cleared when it
        /// is not None; Pit and the boolean flags are left out.
        /// </summary>
        public override string ToString() {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("<Price ContractID={0} ", ContractID);
            if (LastPrice != null) builder.AppendFormat("LastPrice={0} ", LastPrice);
            if (LastVol != null) builder.AppendFormat("LastVol={0} ", LastVol);
            if (CumLastVol != null) builder.AppendFormat("CumLastVol={0} ", CumLastVol);
            if (LastDateTime != null) builder.AppendFormat("LastDateTime={0} ", LastDateTime);
            if (TotalVol != null) builder.AppendFormat("TotalVol={0} ", TotalVol);
            if (AskPrice != null) builder.AppendFormat("AskPrice={0} ", AskPrice);
            if (AskVol != null) builder.AppendFormat("AskVol={0} ", AskVol);
            if (BidPrice != null) builder.AppendFormat("BidPrice={0} ", BidPrice);
            if (BidVol != null) builder.AppendFormat("BidVol={0} ", BidVol);
            if (OpenPrice != null) builder.AppendFormat("OpenPrice={0} ", OpenPrice);
            if (HighPrice != null) builder.AppendFormat("HighPrice={0} ", HighPrice);
            if (LowPrice != null) builder.AppendFormat("LowPrice={0} ", LowPrice);
            if (Change != null) builder.AppendFormat("Change={0} ", Change);
            if (ChangePercent != null) builder.AppendFormat("ChangePercent={0} ", ChangePercent);
            if (Settlement != null) builder.AppendFormat("Settlement={0} ", Settlement);
            if (SettlementTimestamp != null) builder.AppendFormat("SettlementTimestamp={0} ", SettlementTimestamp);
            if (PendingSettlement != null) builder.AppendFormat("PendingSettlement={0} ", PendingSettlement);
            if (PendingSettlementTimestamp != null) builder.AppendFormat("PendingSettlementTimestamp={0} ", PendingSettlementTimestamp);
            if (OpenInterest != null) builder.AppendFormat("OpenInterest={0} ", OpenInterest);
            if (Rho != null) builder.AppendFormat("Rho={0} ", Rho);
            if (Vega != null) builder.AppendFormat("Vega={0} ", Vega);
            if (Theta != null) builder.AppendFormat("Theta={0} ", Theta);
            if (Gamma != null) builder.AppendFormat("Gamma={0} ", Gamma);
            if (Delta != null) builder.AppendFormat("Delta={0} ", Delta);
            if (ImpliedVolatility != null) builder.AppendFormat("ImpliedVolatility={0} ", ImpliedVolatility);
            if (Cleared != PriceFields.None) builder.AppendFormat("Cleared={0} ", Cleared);
            builder.Append("/>");
            return builder.ToString();
        }

        #endregion

        /// <summary>
        /// A field is written into target only when value has it and it is new or different from
        /// this quote, so null and unchanged incoming fields leave target as it was. With
        /// this.LastPrice 10 and value.LastPrice 10.5, target.LastPrice becomes 10.5; with both at
        /// 10 it is not touched. ContractID, Pit and the boolean flags are never written.
        /// </summary>
        public void UpdateDiff(Quote value, Quote target) {
            // Rebuilt on each call, so only flags passed on by ShouldBeCleaned below survive.
            target.Cleared = PriceFields.None;

            Update(LastPrice, value.LastPrice, ref target.LastPrice);
            Update(LastVol, value.LastVol, ref target.LastVol);
            Update(CumLastVol, value.CumLastVol, ref target.CumLastVol);
            Update(LastDateTime, value.LastDateTime, ref target.LastDateTime);
            Update(TotalVol, value.TotalVol, ref target.TotalVol);
            // For the four ask and bid fields, a null incoming value whose flag is set in
            // value.Cleared also nulls the target field and sets the same flag in target.Cleared.
            // This has to run after Update, which skips null values.
            Update(AskPrice, value.AskPrice, ref target.AskPrice); ShouldBeCleaned(value.AskPrice, value.Cleared,
                PriceFields.AskPrice, ref target.Cleared, ref target.AskPrice);
            Update(AskVol, value.AskVol, ref target.AskVol); ShouldBeCleaned(value.AskVol, value.Cleared, PriceFields.AskVol, ref target.Cleared, ref target.AskVol);
            Update(BidPrice, value.BidPrice, ref target.BidPrice); ShouldBeCleaned(value.BidPrice, value.Cleared, PriceFields.BidPrice, ref target.Cleared, ref target.BidPrice);
            Update(BidVol, value.BidVol, ref target.BidVol); ShouldBeCleaned(value.BidVol, value.Cleared, PriceFields.BidVol, ref target.Cleared, ref target.BidVol);
            Update(OpenPrice, value.OpenPrice, ref target.OpenPrice);
            Update(HighPrice, value.HighPrice, ref target.HighPrice);
            Update(LowPrice, value.LowPrice, ref target.LowPrice);
            Update(Change, value.Change, ref target.Change);
            Update(ChangePercent, value.ChangePercent, ref target.ChangePercent);
            Update(OpenInterest, value.OpenInterest, ref target.OpenInterest);

            // Taken only if this quote has no pending timestamp or value's is strictly later. The
            // timestamp is then copied even when value has none, and the price still goes through
            // Update, so an equal or null price is not written. With equal timestamps a changed
            // price is ignored.
            if (!PendingSettlementTimestamp.HasValue ||
                (value.PendingSettlementTimestamp.HasValue && PendingSettlementTimestamp.HasValue && PendingSettlementTimestamp.Value < value.PendingSettlementTimestamp.Value)) {
                target.PendingSettlementTimestamp = value.PendingSettlementTimestamp;
                Update(PendingSettlement, value.PendingSettlement, ref target.PendingSettlement);
            }

            // Same rule for the current settlement: a baseline timestamp on day D and value on day
            // D+1 let Settlement through, but value on day D or earlier leaves both target fields
            // unchanged.
            if (!SettlementTimestamp.HasValue ||
                (value.SettlementTimestamp.HasValue && SettlementTimestamp.HasValue && SettlementTimestamp.Value < value.SettlementTimestamp.Value)) {
                target.SettlementTimestamp = value.SettlementTimestamp;
                Update(Settlement, value.Settlement, ref target.Settlement);
            }

            Update(Rho, value.Rho, ref target.Rho);
            Update(Vega, value.Vega, ref target.Vega);
            Update(Theta, value.Theta, ref target.Theta);
            Update(Gamma, value.Gamma, ref target.Gamma);
            Update(Delta, value.Delta, ref target.Delta);
            Update(ImpliedVolatility, value.ImpliedVolatility, ref target.ImpliedVolatility);
            Update(TheoreticalPrice, value.TheoreticalPrice, ref target.TheoreticalPrice);
        }

        /// <summary>
        /// Acts only when value is null and the field's flag is set in valueCleared; a non-null
        /// value or a missing flag does nothing.
        /// </summary>
        private void ShouldBeCleaned(double? value, PriceFields valueCleared, PriceFields field, ref PriceFields targetCleared, ref double? target) {
            if (value == null && (valueCleared & field) == field) {
                targetCleared |= field;
                target = null;
            }
        }

        private void ShouldBeCleaned(int? value, PriceFields valueCleared, PriceFields field, ref PriceFields targetCleared, ref int? target) {
            if (value == null && (valueCleared & field) == field) {
                targetCleared |= field;
                target = null;
            }
        }

        /// <summary>
        /// Absolute tolerance for IsDifferent: doubles closer than 5e-8 count as equal.
        /// </summary>
        public const double eps = 0.00000005;

        /// <summary>
        /// Double fields use the eps tolerance instead of Equals: src 1.00000002 and val 1.00000006
        /// differ by 4e-8 and leave target untouched. For double? arguments this non-generic
        /// overload is chosen over Update&lt;T&gt;.
        /// </summary>
        public static void Update(double? src, double? val, ref double? target) {
            if (val != null) if (src == null || IsDifferent(src.Value, val.Value)) target = val;
        }

        /// <summary>
        /// Exact comparison with Equals for the int and DateTime fields; a null val never
        /// overwrites target.
        /// </summary>
        public static void Update<T>(T? src, T? val, ref T? target) 
            where T : struct {
            if (val != null) if (src == null || !src.Value.Equals(val.Value)) target = val;
        }

        public static bool IsDifferent(double v1, double v2) { return Math.Abs(v1 - v2) > eps; }

        /// <summary>
        /// True only when both the last price and its time are present.
        /// </summary>
        public bool HasTickFields { get { return LastDateTime.HasValue && LastPrice.HasValue; } }
        public bool HasDayFields { get { return HighPrice.HasValue || LowPrice.HasValue || OpenPrice.HasValue || TotalVol.HasValue || PendingSettlement.HasValue || Settlement.HasValue; } }

        /// <summary>
        /// Flags a field only if it had a value, so cleaning an already null field leaves Cleared
        /// unchanged.
        /// </summary>
        private void Clean<T>(PriceFields field, ref T? value) where T : struct {
            if (value != null) {
                value = null;
                Cleared |= field;
            }
        }

        /// <summary>
        /// Visits every PriceFields value and cleans those fully contained in fields; values with
        /// no case below, such as None, do nothing.
        /// </summary>
        public void Clean(PriceFields fields) {
            foreach (PriceFields f in Enum.GetValues(typeof(PriceFields))) {
                // A combined enum value passes only when all of its bits are present in fields.
                if ((fields & f) != f) continue;
                switch (f) {
                    case PriceFields.AskPrice: Clean(f, ref AskPrice); break;
                    case PriceFields.AskVol: Clean(f, ref AskVol); break;
                    case PriceFields.BidPrice: Clean(f, ref BidPrice); break;
                    case PriceFields.BidVol: Clean(f, ref BidVol); break;
                    case PriceFields.Change: Clean(f, ref Change); break;
                    case PriceFields.ChangePercent: Clean(f, ref ChangePercent); break;
                    case PriceFields.CumLastVol: Clean(f, ref CumLastVol); break;
                    case PriceFields.HighPrice: Clean(f, ref HighPrice); break;
                    case PriceFields.LastDateTime: Clean(f, ref LastDateTime); break;
                    case PriceFields.LastPrice: Clean(f, ref LastPrice); break;
                    case PriceFields.LastVol: Clean(f, ref LastVol); break;
                    case PriceFields.LowPrice: Clean(f, ref LowPrice); break;
                    case PriceFields.OpenInterest: Clean(f, ref OpenInterest); break;
                    case PriceFields.OpenPrice: Clean(f, ref OpenPrice); break;
                    case PriceFields.Settlement: Clean(f, ref Settlement); break;
                    case PriceFields.PendingSettlement: Clean(f, ref PendingSettlement); break;
                    case PriceFields.TotalVol: Clean(f, ref TotalVol); break;
                    case PriceFields.Delta: Clean(f, ref Delta); break;
                    case PriceFields.Gamma: Clean(f, ref Gamma); break;
                    case PriceFields.ImpliedVolatility: Clean(f, ref ImpliedVolatility); break;
                    case PriceFields.Theta: Clean(f, ref Theta); break;
                    case PriceFields.Vega: Clean(f, ref Vega); break;
                    case PriceFields.TheoreticalPrice: Clean(f, ref TheoreticalPrice); break;
                }
            }
        }

        /// <summary>
        /// UpdateDiff runs on the empty new quote with this as value, so every set field is copied,
        /// settlement included, since the empty quote has no timestamps. Cleared must be assigned
        /// after UpdateDiff, which resets it; moving this assignment earlier would lose the flags.
        /// </summary>
        public Quote Clone() {
            var quote = new Quote();
            quote.ContractID = ContractID;
            quote.Pit = Pit;
            quote.UpdateDiff(this, quote);
            quote.OldPrice = OldPrice;
            quote.Hidden = Hidden;
            quote.FullQuote = FullQuote;
            quote.Cleared = Cleared;
            return quote;
        }
    }
}

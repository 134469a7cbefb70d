/*
 * QuantityRange holds minimum and maximum quantities, using int.MinValue and int.MaxValue as open
 * ends. LegDetails formats one leg's side, quantity, put or call, strike and expiration. Callers
 * pass strike and expiration counters by ref, so numbering carries over from one leg's line to the
 * next.
 */
using TORLAFEN.Data;
using System.Text;

namespace TORLAFEN.Strategies
{
    public struct QuantityRange
    {
        public int Minimum;
        public int Maximum;

        public QuantityRange(int min, int max)
        {
            Minimum = min;
            Maximum = max;
        }

        public QuantityRange(int value)
        {
            Minimum = Maximum = value;
        }

        public bool IsSingleValue
        {
            get { return Minimum == Maximum; }
        }

        /// <summary>
        /// Null unless Minimum equals Maximum; new QuantityRange(1) gives 1.
        /// </summary>
        public int? Value
        {
            get
            {
                if (!IsSingleValue)
                    return null;
                return Minimum;
            }
        }

        public override string ToString()
        {
            if (IsSingleValue)
                return Value.ToString();
            // (MinValue, MaxValue) gives "Any" and (MinValue, 5) gives "< 5". Any other span
            // prints only its minimum, so (3, 10) gives "> 3".
            if (Minimum == int.MinValue && Maximum == int.MaxValue)
                return "Any";
            if (Minimum == int.MinValue)
                return string.Format("< {0}", Maximum);
            return string.Format("> {0}", Minimum);
        }
    }

    public class LegDetails
    {
        public ContractKind ContractKind;
        public OrderSide Side;
        public bool? IsPut;
        public QuantityRange QuantityRange;

        public PolicyDetails StrikeDetails;
        public PolicyDetails ExpirationDetails;

        /// <summary>
        /// The strike counter is incremented before it is printed, so a leg that increments it
        /// shows the new number. The expiration counter is incremented after its text and is never
        /// printed here. For example, with strikeCounter 0, IncrementCount true and showStrike
        /// true, the text ends "Strike 1" and the counter is left at 1.
        /// </summary>
        public string ToString(bool showStrike, ref int strikeCounter, bool showExpiration, ref int expirationCounter)
        {
            StringBuilder builder = new StringBuilder();
            // Side prints as its enum name, followed by the range text, for example "Buy 1".
            builder.Append(string.Format("{0} {1}", Side, QuantityRange));
            if (IsPut.HasValue)
                builder.Append(string.Format(" {0}", (IsPut.Value ? "Put" : "Call")));
            if (StrikeDetails.IncrementCount)
                strikeCounter++;
            if (showStrike)
            {
                builder.Append(string.Format(" Strike {0}", strikeCounter));
                if (!string.IsNullOrEmpty(StrikeDetails.Description))
                    builder.Append(string.Format(" ({0})", StrikeDetails.Description));
            }

            if (showExpiration)
            {
                if (!string.IsNullOrEmpty(ExpirationDetails.Description))
                    builder.Append(string.Format(", {0} Expiration", ExpirationDetails.Description));
            }
            if (ExpirationDetails.IncrementCount)
                expirationCounter++;

            return builder.ToString();
        }
    }
}

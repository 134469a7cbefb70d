/*
 * Mutable record of one leg's contract kind, put/call flag, side and optional text rules. ToString
 * builds its text only from the put/call flag and the rules; ContractKind and Side do not appear
 * in it.
 */
using TORLAFEN.Data;
using System.Text;

namespace TORLAFEN.Strategies
{
    public class LegDescription
    {
        public ContractKind ContractKind;
        public bool? IsPut;
        public OrderSide Side;
        public string QtyRule;
        public string BaseContractRule;
        public string ExpirationDateRule;
        public string StrikeRule;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // A null IsPut adds nothing, so if QtyRule is "x", the text is "; x". With IsPut true
            // it would be "Put; x".
            builder.Append(IsPut.HasValue ? (IsPut.Value ? "Put" : "Call") : string.Empty);
            if (!string.IsNullOrEmpty(QtyRule))
                AppendRule(builder, QtyRule);

            if (!string.IsNullOrEmpty(BaseContractRule))
                AppendRule(builder, BaseContractRule);

            if (!string.IsNullOrEmpty(ExpirationDateRule))
                AppendRule(builder, ExpirationDateRule);

            if (!string.IsNullOrEmpty(StrikeRule))
                AppendRule(builder, StrikeRule);

            return builder.ToString();
        }

        #region Private Functions

        /// <summary>
        /// The separator goes before each rule, so empty or null rules, which are skipped, leave no
        /// stray "; ".
        /// </summary>
        private static void AppendRule(StringBuilder sb, string rule)
        {
            sb.Append("; ");
            sb.Append(rule);
        }
        #endregion
    }
}

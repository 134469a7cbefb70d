/*
 * A filtered table of all global contracts. Its smart filter guesses, from a bare expression,
 * which columns the expression may refer to.
 */
using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.Data;
using Contract = TORLAFEN.API.Contract;

namespace TORLAFEN.DDE.Tables
{
    internal class TableContracts : FilteredExtTable<Contract, ContractList, ContractsView>
    {
        public TableContracts(string name, string filter)
            : base(name, filter, SmartFilter, SmartPostProcess)
        {
        }
        /// <summary>
        /// Candidates are yielded in order. Symbol and Base.Symbol match the upper-cased text,
        /// while group, exchange and currency match it as given. Base.Type is always offered last.
        /// </summary>
        internal static IEnumerable<string> SmartFilter(string Expression) {
            if (TORLAFENClient.Global.Contracts[CheckOptions(Expression)] != null) {
                yield return "Symbol";
            }
            if (TORLAFENClient.Global.BaseContracts[CheckOptions(Expression)] != null) {
                yield return "Base.Symbol";
            }
            if (TORLAFENClient.Global.ContractGroups[Expression] != null) {
                yield return "Base.Group";
            }
            if (TORLAFENClient.Global.Exchanges[Expression] != null) {
                yield return "Base.Exchange";
            }
            if (TORLAFENClient.Global.Currencies[Expression] != null) {
                yield return "Base.Currency";
            }
            yield return "Base.Type";
        }
        internal static string SmartPostProcess(string filterColumn, string expression) {
            // Only the Base.Type column with E, in either case, is replaced, by the name of
            // ContractType's default value.
            return filterColumn == "Base.Type" && expression.ToUpper() == "E"
                ? default(ContractType).ToString()
                : expression;
        }
        /// <summary>
        /// Shared with TableNamedContracts, so both tables look up symbols the same way.
        /// </summary>
        internal static string CheckOptions(string rawSymbol) {
            return rawSymbol.ToUpper();
        }
    }
}

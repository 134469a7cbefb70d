/*
 * Quote table filtered by an expression, where SmartFilter picks which contract fields to match
 * the upper-cased expression against. Each catalog that contains the expression adds its field
 * name in this order: symbol, base symbol, group, exchange, currency. Base.Type is always yielded
 * last. Only the symbol lookups pass through CheckOptions. For example, an expression that is both
 * a symbol and an exchange gives Symbol, Base.Exchange, Base.Type.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.API;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.DDE.Tables
{
    internal class TableQuotes : FilteredExtTable<Contract, QuoteExtList, BaseQuotesView>
    {
        public TableQuotes(string Name, string Filter)
            : base(Name, Filter, SmartFilter)
        {
        }

        internal static IEnumerable<string> SmartFilter(string Expression)
        {
            Expression = Expression.ToUpper();
            if (TORLAFENClient.Global.Contracts[TableContracts.CheckOptions(Expression)] != null)
                yield return "Symbol";
            if (TORLAFENClient.Global.BaseContracts[TableContracts.CheckOptions(Expression)] != null)
                yield return "Base.Symbol";
            if (TORLAFENClient.Global.ContractGroups[Expression] != null)
                yield return "Base.Group";
            if (TORLAFENClient.Global.Exchanges[Expression] != null)
                yield return "Base.Exchange";
            if (TORLAFENClient.Global.Currencies[Expression] != null)
                yield return "Base.Currency";
            yield return "Base.Type";
        }
    }
}

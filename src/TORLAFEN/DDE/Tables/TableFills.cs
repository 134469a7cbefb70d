/*
 * Position-addressed fill table. Its smart filter proposes Symbol when the text names a contract
 * as given or upper-cased, and OrderID when it is a positive number of an existing order. Type and
 * Active are always proposed.
 */
using TORLAFEN.API;
using System;
using System.Collections.Generic;

namespace TORLAFEN.DDE.Tables
{
    internal class TableFills : FilteredExtTable<Fill, FillList, FillsView>
    {
        public TableFills(string Name, string Filter)
            : base(Name, Filter, SmartFilter) { }
        internal static IEnumerable<string> SmartFilter(string Expression) {
            if (TORLAFENClient.Global.Contracts[Expression] != null || TORLAFENClient.Global.Contracts[Expression.ToUpper()] != null)
                yield return "Symbol";
            int id;
            if (Int32.TryParse(Expression, out id) && id > 0 && TORLAFENClient.Global.Orders[id] != null)
                yield return "OrderID";
            yield return "Type";
            yield return "Active";
        }
    }
}

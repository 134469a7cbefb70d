/*
 * Column set for fill tables, starting with ThisColumn. Most columns are given only a name.
 * OrderID supplies a selector that reads the fill's order ID, and Symbol is given a second string,
 * Contract.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.API;
using TORLAFEN.UI.View;
using System;

namespace TORLAFEN.DDE.Tables
{
    public class FillsView : ExtView<Fill>
    {
        public FillsView()
            : base(ThisColumn,
            new Column<int>("ID"),
            new Column<int>("OrderID", fill => fill.Order.ID),
            new Column<int>("Quantity"),
            new Column<double>("Price"),
            new Column<String>("Comments"),
            new Column<DateTime>("Timestamp"),
            new Column<Boolean>("Active"),
            new Column<double>("Commission"),
            new Column<TORLAFEN.Data.FillType>("Type"),
            new Column<Contract>("Symbol", "Contract"))
        { }
    }
}

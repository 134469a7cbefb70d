/*
 * Builds the DDE order view by adding order-specific columns to the standard order view and then
 * sorting the columns.
 */
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    public class OrderView : StandardOrderView
    {
        public OrderView()
        {
            // Adds columns for type, the pending-command flag (true while Commands.Pending is
            // set), total quantity, filled quantity, flags and ID. Filled quantity reads the
            // item's Fills member by name, then TotalQuantity on that fill list.
            AddColumns(
                new ExtView<AbstractOrderListItem>.Column<TORLAFEN.Data.OrderType>("Type", Singleton<CamelFormatter<TORLAFEN.Data.OrderType>>.Instance,
					x => x.Type),
                new ExtView<AbstractOrderListItem>.Column<bool>("Pending Command", Singleton<Formatter<bool>>.Instance, Order =>  Order.Commands.Pending != null),
                new ExtView<AbstractOrderListItem>.Column<int>("Total Qty", Singleton<Formatter<int>>.Instance, x => x.Quantity),
                new CompositeColumn<AbstractOrderListItem, API.FillList, int>("Filled Qty", Singleton<Formatter<int>>.Instance, new BRIRETO.Filtering.Fields.DynamicField<AbstractOrderListItem, API.FillList>("Fills"), new Column<API.FillList, int>("Filled", Singleton<Formatter<int>>.Instance, new BRIRETO.Filtering.Fields.DynamicField<API.FillList, int>("TotalQuantity")), string.Empty),
                new ExtView<AbstractOrderListItem>.Column<Data.OrderFlags>("Flags"),
                new ExtView<AbstractOrderListItem>.Column<int>("ID", x => x.ID));

            // Runs after all columns are added, so the sort covers them.
            SortColumnsFull();
        }
    }
}

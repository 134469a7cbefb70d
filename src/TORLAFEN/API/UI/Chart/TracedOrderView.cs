/*
 * Defines the three columns a traced order shows in the list: its ID, its text and its
 * expression's text, each read by a delegate.
 */
namespace TORLAFEN.API.UI.Chart
{
	using TORLAFEN.API.Bases;
	using TORLAFEN.UI.View;
	
	public class TracedOrderView: ExtView<TracedOrder>
	{
		public TracedOrderView(): base(ThisColumn, new IColumn<TracedOrder>[] {
			new Column<int>("ID", delegate(TracedOrder Order) { return Order.ID; }),
			new Column<string>("Order", delegate(TracedOrder Order) { return Order.ToString(); }),
			new Column<string>("Expression", delegate(TracedOrder Order) { return Order.Expression.Text; })
		})
		{}
	}
}

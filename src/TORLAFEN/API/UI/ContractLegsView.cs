/*
 * Sets up the legs grid with two columns, quantity and contract symbol, each read from a Leg by a
 * delegate.
 */
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;

namespace TORLAFEN.API.UI
{
	public class ContractLegsView : ExtView<Leg>
	{
		public ContractLegsView()
			: base()
		{
			AddColumns(
				new Column<int>("Qty", delegate (Leg leg){return leg.Quantity;}),
				new Column<string>("Symbol", delegate (Leg leg){return leg.Contract.Symbol;})
			);
		}
	}
}

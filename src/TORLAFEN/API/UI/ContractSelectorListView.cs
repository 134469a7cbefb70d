/*
 * Builds a list view for picking contracts by plugging empty list and view types into the generic
 * ExtListView, with the view supplying the columns. The view binds most columns by property name.
 * P/C uses a read callback instead, Strike uses a custom formatter, and Tick Size uses a custom
 * column.
 */
using TORLAFEN.UI.View;
using static TORLAFEN.API.UI.Global;

namespace TORLAFEN.API.UI
{
	public class ContractSelectorListView : ExtListView<Contract, ContractSelectorList, ContractSelectorView>
	{
		public ContractSelectorListView()
		{
		}
	}

	public class ContractSelectorList : ExtList<Contract>
	{
		public ContractSelectorList()
		{
		}
	}

	public class ContractSelectorView : ExtView<Contract>
	{
		private class StrikeFormatter : Formatter<float>
		{
			public override string Format(float item)
			{
				// A strike of 0 gives an empty cell instead of "0".
				if (item == 0.0f) return string.Empty;
				return item.ToString();
			}
		}

		private class TickColumn : Column<double>
		{
			public TickColumn() : base( "Tick Size", "TickSize" )
			{
			}

			public override string GetString(Contract item)
			{
				// Renders the tick size through the contract's price format and multiplier rather
				// than as a raw double.
				return Strings.PriceToString(item.PriceFormat, item.PriceMultiplier, item.TickSize, item.TickSize);
			}
		}

		private static string GetPutCall(Contract c)
		{
			// Options give "P" or "C". Any other contract gives an empty string.
			return c.IsOption ? (c.Put ? "P" : "C") : "";
		}

		private static Field<Contract, string>.ReadCallback PutCallReader = new Field<Contract, string>.ReadCallback(GetPutCall);

		public ContractSelectorView()
			: base( "Description", "Fraction", new IColumn<Contract>[] {
				new Column<string>( "Symbol", "DisplaySymbol" ),
				new Column<string>( "Expir", "ExpirationDate" ),
				new Column<string>( "P/C", PutCallReader ),
				new Column<float>( "Strike", "StrikePrice", new StrikeFormatter() ),
				new TickColumn(),
				new Column<string>( "Point Value", "PriceMultiplier" ),
				new Column<string>( "Market Mover", "InactiveReason" ),
				new Column<string>( "Contract ID", "ContractID" ),
			})
		{
		}
	}

}

/*
 * Column layout for showing base contracts: symbol, description, the enum name of the contract
 * kind, and the name of each contract's Exchange.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
	public class LookupBaseSymbolView : ExtView<BaseContract>
	{
		public LookupBaseSymbolView()
			: base(ThisColumn,
            new IColumn<BaseContract>[]
            {
                new Column<string>("Symbol"),
                new Column<string>("Description", "Name"),
                new Column<string>("Class", c=>Enum<TORLAFEN.Data.ContractKind>.GetName(c.ContractKind)),
                new Column<string>("Exchange", c=>c.Exchange.Name)
            }
        )
        { }
	}
}

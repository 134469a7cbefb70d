/*
 * Column layout for base contracts in the lookup drop-down: symbol, description, and class, where
 * class is the name of the contract's ContractKind; it has no exchange column.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
	public class LookupBaseSymbolDropDownView : ExtView<BaseContract>
	{
		public LookupBaseSymbolDropDownView()
			: base(ThisColumn,
              new IColumn<BaseContract>[]
              {
                  new Column<string>("Symbol"),
                  new Column<string>("Description", "Name"),
                  new Column<string>("Class", bc=>Enum<TORLAFEN.Data.ContractKind>.GetName(bc.ContractKind))
              }
          )
        { }
     }
}

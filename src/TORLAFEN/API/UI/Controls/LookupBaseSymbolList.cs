/*
 * Typed list of base contracts, plus a list view that shows such a list with
 * LookupBaseSymbolView's columns.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
	public class LookupBaseSymbolList : BaseExtList<BaseContract>
	{
		public LookupBaseSymbolList()
			: base()
		{ }
	}

	public class LookupBaseSymbolListView : ExtListView<BaseContract, LookupBaseSymbolList, LookupBaseSymbolView>
	{
		public LookupBaseSymbolListView()
			: base() 
		{}
	}
}

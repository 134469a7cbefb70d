/*
 * Defines the index, account name, lots and trader columns for allocation block items, colored by
 * validity.
 */
using System;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockItemsView : ExtView<AllocationBlockItem>
	{
		public AllocBlockItemsView()
			: base(Singleton<AllocBlockItemsColorer>.Instance)
		{
			// User shows an empty string when either the account or its trader is null.
			AddColumns(new Column<int>("#", "Index")
				, new Column<string>("Account Name", "Name")
				, new Column<int>("Lots")
				, new Column<string>("User", ab => ab.Account != null && ab.Account.Trader != null ? ab.Account.Trader.Name : ""));
        }
    }
}

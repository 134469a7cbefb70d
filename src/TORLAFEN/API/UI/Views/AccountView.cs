/*
 * Account grid columns: the clearing house, the account itself, the category read through the
 * account's trader and then the trader. Each value is shown by name through a named style.
 */
namespace TORLAFEN.API.UI.Views {
	using TORLAFEN.UI;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering.Fields;

	public class AccountView : ExtView<Account> {
		public AccountView()
			: base(
				Singleton<NamedStyle<Account>>.Instance,
				new Column<ClearingHouse>("CH", Singleton<NamedStyle<ClearingHouse>>.Instance),
				new Column<Account>("Account", Singleton<NamedStyle<Account>>.Instance, Singleton<ThisField<Account>>.Instance),
				new Column<TORLAFEN.API.Bases.NamedObject>("Category", Singleton<NamedStyle<TORLAFEN.API.Bases.NamedObject>>.Instance, new CompositeField<Account, Trader, TORLAFEN.API.Bases.NamedObject>("Trader", "Category")),
				new Column<Trader>(Singleton<NamedStyle<Trader>>.Instance)
			) { }
	}
}

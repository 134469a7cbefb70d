/*
 * Money column for balance rows. Values use the shared money style, except rows with no currency,
 * which the balance formats itself.
 */
namespace TORLAFEN.API.UI.Views {
	using TORLAFEN.UI;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering.Fields;

	public class AccountSummaryColumn : Column<Balance, double> {
		private static MoneyStyle MoneyStyle = Singleton<MoneyStyle>.Instance;
		public AccountSummaryColumn(string Title, Field<Balance, double> field, bool visibleByDefault)
			: base(Title, MoneyStyle, field, visibleByDefault) { }
		public AccountSummaryColumn(string Title, Field<Balance, double> field)
			: base(Title, MoneyStyle, field) { }
		public AccountSummaryColumn(string Title, Field<Balance, double>.ReadCallback field, bool visibleByDefault)
			: base(Title, MoneyStyle, field, visibleByDefault) { }
		public AccountSummaryColumn(string Title, Field<Balance, double>.ReadCallback field)
			: base(Title, MoneyStyle, field) { }

		public override string GetString(Balance item) {
			// A null item falls through to the base formatting. Only a non-null balance without a
			// currency uses its own MoneyToString on this column's value.
			if (item != null && item.Currency == null)
				return item.MoneyToString(this[item]);
			return base.GetString(item);
		}
	}
}

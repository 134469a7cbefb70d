/*
 * Builds a balance summary grid from one row per balance. A header column names each row, blank
 * spacer columns titled "Profit/Loss" and "Balance" head the two column groups, and a Rate column
 * comes last. The constructor flag picks either the smaller FX P/L and balance column sets or the
 * fuller ones.
 */
namespace TORLAFEN.API.UI.Views
{
    using TORLAFEN.API.UI.Panels.AccountSummary;
	using TORLAFEN.UI;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering.Fields;

	public class AccountSummaryBaseView : ExtView<Balance>
	{
		/// <summary>
		/// The public constructor passes true, so it always uses the FX column sets.
		/// </summary>
		public AccountSummaryBaseView() : this(true) { }

		protected AccountSummaryBaseView(bool excludeFutures)
		{
			this.DefaultColumn = Singleton<HeaderColumn>.Instance;
			this.AddColumns(new EmptyColumn("Profit/Loss"));
            AddView(ThisColumn, excludeFutures ? (ExtView<Balance>)Singleton<PLViewFX>.Instance : Singleton<PLView>.Instance);
			this.AddColumns(new EmptyColumn(""));
            this.AddColumns(new EmptyColumn("Balance"));
            AddView(ThisColumn, excludeFutures ? (ExtView<Balance>)Singleton<BalanceSummaryViewFX>.Instance : Singleton<BalanceSummaryView>.Instance);
            this.Columns.Add(new Column<double>("Rate", new StringFormatter<double>("#.####"), new Field<Balance, double>.ReadCallback(delegate(Balance bal)
            {
                if (bal.Currency == null)
                    return 0;
                // The currency's price over the account's base currency price, e.g. 1.10 / 1.00 =
                // 1.1. With no account the divisor is 1, and a balance with no currency shows 0.
                return bal.Currency.CurrentPrice / (bal.Account != null ? bal.Account.BaseCurrency.CurrentPrice : 1);
            }), false));
		}

		public class HeaderColumn : AccountSummaryHeaderColumn<Balance>
		{
			public override string GetString(Balance item) {
				// A total-balance row shows a localized "Total" unless several asset classes are
				// present, in which case it shows the row's Spec.
				if (IsTotalBalance(item)) {
					if (!AssetClassConditions.MultiAssetEnvironment)
						return Resources.Localize("Total");
					return item.Spec;
				}
				return item.Currency.Name;
			}
		}

		public class EmptyColumn : Column<Balance, string>
		{
			public EmptyColumn(string Title) : base(Title, new ColumnStyle<string>(), new ConstantField<Balance, string>("")) { }
		}
	}
}

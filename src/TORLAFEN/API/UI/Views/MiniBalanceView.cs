/*
 * Compact balance grid of realized, open and settle P/L, OTE, cash and net liquidation value, all
 * in the shared money style. Some columns read named properties and others use delegates.
 */
namespace TORLAFEN.API.UI.Views {
	using TORLAFEN.UI;
	using TORLAFEN.UI.View;
	using BRIRETO.Filtering.Fields;

	public class MiniBalanceView : ExtView<Balance> {

		/// <summary>
		/// Held in a static field so that every column shares one style instance.
		/// </summary>
		private static MoneyStyle MoneyStyle = Singleton<MoneyStyle>.Instance;

		public MiniBalanceView()
			: base(ThisColumn,
				new Column<double>("Realized P/L", MoneyStyle, "RealizedPnL"),
				new Column<double>("Open P/L", MoneyStyle, "OpenPnL"),
				new Column<double>("Settle P/L", MoneyStyle, "SettlePnL"),
				new Column<double>("OTE", MoneyStyle, "NetLiquidatingValue"),
				new Column<double>("Cash", MoneyStyle, delegate(Balance bal) { return bal.Cash; }),
				new Column<double>("Net Liq", MoneyStyle, delegate(Balance bal) { return bal.NetLiq; })) { }
	}
}

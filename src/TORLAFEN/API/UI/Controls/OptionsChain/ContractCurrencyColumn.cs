/*
 * A double-valued contract column whose text is a money string in the contract's currency.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.Bases;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	internal class ContractCurrencyColumn : Column<Contract, double>
	{
		public ContractCurrencyColumn(string title, Field<Contract, double>.ReadCallback field)
			: base(
				title,
				Column<Contract, double>.DefaultStyle,
				field)
		{ }

		public override string GetString(Contract item)
		{
			// A contract with no Currency is formatted with an empty currency name.
			return Strings.MoneyToString(item.Currency?.Name ?? string.Empty, (double) this[item]);
		}
	}
}

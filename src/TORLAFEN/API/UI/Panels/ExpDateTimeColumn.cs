/*
 * Options-chain column headed "Exp." in the default style; each contract's cell value comes from
 * calling the supplied creator delegate.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Controls.OptionsChain;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Panels
{
	internal class ExpDateTimeColumn: Column<Contract, ExpDateTime>
	{
		public ExpDateTimeColumn(MyFunc<Contract, ExpDateTime> creator)
			: base("Exp.", DefaultStyle, new DelegateField<Contract, ExpDateTime>(c => creator(c)))
		{
		}
	}
}

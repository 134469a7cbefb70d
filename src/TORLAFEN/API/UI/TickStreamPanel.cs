/*
 * Tick stream panel that accepts every contract kind; Execute opens it for a given contract.
 */
using System.Windows.Forms;
using TORLAFEN.UI.Layout;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	[BusinessPanel("Tick Stream", MultipleMode = MultipleMode.Multiple)]
	public class TickStreamPanel : TickStreamBasePanel
	{
		#region Constructors

		public TickStreamPanel()
			: base(Enum<ContractKind>.GetValues())
		{
		}

		#endregion

		#region Methods

		public static void Execute(Contract contract)
		{
			Execute<TickStreamPanel>(contract);
		}

		#endregion
	}
}

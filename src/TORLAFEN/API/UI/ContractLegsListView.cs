using System.Windows.Forms;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	/// <remarks>
	/// This user control is for the list view of the contract legs.
	/// </remarks>
	public class ContractLegsListView : ExtListView<Leg, ContractLegsList, ContractLegsView>
	{
		/// <summary>
		/// The list view only binds the leg list and view types together; it adds no behaviour of
		/// its own.
		/// </summary>
		public ContractLegsListView()
		{ }
	}
}

using TORLAFEN.Data;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
	/// <summary>
	/// How an OSO ticket's linked orders stand to each other once the main order fills: each on its
	/// own, or cancelling each other as OCO.
	/// </summary>
	public class OrderGroupingMethodCombo : EnumExtCombo<OSOGroupingMethod>
	{
	}
}

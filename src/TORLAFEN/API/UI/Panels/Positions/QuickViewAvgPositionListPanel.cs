/*
 * Positions panel base that binds the quick-view panel to a mixed position list view.
 */
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.API.UI.Panels.Positions;

namespace TORLAFEN.API.UI.Panels.Positions
{
	public class QuickViewAvgPositionListPanel: QuickViewPanel<MixedPositionListView>
	{
	}
}

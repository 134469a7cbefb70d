using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// A quick-view panel over DetailedPositionListView; everything comes from the base class.
    /// </summary>
    public class qvDetailedPositionListPanel : QuickViewPanel<DetailedPositionListView>
    {
    }
}

using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
    /// <summary>
    /// The average positions of the selected account.
    /// </summary>
    public class AvgPositionListView : ExtListView<IPositionWrapper, AccountPositionList, AvgPositionView>
    {
    }

    /// <summary>
    /// The detailed positions (one a fill) of the selected account.
    /// </summary>
    public class DetailedPositionListView : ExtListView<IPositionWrapper, DetailedPositionList, DetailedPositionView>
    {
    }
}

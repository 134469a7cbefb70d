/*
 * Shows a MixedPositionList as a tree list view whose rows are position wrappers drawn through
 * AvgPositionView.
 */
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.UI.ExtListView;

namespace TORLAFEN.API.UI.Panels.Positions
{
    public class MixedPositionListView : TreeListView<IPositionWrapper, MixedPositionList, Views.AvgPositionView>
    {
        public MixedPositionListView()
        {
            // always show custom selected color
            CustomColor = CustomColor.Always;
        }
    }
}

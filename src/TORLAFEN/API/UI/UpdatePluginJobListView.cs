/*
 * Single-selection list of plugin update jobs that shows a job's description as a tooltip while
 * the mouse hovers over its second column.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
    public class UpdatePluginJobListView : ExtEditableListView<UpdateJob, UpdateJobList, UpdatePluginJobView>
    {
        readonly ToolTip _toolTip = new ToolTip();


        public UpdatePluginJobListView()
        {
            MultiSelect = false;
        }


        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            var hit = HitTest(PointToClient(Control.MousePosition));
            // Subitem index 1 is the second column; hovering anywhere else clears the tooltip with
            // an empty string.
            if ((hit.SubItem != null) && (hit.Item.SubItems.IndexOf(hit.SubItem) == 1))
            {
                // The list item index is used to look up the matching job in List.
                _toolTip.SetToolTip(this, base.List[hit.Item.Index].Description);
            }
            else
            {
                _toolTip.SetToolTip(this, "");
            }
        }
    }
}

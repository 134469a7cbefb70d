/*
 * List view of update jobs that can be made read-only and that shows a job's description as a
 * tooltip over its first column.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class UpdateJobListView : ExtEditableListView<UpdateJob, UpdateJobList, UpdateJobView>
	{
		readonly ToolTip _toolTip = new ToolTip();

		public UpdateJobListView()
		{
			MultiSelect = false;
		}

		public bool ReadOnly
		{
			get; set;
		}

		protected override void WndProc(ref Message m)
		{
			if(ReadOnly)
			{
				// Mouse and keyboard commands (which causes checkbox change).
				// Don't let these through
				if(m.Msg == 0x201 || m.Msg == 0x100 || m.Msg == 0x204)
				{
					// Focus is taken before the message is dropped, so a click still moves focus
					// here while the checkbox stays as it was.
					Focus();
					return;
				}
			}
			base.WndProc(ref m);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);

			var info = HitTest(PointToClient(MousePosition));

			// Only the first subitem shows the description, and hovering anywhere else clears the
			// tooltip. The row index is used directly as the index into List.
			if(null != info.SubItem &&  0 == info.Item.SubItems.IndexOf(info.SubItem))
			{
				_toolTip.SetToolTip(this, List[info.Item.Index].Description);
			}
			else
			{
				_toolTip.SetToolTip(this, "");
			}
		}
	}
}

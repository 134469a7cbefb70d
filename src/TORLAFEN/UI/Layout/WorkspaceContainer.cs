using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// The docking area of the main form: it holds the root of the docked layout tree. A control
	/// dropped on it while it is empty fills it.
	/// </summary>
	public class WorkspaceContainer : Panel, IDockingContainer
	{
		private readonly DockSiteList _sites = new DockSiteList();

		public WorkspaceContainer()
		{
			_sites.Add(new EmptySite(this));
		}

		public DockSiteList DockSites
		{
			get { return _sites; }
		}

		System.Drawing.Rectangle IDockingContainer.ClientRectangle
		{
			get { return ClientRectangle; }
		}

		private class EmptySite : DockSite
		{
			public EmptySite(Control owner) : base(owner, DockPlace.Tab, 1, 0)
			{
			}

			public override bool IsAllowable(Control dp)
			{
				return _Owner.Controls.Count == 0 && base.IsAllowable(dp);
			}

			public override void DoDock(Control panel)
			{
				panel.Dock = DockStyle.Fill;
				panel.Parent = _Owner;
				panel.Visible = true;
			}
		}
	}
}

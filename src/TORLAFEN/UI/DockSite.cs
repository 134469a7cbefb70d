using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A place on a docking container where a dragged control can be dropped: a strip DockWidth
	/// wide along one side (the control is split in there, taking Ratio of the room) or the whole
	/// area (Tab: the control becomes a tab beside the owner).
	/// </summary>
	public class DockSite
	{
		protected readonly Control _Owner;
		public readonly DockPlace Place;
		public double Ratio = 0.5;
		public int DockWidth = 20;

		public DockSite(Control owner, DockPlace place)
		{
			_Owner = owner;
			Place = place;
		}

		public DockSite(Control owner, DockPlace place, double ratio, int width)
			: this(owner, place)
		{
			Ratio = ratio;
			DockWidth = width;
		}

		public Control Owner
		{
			get { return _Owner; }
		}

		public Rectangle ClientRectangle
		{
			get { return (_Owner as IDockingContainer)?.ClientRectangle ?? _Owner.ClientRectangle; }
		}

		/// <summary>
		/// Client coordinates of the owner where a drop goes to this site.
		/// </summary>
		public virtual Rectangle SensitiveRectangle
		{
			get
			{
				var r = ClientRectangle;
				switch (Place)
				{
					case DockPlace.Left: r.Width = DockWidth; break;
					case DockPlace.Right: r.X = r.Right - DockWidth; r.Width = DockWidth; break;
					case DockPlace.Top: r.Height = DockWidth; break;
					case DockPlace.Bottom: r.Y = r.Bottom - DockWidth; r.Height = DockWidth; break;
					case DockPlace.Tab: r.Inflate(-DockWidth, -DockWidth); break;
				}
				return r;
			}
		}

		/// <summary>
		/// A control can't be docked onto itself or onto a control inside it.
		/// </summary>
		public virtual bool IsAllowable(Control dp)
		{
			for (Control c = _Owner; c != null; c = c.Parent)
				if (c == dp) return false;
			return true;
		}

		/// <summary>
		/// Puts the owner and panel into a new split (Left..Bottom) or tab container (Tab) standing
		/// where the owner stood.
		/// </summary>
		public virtual void DoDock(Control panel)
		{
			Control parent = _Owner.Parent;
			var bounds = _Owner.Bounds;
			DockStyle dock = _Owner.Dock;
			int index = parent != null ? parent.Controls.GetChildIndex(_Owner) : 0;
			Control result;
			if (Place == DockPlace.Tab)
			{
				var tabs = new DockTabContainer();
				tabs.Bounds = bounds;
				_Owner.Parent = null;
				tabs.AddPage(_Owner);
				tabs.AddPage(panel);
				result = tabs;
			}
			else
			{
				SplitContainer sc = Place == DockPlace.Left || Place == DockPlace.Right ? (SplitContainer)new HSplit() : new VSplit();
				bool first = Place == DockPlace.Left || Place == DockPlace.Top;
				sc.Bounds = bounds;
				sc.Ratio = first ? Ratio : 1 - Ratio;
				_Owner.Parent = null;
				if (first) { sc.One = panel; sc.Two = _Owner; }
				else { sc.One = _Owner; sc.Two = panel; }
				result = sc;
			}
			_Owner.Dock = DockStyle.Fill;
			panel.Dock = DockStyle.Fill;
			panel.Visible = true;
			result.Dock = dock;
			if (parent is SplitterPanel || parent is TabPage)
				parent.Controls.Add(result);
			else if (parent != null)
			{
				parent.Controls.Add(result);
				parent.Controls.SetChildIndex(result, index);
			}
		}
	}
}

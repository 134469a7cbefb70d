using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// Moves docked controls: dragging one (while AllowDrag) drops it on the dock site under the
	/// mouse, or floats it in a new DockForm; Undock takes a control out of the layout.
	/// </summary>
	public class DockManager
	{
		public static DockManager Instance
		{
			get { return Singleton<DockManager>.Instance; }
		}

		public bool AllowDrag;

		private Control _dragged;
		private Point _start;
		private Timer _timer;

		/// <summary>
		/// Follows the mouse until the left button is released; a release further than the drag
		/// size from the start drops the control there.
		/// </summary>
		public void StartDragging(Control control, int x, int y)
		{
			if (control == null) return;
			_dragged = control;
			_start = new Point(x, y);
			if (_timer == null)
			{
				_timer = new Timer { Interval = 50 };
				_timer.Tick += Timer_Tick;
			}
			_timer.Start();
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if ((Control.MouseButtons & MouseButtons.Left) != 0) return;
			_timer.Stop();
			var control = _dragged;
			_dragged = null;
			var pt = Control.MousePosition;
			var drag = SystemInformation.DragSize;
			if (Math.Abs(pt.X - _start.X) <= drag.Width && Math.Abs(pt.Y - _start.Y) <= drag.Height) return;
			Drop(control, pt);
		}

		/// <summary>
		/// Docks control on the site under the screen point, or floats it there when there is none.
		/// </summary>
		public void Drop(Control control, Point screenPoint)
		{
			var site = FindSite(control, screenPoint);
			Form oldForm = control.FindForm();
			if (site != null)
			{
				Undock(control, true);
				site.DoDock(control);
			}
			else
			{
				var size = control.Size;
				Undock(control, false);
				var form = control.FindForm();
				if (form != null) form.Location = screenPoint;
			}
			CloseIfEmpty(oldForm);
		}

		private DockSite FindSite(Control control, Point screenPoint)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (!form.Visible || !form.Bounds.Contains(screenPoint)) continue;
				var site = FindSite(form, control, screenPoint);
				if (site != null) return site;
			}
			return null;
		}

		private static DockSite FindSite(Control root, Control control, Point screenPoint)
		{
			if (root == control || !root.Visible) return null;
			foreach (Control child in root.Controls)
			{
				var site = FindSite(child, control, screenPoint);
				if (site != null) return site;
			}
			var container = root as IDockingContainer;
			if (container == null) return null;
			var pt = root.PointToClient(screenPoint);
			foreach (var site in container.DockSites)
				if (site.SensitiveRectangle.Contains(pt) && site.IsAllowable(control))
					return site;
			return null;
		}

		/// <summary>
		/// Takes the control (or the content of a tab page) out of its place: a split keeps its
		/// other half in its place, a tab container with one page left gives way to that page.
		/// hide leaves it out of every form; otherwise it floats in a new DockForm.
		/// </summary>
		public void Undock(Control control, bool hide)
		{
			if (control is DockTabPage) control = ((DockTabPage)control).Contained;
			if (control == null) return;
			var size = control.Size;
			Control parent = control.Parent;
			if (parent is DockTabPage)
			{
				var page = (DockTabPage)parent;
				var tabs = page.TabControl;
				page.Contained = null;
				((TabControl)tabs).TabPages.Remove(page);
				page.Dispose();
				Collapse(tabs.DockContainer);
			}
			else if (parent is SplitterPanel || parent is Panel && parent.Parent is SplitContainer)
			{
				var split = (SplitContainer)parent.Parent;
				control.Parent = null;
				Control other = split.One ?? split.Two;
				Replace(split, other);
			}
			else if (parent is ChainControl)
			{
				control.Parent = null;
				Collapse(parent.Parent as DockTabContainer);
			}
			else if (parent != null)
			{
				var form = parent as DockForm;
				control.Parent = null;
				if (form != null) form.Close();
			}
			if (!hide)
			{
				var form = new DockForm { Contained = control };
				form.ClientSize = size;
				form.Show();
			}
		}

		/// <summary>
		/// A tab container with a single page left is replaced by that page, an empty one removed.
		/// </summary>
		private static void Collapse(DockTabContainer tabs)
		{
			if (tabs == null || tabs.PageCount > 1) return;
			Control last = null;
			foreach (var c in tabs.TabPages) last = c;
			if (last != null) last.Parent = null;
			Replace(tabs, last);
		}

		private static void Replace(Control old, Control with)
		{
			Control parent = old.Parent;
			var dock = old.Dock;
			old.Parent = null;
			if (with != null)
			{
				with.Parent = null;
				with.Dock = dock;
				if (parent != null) parent.Controls.Add(with);
			}
			old.Dispose();
			if (parent is DockForm && with == null) ((Form)parent).Close();
		}

		private static void CloseIfEmpty(Form form)
		{
			var dockForm = form as DockForm;
			if (dockForm != null && !dockForm.IsDisposed && dockForm.Contained == null) dockForm.Close();
		}
	}
}

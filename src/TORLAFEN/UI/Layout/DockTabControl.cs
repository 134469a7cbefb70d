/*
 * A WinForms tab control with tabs along the bottom that hosts docked controls, one per
 * DockTabPage. AddPage wraps a control in a page, then refreshes the parent DockTabContainer's
 * caption, the minimum size and whether drops are accepted. Selection changes copy the selected
 * panel's header into the parent container and move focus to that panel. A right-click menu acts
 * on the tab under the pointer and can close, undock, reorder or rename it. When visual styles are
 * supported, tabs are owner-drawn and a one-second timer repaints them so hot pages blink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace TORLAFEN.UI.Layout {

	public class DockTabControl : TabControl, ITabbedControl, IUpdateMinSize, IDockingContainer {

		#region: Fields.
		/// <summary>
		/// Shown on right-click; its items are enabled or hidden by UpdateMenu each time it opens.
		/// </summary>
		private readonly ContextMenuStrip cmPage = new ContextMenuStrip();
		/// <summary>
		/// Drives the blinking of hot tabs; it is started only when visual styles are supported and
		/// stops itself once no hosted container reports Hot.
		/// </summary>
		private readonly Timer timerHot = new Timer();
		private ToolStripItem miHide;
		private ToolStripItem miUndock;
		private ToolStripItem miLeft;
		private ToolStripItem miRight;
		private ToolStripItem miRename;
		private DockSiteList _Sites = new DockSiteList();
		/// <summary>
		/// Set after UpdateHeaderText has recomputed the minimum size on a created control, and
		/// cleared while the control is not created, so the first header update after creation
		/// still recomputes it.
		/// </summary>
		private bool _updated = false;
		#endregion: Fields.

		#region: Constructors and Destructors.

		public DockTabControl() {
			this.Alignment = TabAlignment.Bottom;
			this.Appearance = TabAppearance.Normal;

			// This single DockSiteTab makes the bottom strip of this control a docking target.
			this.DockSites.Add(new DockSiteTab(this));

			// The items are created without text; UpdateMenuItemsText labels them just below.
			this.miHide = this.cmPage.Items.Add(null, null, this.Menu_Hide);
			this.miUndock = this.cmPage.Items.Add(null, null, this.Menu_Undock);
			this.miLeft = this.cmPage.Items.Add(null, null, this.Menu_MoveLeft);
			this.miRight = this.cmPage.Items.Add(null, null, this.Menu_MoveRight);
			this.miRename = this.cmPage.Items.Add(null, null, this.Menu_Rename);
			this.UpdateMenuItemsText(null);

			this.cmPage.Opening += this.cmPage_Opening;

			// Owner drawing is enabled only when TabRenderer can be used; otherwise the stock tab
			// drawing is kept and the timer stays off.
			if (VisualStyleRenderer.IsSupported) {
				this.timerHot.Enabled = true;
				this.timerHot.Interval = 1000;
				this.timerHot.Tick += this.timerHot_Tick;
				this.DrawMode = TabDrawMode.OwnerDrawFixed;
			}
		}
		#endregion: Constructors and Destructors.

		#region: Overrides.

		/// <summary>
		/// The culture argument is not read; every label comes from Resources.Localize.
		/// </summary>
		private void UpdateMenuItemsText(System.Globalization.CultureInfo culture = null) {
			this.miHide.Text = Resources.Localize("Close");
			this.miUndock.Text = Resources.Localize("Undock");
			this.miLeft.Text = Resources.Localize("Move to Left");
			this.miRight.Text = Resources.Localize("Move to Right");
			this.miRename.Text = Resources.Localize("Rename");
		}
		protected override void OnCreateControl() {
			base.OnCreateControl();

			// Each tab is selected in turn so that its page loads, and then the earlier index is
			// restored.
			int i = this.SelectedIndex; // preserve selection.
			for (int n = 0; n < base.TabPages.Count; n++) {
				this.SelectedIndex = n; // select the tab to force the control to load.
			}

			this.SelectedIndex = i;
		}

		private void cmPage_Opening(object sender, CancelEventArgs e) {
			this.UpdateMenu();
		}

		private void timerHot_Tick(object sender, EventArgs e) {
			this.Invalidate();
			// The timer keeps running only while at least one hosted DockContainer's BasePanel is
			// Hot; the Invalidate above still gives one last repaint.
			this.timerHot.Enabled = this.TabPages.Any(c => c is DockContainer && ((DockContainer)c).BasePanel.Hot);
		}

		/// <summary>
		/// Padding and margin are zeroed so the control fills its page; the header, minimum size,
		/// header visibility and drop state are refreshed afterwards because each depends on the
		/// new page being in the collection.
		/// </summary>
		public void AddPage(Control control) {
			control.Padding = new Padding(0);
			control.Margin = new Padding(0);
			var page = new DockTabPage();
			page.Contained = control;
			base.TabPages.Add(page); // Add 1st to fire tabhandle event.
			control.Visible = true;
			this.UpdateHeaderText();
			this.UpdateMinSize();
			if (this.DockContainer != null)
				this.DockContainer.UpdateHeaderVisibility();
			this.UpdateAllowDrop();
		}

		/// <summary>
		/// Drops are accepted if any hosted control, its DockContainer or that container's
		/// BasePanel allows them; with no pages the result is false.
		/// </summary>
		private void UpdateAllowDrop() {
			var allowDrop = false;
			foreach (Control item in this.TabPages) {
				allowDrop = allowDrop || item.AllowDrop;
				if (item is DockContainer) {
					allowDrop = allowDrop || ((DockContainer)item).AllowDrop || (((DockContainer)item).BasePanel != null) && ((DockContainer)item).BasePanel.AllowDrop;
				}
			}
			this.AllowDrop = allowDrop;
		}

		/// <summary>
		/// Hovering over a tab during a drag selects that tab. The drop effect comes from the tab's
		/// panel through IManualDropView; tabs without such a panel, and points off the tabs, get
		/// None.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent) {
			var loc = this.PointToClient(new Point(drgevent.X, drgevent.Y));
			var page = this.GetTabPageAt(loc);
			if (page != null) {
				var container = page.Contained as DockContainer;
				var item = container != null ? container.BasePanel as IManualDropView : null;
				if (item != null) {
					drgevent.Effect = item.GetAllowedDropEffects(drgevent);
				} else {
					drgevent.Effect = DragDropEffects.None;
				}
				if (page != this.SelectedTab) {
					this.SelectedTab = page;
				}
			} else {
				drgevent.Effect = DragDropEffects.None;
			}
		}

		protected override void OnDragDrop(DragEventArgs drgevent) {
			var loc = this.PointToClient(new Point(drgevent.X, drgevent.Y));
			var page = this.GetTabPageAt(loc);
			if (page != null) {
				var container = page.Contained as DockContainer;
				var item = container != null ? container.BasePanel as IManualDropView : null;
				// The panel receives a copy of the data, key state and effects, but its
				// coordinates are -1, -1 instead of the drop point.
				var e = new DragEventArgs(drgevent.Data, drgevent.KeyState, -1, -1, drgevent.AllowedEffect, drgevent.Effect);
				if (item != null) {
					item.DoManualDrop(e);
				}
			}
			base.OnDragDrop(drgevent);
		}

		/// <summary>
		/// Null when the parent is not a DockTabContainer; UpdateHeaderText writes the caption
		/// through this property.
		/// </summary>
		public new DockTabContainer DockContainer { get { return this.Parent as DockTabContainer; } }

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);

			// A left press starts dragging the selected page's content from the press point, in
			// screen coordinates.
			if (DockManager.Instance.AllowDrag && e.Button == MouseButtons.Left) {
				var pt = this.PointToScreen(new Point(e.X, e.Y));
				DockManager.Instance.StartDragging(((DockTabPage)this.SelectedTab).Contained, pt.X, pt.Y);
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e) {
			DockTabPage page = (DockTabPage)base.TabPages[e.Index];
			var isHot = page.Hot;
			var textBounds = e.Bounds;
			// The bounds move 3 pixels up and left and grow by 3; for example, a tab at
			// (10,20,80,18) is drawn at (7,17,83,21).
			textBounds.Offset(-3, -3);
			textBounds.Width += 3;
			textBounds.Height += 3;

			try {
				// A hot page is drawn as selected on even UTC seconds and as normal on odd ones,
				// so the one-second timer makes it blink.
				var state = ((e.State & DrawItemState.Selected) != 0 || isHot && (DateTime.UtcNow.Second % 2 == 0)) ? TabItemState.Selected : TabItemState.Normal;

				TabRenderer.DrawTabItem(e.Graphics, textBounds, page.Text, e.Font, false, state);

			} catch {
				// If theme drawing throws, the caption is drawn as plain text in the default
				// colour.
				TextRenderer.DrawText(e.Graphics, page.Text, e.Font, textBounds, Control.DefaultForeColor);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Right) {
				this.cmPage.Show(this, e.Location);
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged(e);
			this.UpdateHeaderText();
			var page = this.SelectedTab as DockTabPage;
			if (page != null) {
				ViewManager.Manager.UpdateHiddenMenus(page.Contained, false);
				if (page.BasePanel != null) {
					page.BasePanel.Focus();
				}
			}
			// Every selection change stops the blinking; BecameHot starts it again.
			this.timerHot.Enabled = false;
		}

		/// <summary>
		/// Shows the selected panel's HeaderText as the parent container's caption, or the page
		/// text when the page holds no DockContainer; does nothing when no tab is selected.
		/// </summary>
		public void UpdateHeaderText() {

			var page = this.SelectedTab as DockTabPage;
			if (page != null) {
				if (page.BasePanel != null) {
					this.DockContainer.Text = page.BasePanel.HeaderText;
				} else {
					this.DockContainer.Text = page.Text;
				}
				if (this.Created) {
					if (!_updated) {
						this.UpdateMinSize();
						_updated = true;
					}
				} else {
					_updated = false;
				}
			}
		}

		void Menu_MoveLeft(object sender, EventArgs e) {
			// Swap exchanges the contents and captions of the two pages, so the index is moved to
			// follow the content. UpdateMenu enables this item only when SelectedIndex is above 0.
			this.Swap(this.SelectedTab, base.TabPages[this.SelectedIndex - 1]);
			this.SelectedIndex--;
		}

		void Menu_MoveRight(object sender, EventArgs e) {
			this.Swap(this.SelectedTab, base.TabPages[this.SelectedIndex + 1]);
			this.SelectedIndex++;
		}

		void Menu_Undock(object sender, EventArgs e) {
			// Passes false here, whereas Menu_Hide passes true and then closes the panel.
			DockManager.Instance.Undock(this.SelectedTab, false);
			this.UpdateAllowDrop();
		}

		void Menu_Hide(object sender, EventArgs e) {
			var cancelArgs = new CancelEventArgs();
			var page = this.SelectedTab as DockTabPage;
			if (page != null) {
				var panel = page.BasePanel;
				if (panel != null) {
					// The panel can veto closing by setting Cancel. Pages that have no BasePanel
					// cannot be closed from this menu.
					panel.OnClosing(cancelArgs);
					if (!cancelArgs.Cancel) {
						DockManager.Instance.Undock(this.SelectedTab, true);
						panel.Close(true);
						this.UpdateAllowDrop();
					}
				}
			}
		}

		void Menu_Rename(object sender, EventArgs e) {
			var page = this.SelectedTab as DockTabPage;
			if (page != null) {
				if (page.BasePanel != null && page.BasePanel.AllowTabHeaderRename) {
					// A true result means the panel handled the renaming itself, so no input box
					// is shown.
					if (page.BasePanel.OnTabHeaderRenaming(page.BasePanel.CustomTabHeaderForRename)) {
						return;
					}

					string header = InputBox.ExecuteLocalized("Rename tab header", "Text", page.BasePanel.CustomTabHeaderForRename);
					if (!string.IsNullOrEmpty(header)) {
						page.BasePanel.OnTabHeaderRenamed(header);
						// An empty result leaves the header unchanged; otherwise the text is
						// stored both as the panel's TabHeader and as the page caption.
						page.Text = page.BasePanel.TabHeader = header;
					}
				}
			}
		}

		/// <summary>
		/// Uses the same test as Menu_Rename, and decides whether the Rename item is shown.
		/// </summary>
		private bool AllowRename {
			get {
				var page = this.SelectedTab as DockTabPage;
				if (page != null) {
					if (page.BasePanel != null && page.BasePanel.AllowTabHeaderRename) {
						return true;
					} else {
						return false;
					}
				} else {
					return false;
				}
			}
		}

		/// <summary>
		/// Moves the first child of each page into the other page and swaps the captions, leaving
		/// the TabPage objects where they are; both pages need at least one child. The captions are
		/// set after the reparenting, which fires the pages' own text refresh.
		/// </summary>
		void Swap(TabPage one, TabPage two) {
			var aText = one.Text;
			var bText = two.Text;
			var a = one.Controls[0];
			var b = two.Controls[0];
			a.Parent = null;
			b.Parent = null;
			a.Parent = two;
			b.Parent = one;
			one.Text = bText;
			two.Text = aText;
		}

		#endregion: Overrides.

		#region: Menu.

		/// <summary>
		/// Selects the tab under the pointer so that every menu action targets it; a right-click
		/// off the tabs keeps the selection and disables Close and Undock.
		/// </summary>
		void UpdateMenu() {
			bool tabHit = false;
			for (int i = 0; i < base.TabPages.Count; i++) {
				// Because the assignment is inside the condition, tabHit stays true only when the
				// loop breaks on a hit.
				if (tabHit = this.RectangleToScreen(this.GetTabRect(i)).Contains(MousePosition)) {
					this.SelectedIndex = i;
					break;
				}
			}
			this.miHide.Enabled = this.miUndock.Enabled = tabHit;
			this.miLeft.Enabled = tabHit && this.SelectedIndex > 0;
			// For example, with 3 tabs and the pointer on index 2, Move to Left is enabled and
			// Move to Right is disabled.
			this.miRight.Enabled = tabHit && this.SelectedIndex < base.TabPages.Count - 1;
			this.miRename.Visible = tabHit && this.AllowRename;
		}

		#endregion: Menu.

		#region: Public, easy interfaces.

		public DockSiteList DockSites { get { return this._Sites; } }

		private class DockSiteTab : DockSiteTabBase {

			public DockSiteTab(DockTabControl Owner)
				: base(Owner) {
			}

			public override bool IsAllowable(Control dp) {
				// Rejects a panel already hosted by one of this control's pages, so it cannot be
				// docked onto its own tab control.
				return base.IsAllowable(dp) && this._Owner.Controls.IndexOf(dp.Parent) == -1;
			}

			public override Rectangle SensitiveRectangle {
				get {
					var r = this.ClientRectangle;
					// The sensitive area is the bottom strip, DockWidth tall; for example, a
					// client height of 200 and a DockWidth of 20 give Y = 180 and a height of 20.
					r.Y = r.Y + r.Height - this.DockWidth;
					r.Height = this.DockWidth;
					return r;
				}
			}
		}

		public Control SelectedControl {
			get {
				if (this.SelectedTab != null) {
					return ((DockTabPage)this.SelectedTab).Contained;
				}
				return null;
			}
		}

		/// <summary>
		/// Hides TabControl.TabPages and yields the hosted controls, skipping empty pages. Inside
		/// this class, this.TabPages means this sequence and base.TabPages the page collection.
		/// Every page must be a DockTabPage, or the cast in the loop throws.
		/// </summary>
		public IEnumerable<Control> TabPages {
			get {
				foreach (DockTabPage page in ((TabControl)this).TabPages) {
					if (page.Contained != null) {
						yield return page.Contained;
					}
				}
			}
		}
		public int PageCount { get { return this.TabCount; } }

		/// <summary>
		/// Takes client coordinates and returns the first page whose tab rectangle contains the
		/// point, or null.
		/// </summary>
		public DockTabPage GetTabPageAt(Point pt) {
			DockTabPage tp = null;
			for (int i = 0; i < base.TabPages.Count; i++) {
				if (this.GetTabRect(i).Contains(pt)) {
					tp = (DockTabPage)base.TabPages[i];
					break;
				}
			}
			return tp;
		}

		/// <summary>
		/// Takes the largest minimum width and height among the hosted controls, then adds both
		/// borders, 5 pixels and the tab strip height. For example, content of 100x80 with 1-pixel
		/// borders and 20-pixel tabs gives 102x107. The size is assigned only when a tab is
		/// selected, but PropagateMinSize always runs.
		/// </summary>
		public void UpdateMinSize() {
			var ms = new Size(0, 0);

			foreach (var cnt in this.TabPages) {
				ms.Width = Math.Max(ms.Width, cnt.MinimumSize.Width);
				ms.Height = Math.Max(ms.Height, cnt.MinimumSize.Height);
			}

			var set = this.Handle; // Something has to exist - the original code couldn't run until the window was fullyy created.
			if (this.SelectedControl != null) {
				ms.Width = ms.Width + SystemInformation.BorderSize.Width * 2;
				ms.Height = ms.Height + SystemInformation.BorderSize.Height * 2 + 5 + this.GetTabRect(0).Height;

				this.MinimumSize = ms;
			}
			TORLAFEN.UI.Layout.DockContainer.PropagateMinSize(this);
		}

		/// <summary>This method is required to cause group header to be hot while viewing a subcontainer.</summary>
		internal void BecameHot() {
			this.timerHot.Enabled = true;
		}

		#endregion: Public, easy interfaces.

		#region IDisposable Support

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		private IContainer components;

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DockTabControl));
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		/// <summary>
		/// These explicit interface members forward to the inherited SelectedIndex, Size and
		/// ClientRectangle.
		/// </summary>
		int ITabbedControl.SelectedIndex {
			get {
				return this.SelectedIndex;
			}
			set {
				this.SelectedIndex = value;
			}
		}

		Size ITabbedControl.Size {
			get { return this.Size; }
		}

		Rectangle IDockingContainer.ClientRectangle {
			get { return this.ClientRectangle; }
		}
	}
}

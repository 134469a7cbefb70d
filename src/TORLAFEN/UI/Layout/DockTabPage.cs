/*
 * A tab page that holds one control in its first slot and shows that control's caption on its tab.
 * Setting Contained clears the page, adds the new control and derives AllowDrop from it and, for a
 * DockContainer, from its BasePanel as well. An added child is docked to fill the page and its
 * TextChanged is subscribed; removing the child unsubscribes it. Caption changes on the selected
 * page are passed up to DockTabControl.UpdateHeaderText.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout {

	public class DockTabPage : TabPage, IStandardCaptionContainer {
		public DockTabPage() {
		}
		#region: Public properties

		public Control Contained {
			get {
				if (this.Controls.Count <= 0) {
					return null;
				}
				return this.Controls[0];
			}
			set {
				this.Controls.Clear();
				if (value != null) {
					this.Controls.Add(value);
				}

				this.AllowDrop = value != null && value.AllowDrop;

				var dc = value as DockContainer;
				if (dc != null) {
					this.AllowDrop = this.AllowDrop || dc.AllowDrop || ((dc.BasePanel != null) && dc.BasePanel.AllowDrop);
				}
			}
		}

		public DockTabControl TabControl { get { return this.Parent as DockTabControl; } }
		public DockTabContainer DockContainer { get { return this.TabControl.DockContainer; } }

		public BasePanel BasePanel {
			get {
				if (this.Controls.Count > 0 && this.Controls[0] is DockContainer) {
					return ((DockContainer)this.Controls[0]).BasePanel;
				}
				return null;
			}
		}
		#endregion: Public properties
		private void Contained_TextChanged(object sender, EventArgs e) {
			// The caption is copied only once the page is created and belongs to a
			// DockTabControl's pages. A DockContainer with a panel supplies its TabHeader; any
			// other control supplies its own Text.
			if (this.Created && this.TabControl != null && ((System.Windows.Forms.TabControl)this.TabControl).TabPages.IndexOf(this) > -1) {
				if (this.BasePanel != null) {
					this.Text = this.BasePanel.TabHeader;
					this.OnTextChanged(e);
				} else {
					this.Text = (sender as Control).Text;
				}
			}
		}

		/// <summary>
		/// Runs the caption refresh again at creation, because calls made before the page was
		/// created were skipped.
		/// </summary>
		protected override void OnCreateControl() {
			base.OnCreateControl();
			if (this.Controls.Count > 0) {
				this.Contained_TextChanged(this.Controls[0], EventArgs.Empty);
			}
		}

		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			if ((this.TabControl != null) && (this.TabControl.SelectedTab == this)) {
				this.TabControl.UpdateHeaderText();
			}
		}

		protected override void OnControlAdded(ControlEventArgs e) {
			base.OnControlAdded(e);
			this.Contained.Dock = DockStyle.Fill;
			this.Contained.TextChanged += this.Contained_TextChanged;
			this.Contained_TextChanged(this.Contained, null);
		}

		protected override void OnControlRemoved(ControlEventArgs e) {
			e.Control.TextChanged -= this.Contained_TextChanged;
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// False for pages without a BasePanel.
		/// </summary>
		public bool Hot {
			get {
				if (this.BasePanel == null) {
					return false;
				}
				return this.BasePanel.Hot;
			}
		}
	}
}

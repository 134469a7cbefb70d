/*
 * Hosts one DealWidget in a dockable panel and keeps the panel's minimum size, header text and
 * container caption in step with it. Assigning Widget rewires the widget's events and adds a
 * context-menu item that moves its symbol into a DealWidgetsPanel. Showing and hiding register and
 * unregister the widget with DealWidgetsManager, and parent changes move the caption-painting
 * handler to the current DockContainer. The static CreatePopup and Execute find a panel by symbol
 * or contract, or create and pop up a new one.
 */
namespace TORLAFEN.API.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Threading;

	using TORLAFEN;
	using TORLAFEN.API;
	using TORLAFEN.UI;
	using XmlSerializableAttribute = TORLAFEN.XmlSerializableAttribute;
	using TORLAFEN.UI.Layout;
	using TORLAFEN.API.UI.Controls.DealWidget;

	[ForexPanel]
	[BusinessPanel("Deal Pair", MultipleMode = MultipleMode.Symbols, ActivateInForm = true, SuperCategory = "Deal Manager")]
	public class DealWidgetPanel : BasePanel
	{
		private const int FlagOffset = 8;
		private DockContainer _dockContainer;
		private ToolStripItem _miDockInDeal;
		private DealWidget _widget;
		private IContainer components;

		public DealWidgetPanel() {
			InitializeComponent();
		}

		[XmlSerializable()]
		public DealWidget Widget {
			// Reads the first child control rather than _widget, so it yields null when that child
			// is not a DealWidget.
			get { return Controls.Count > 0 ? Controls[0] as DealWidget : null; }
			set {
				// Assigning the same widget again does nothing, so its handlers and menu item are
				// not added twice.
				if (_widget != value) {
					if (_widget != null) {
						_widget.RequireNewSize -= Widget_RequireNewSize;
						_widget.ContractChanged -= Widget_ContractChanged;
					}
					_widget = value;

					// Clearing first leaves the new widget as Controls[0], which the getter
					// depends on.
					Controls.Clear();
					Controls.Add(_widget);
					_widget.Location = new Point(0, 0);
					_widget.Dock = DockStyle.Fill;
					_widget.FixedWings = false;
					_widget.ShowHeader = false;
					_widget.RequireNewSize += Widget_RequireNewSize;
					_widget.ContractChanged += Widget_ContractChanged;
					// Applies the widget's current sizes at once instead of waiting for its first
					// RequireNewSize event.
					Widget_RequireNewSize(_widget.Size, _widget.MinimumSize);
					AddContextMenu();

					UpdateHeader();

					// The menu item was just created with empty text by AddContextMenu, so its
					// localized text is set here.
					if (_miDockInDeal != null) {
						_miDockInDeal.Text = Resources.Localize("Dock in Deal Manager");
					}
				}
			}
		}

		private void UpdateHeader() {
			// A widget with Symbol "ABC" gives "ABC - " followed by Category.
			HeaderText = string.Concat(_widget.Symbol, " - ", Category);
		}

		private void Widget_ContractChanged(object sender, EventArgs e) {
			UpdateHeader();
		}

		private void AddContextMenu() {
			Widget.ContextMenu.Items.Add(new ToolStripSeparator());
			// The click docks a new widget carrying only this symbol, then closes this panel's
			// container.
			_miDockInDeal = Widget.ContextMenu.Items.Add(string.Empty, null, (a, b) => {
				var panel = ViewManager.Manager.Activate<DealWidgetsPanel>();
				if (panel != null) {
					var dealWidget = new DealWidget {
						Symbol = Widget.Symbol,
					};
					panel.DockWidget(dealWidget);

					if (DockContainer != null) {
						DockContainer.Close();
					}
				} else {
					MessageDialog.AlertLocalized(FindForm(), 
						"There is no active Deal Manager on screen");
				}
			});
		}

		void Widget_RequireNewSize(Size newSize, Size newMinSize) {
			MinimumSize = newMinSize;

			if (DockContainer != null) {
				// Sends only the difference: a request for 300x200 while the panel is 280x180 asks
				// the container to grow by 20x20.
				DockContainer.ResizeRequest(this, Size.Subtract(newSize, Size));
			}
		}

		protected internal override void OnShow() {
			base.OnShow();
			// Registration happens after the base show, and unregistration before the base hide.
			DealWidgetsManager.Instance.RegisterWidget(Widget);
		}

		protected internal override void OnHide() {
			DealWidgetsManager.Instance.UnregisterWidget(Widget);
			base.OnHide();
		}

		protected override void OnParentChanged(EventArgs e) {
			base.OnParentChanged(e);
			UpdateDockContainerHandlers();
		}

		private void UpdateDockContainerHandlers() {
			var dockContainer = DockContainer;
			// The handler stays attached to at most one container; the old one loses it before the
			// new one gains it.
			if (_dockContainer != dockContainer) {
				RemoveDockContainerHandlers();
				_dockContainer = dockContainer;
				SetDockContainerHandlers();
			}
		}

		private void SetDockContainerHandlers() {
			if (_dockContainer != null) {
                _dockContainer.PaintHeader += DockContainer_PaintHeader;
			}
		}

		private void RemoveDockContainerHandlers() {
			if (_dockContainer != null) {
                _dockContainer.PaintHeader -= DockContainer_PaintHeader;
			}
		}

		void DockContainer_PaintHeader(object sender, PaintEventArgs e) {
			// Nothing is drawn unless both flags exist.
			if (Widget == null || Widget.FlagLeft == null || Widget.FlagRight == null) return;
			var g = e.Graphics;
			var c = sender as Control;
			c.Text = Widget.Symbol;
			RenderTools.RenderSmallCaption(g, c, _dockContainer.ContainsFocus, true);

			var x1 = (float)FlagOffset;
			g.DrawImage(Widget.FlagLeft, new RectangleF(x1, 3f, Widget.FlagSize.Width, Widget.FlagSize.Height));
			// With a 200-wide caption and 16-wide flags, the left flag sits at 8 and the right one
			// at 176, both 3 pixels from the top.
			x1 = c.Width - FlagOffset - Widget.FlagSize.Width;
			g.DrawImage(Widget.FlagRight, new RectangleF(x1, 3f, Widget.FlagSize.Width, Widget.FlagSize.Height));
		}

		public static void CreatePopup(DealWidget widget, Rectangle bounds) {
			if (widget == null) {
				return;
			}
			DealWidgetPanel panel = null;
			// The first panel whose widget has the same symbol is reused.
			foreach (DealWidgetPanel p in ViewManager.Manager.GetPanels<DealWidgetPanel>()) {
				if (p.Widget.Symbol == widget.Symbol) {
					panel = p;
					break;
				}
			}
			if (panel == null) {
				panel = new DealWidgetPanel { Widget = widget };
			}

			if (ViewManager.IsOnScreen(panel)) {
				ViewManager.Manager.Activate(panel, false);
			} else {
				// A panel not on screen is popped up as a form sized to its widget's minimum size.
				var _dockContainer = ViewManager.Manager.CreateContainer(panel);
				var dialog = (Form)_dockContainer.Popup(true);
				dialog.Size = panel.Widget.MinimumSize;
			}
		}

		public static void CreatePopup(DealWidget widget) {
			CreatePopup(widget, widget.Bounds);
		}

		public static void Execute(Contract contract) {
			if (contract == null) {
				return;
			}
			foreach (DealWidgetPanel panel in ViewManager.Manager.GetPanels<DealWidgetPanel>()) {
				var widget = panel.Widget;
				if (contract.Equals(widget.Contract)) {
					ViewManager.Manager.Activate(panel, false);
					// Toggles the highlight 12 times, every 125 ms, on the UI thread through
					// Invoke; the even count leaves it as it began.
					ThreadPool.QueueUserWorkItem(_ => {
						var p = (DealWidgetPanel)_;
						for (int i = 0; i < 12; i++) {
							try {
								p.Invoke(new MethodInvoker(() => {
									if (!widget.IsDisposed) {
										widget.IsHightlighted = !widget.IsHightlighted;
									}
								}));
							} catch (InvalidOperationException) {
								// The panel was closed or lost its handle; the flash ends here.
								return;
							}
							Thread.Sleep(125);
						}
					}, panel);
					return;
				}
			}
			// No panel shows this contract, so a popup opens for a new widget bound to it.
			CreatePopup(new DealWidget { Contract = contract });
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DealWidgetPanel));
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // DealWidgetPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DealWidgetPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// Holds one panel (Contained) in a tool strip container, under a header with its text and a
	/// close button; the header starts dragging the container to another dock site. The tool
	/// strips carry the panel's actions and are saved with the container.
	/// </summary>
	public class DockContainer : UserControl, IDockingContainer, IViewState, IUpdateMinSize, IResizeByRequest
	{
		protected readonly Panel pnlHeader = new Panel();
		private readonly Label lblHeader = new Label();
		private readonly Button btnClose = new Button();
		internal readonly XToolStripContainer toolStripContainer = new XToolStripContainer();
		protected ActionList actionList;
		private readonly DockSiteList _sites = new DockSiteList();
		private bool _topHeader = true;
		private bool _headerVisible = true;
		private bool _showToolBars = true;
		private bool _hot;
		private bool _edited;
		private bool _configuring;
		protected bool inUpdate;

		public readonly List<ToolStrip> FloatingToolStrips = new List<ToolStrip>();
		public readonly MenuStrip MenuEditor = new MenuStrip();
		public bool LockToolBars;
		public bool ForcelyShowCloseBox;

		public event EventHandler Configured;

		/// <summary>Raised after the header is painted, so a panel can draw on it (e.g. flags).</summary>
		public event PaintEventHandler PaintHeader;

		public DockContainer()
		{
			actionList = new ActionList();
			lblHeader.Dock = DockStyle.Fill;
			lblHeader.TextAlign = ContentAlignment.MiddleLeft;
			lblHeader.MouseDown += Header_MouseDown;
			lblHeader.Paint += (s, e) => PaintHeader?.Invoke(this, e);
			btnClose.Text = "x";
			btnClose.Dock = DockStyle.Right;
			btnClose.Width = 20;
			btnClose.FlatStyle = FlatStyle.Flat;
			btnClose.Click += (s, e) => Close(true);
			pnlHeader.Height = 20;
			pnlHeader.Dock = DockStyle.Top;
			pnlHeader.Controls.Add(lblHeader);
			pnlHeader.Controls.Add(btnClose);
			toolStripContainer.Dock = DockStyle.Fill;
			MenuEditor.Visible = false;
			MenuEditor.Dock = DockStyle.Top;
			Controls.Add(toolStripContainer);
			Controls.Add(MenuEditor);
			Controls.Add(pnlHeader);
			foreach (DockPlace place in new[] { DockPlace.Left, DockPlace.Right, DockPlace.Top, DockPlace.Bottom, DockPlace.Tab })
				_sites.Add(new DockSite(this, place));
		}

		public DockContainer(BasePanel panel)
			: this()
		{
			Contained = panel;
		}

		public ActionList ActionList
		{
			get { return BasePanel != null ? BasePanel.actionList : actionList; }
		}

		public DockSiteList DockSites
		{
			get { return _sites; }
		}

		Rectangle IDockingContainer.ClientRectangle
		{
			get { return ClientRectangle; }
		}

		public Control Contained
		{
			get { return toolStripContainer.ContentPanel.Controls.Count > 0 ? toolStripContainer.ContentPanel.Controls[0] : null; }
			set
			{
				var old = Contained;
				if (old != null) old.TextChanged -= Contained_TextChanged;
				toolStripContainer.ContentPanel.Controls.Clear();
				if (value == null) return;
				// The container takes the panel's own size, with its header around it.
				var size = value.Size;
				value.Dock = DockStyle.Fill;
				toolStripContainer.ContentPanel.Controls.Add(value);
				Size += size - value.Size;
				// The panel's own bar (a chart's trading bar) stands among the container's bars, on the
				// side it docks to (at its start: Mono keeps the place it had in the panel), and shows with
				// them; it is the panel's, so it is neither saved nor rebuilt.
				var strip = (value as BasePanel)?.HardCodedToolStrip;
				if (strip != null)
				{
					var dock = strip.Dock;
					(dock == DockStyle.Right ? toolStripContainer.RightToolStripPanel : dock == DockStyle.Left ? toolStripContainer.LeftToolStripPanel
						: dock == DockStyle.Bottom ? toolStripContainer.BottomToolStripPanel : toolStripContainer.TopToolStripPanel).Join(strip, Point.Empty);
					strip.Location = Point.Empty;
					strip.Visible = true;
				}
				value.TextChanged += Contained_TextChanged;
				Text = value.Text;
				AllowDrop = value.AllowDrop;
				UpdateMinSize();
			}
		}

		public virtual BasePanel BasePanel
		{
			get { return Contained as BasePanel; }
		}

		private void Contained_TextChanged(object sender, EventArgs e)
		{
			Text = ((Control)sender).Text;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			lblHeader.Text = Text;
			base.OnTextChanged(e);
		}

		#region Header

		public bool TopHeader
		{
			get { return _topHeader; }
			set
			{
				_topHeader = value;
				pnlHeader.Dock = value ? DockStyle.Top : DockStyle.Left;
				if (!value) pnlHeader.Width = 20;
			}
		}

		public bool HeaderVisible
		{
			get { return pnlHeader.Visible; }
		}

		public void UpdateHeaderVisibility()
		{
			UpdateHeaderVisibility(_headerVisible);
		}

		/// <summary>
		/// The header shows while docking is allowed or the close box is forced.
		/// </summary>
		protected virtual void UpdateHeaderVisibility(bool value)
		{
			_headerVisible = value;
			pnlHeader.Visible = value && (DockManager.Instance.AllowDrag || ForcelyShowCloseBox || !(Parent is WorkspaceContainer));
		}

		private void Header_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && DockManager.Instance.AllowDrag)
			{
				var pt = lblHeader.PointToScreen(e.Location);
				DockManager.Instance.StartDragging(this, pt.X, pt.Y);
			}
		}

		public bool Hot
		{
			get { return _hot; }
			set
			{
				if (_hot == value) return;
				_hot = value;
				pnlHeader.BackColor = value ? SystemColors.Highlight : SystemColors.Control;
				(Parent?.Parent as DockTabControl)?.BecameHot();
			}
		}

		public bool Active
		{
			get { return ContainsFocus && FindForm() == Form.ActiveForm; }
		}

		#endregion

		#region Closing and floating

		public void Close()
		{
			Close(true);
		}

		public virtual void Close(bool saveInRecentViews)
		{
			var panel = BasePanel;
			if (panel != null)
			{
				var args = new System.ComponentModel.CancelEventArgs();
				panel.OnClosing(args);
				if (args.Cancel) return;
			}
			DockManager.Instance.Undock(this, true);
			Destroy(saveInRecentViews && CanWrite(Contained));
		}

		/// <summary>
		/// The ViewManager makes a panel again from its state through its serializer, which needs a
		/// parameterless constructor: a panel without one is kept neither in a layout (its place
		/// holds an element no category knows, which the ViewManager closes once read) nor among
		/// the recently closed views.
		/// </summary>
		internal static bool CanWrite(Control contained)
		{
			return !(contained is BasePanel) || contained.GetType().GetConstructor(Type.EmptyTypes) != null;
		}

		protected virtual void Destroy(bool saveInRecentViews)
		{
			if (BasePanel != null) BasePanel.Close(saveInRecentViews);
			else Dispose();
		}

		/// <summary>
		/// Floats the container in its own form (undocking it first); activate brings the form to
		/// the front.
		/// </summary>
		public DockForm Popup(bool activate = false)
		{
			var size = Size.IsEmpty ? new Size(400, 300) : Size;
			if (Parent != null) DockManager.Instance.Undock(this, true);
			var form = new DockForm { Contained = this };
			form.ClientSize = size;
			form.Show();
			if (activate) form.Activate();
			return form;
		}

		public void CloseAllFloatingPanels()
		{
			foreach (var strip in FloatingToolStrips)
				strip.CloseFloatingPanel();
		}

		#endregion

		#region Sizes

		public virtual void UpdateMinSize()
		{
			if (inUpdate) return;
			inUpdate = true;
			try
			{
				MinimumSize = GetMinSize();
				PropagateMinSize(this);
			}
			finally
			{
				inUpdate = false;
			}
		}

		protected virtual Size GetMinSize()
		{
			var contained = Contained;
			if (contained == null) return new Size(0, 0);
			int header = HeaderVisible ? (TopHeader ? pnlHeader.Height : pnlHeader.Width) : 0;
			var tools = toolStripContainer.TopToolStripPanel.Height + toolStripContainer.BottomToolStripPanel.Height;
			return new Size(contained.MinimumSize.Width + (TopHeader ? 0 : header),
				contained.MinimumSize.Height + tools + (TopHeader ? header : 0));
		}

		/// <summary>
		/// Tells the first enclosing container that keeps minimum sizes that a child's minimum
		/// changed.
		/// </summary>
		public static void PropagateMinSize(Control control)
		{
			for (Control p = control.Parent; p != null; p = p.Parent)
			{
				var u = p as IUpdateMinSize;
				if (u != null)
				{
					u.UpdateMinSize();
					return;
				}
			}
		}

		/// <summary>
		/// Passes a request to change the size of sender to the first enclosing container that
		/// can resize; a form grows itself. False when nothing could take it.
		/// </summary>
		public static bool CallParentResizeRequest(Control sender, Size deltaSize)
		{
			for (Control p = sender.Parent; p != null; p = p.Parent)
			{
				var r = p as IResizeByRequest;
				if (r != null) return r.ResizeRequest(sender is DockContainer || sender is SplitContainer ? sender : FindChildOf(p, sender), deltaSize);
				var form = p as Form;
				if (form != null)
				{
					if (form.WindowState != FormWindowState.Normal) return false;
					form.Size += deltaSize;
					return true;
				}
			}
			return false;
		}

		private static Control FindChildOf(Control parent, Control c)
		{
			while (c.Parent != null && c.Parent != parent && !(c.Parent is SplitterPanel)) c = c.Parent;
			return c;
		}

		public bool ResizeRequest(Control sender, Size deltaSize)
		{
			return CallParentResizeRequest(this, deltaSize);
		}

		#endregion

		#region Tool strips

		public IEnumerable<ToolStrip> ToolStrips
		{
			get
			{
				foreach (var panel in new ToolStripPanel[] { toolStripContainer.TopToolStripPanel, toolStripContainer.BottomToolStripPanel, toolStripContainer.LeftToolStripPanel, toolStripContainer.RightToolStripPanel })
					foreach (Control c in panel.Controls)
						if (c is ToolStrip) yield return (ToolStrip)c;
			}
		}

		public IEnumerable<ToolStrip> AllToolStrips
		{
			get { return ToolStrips.Concat(FloatingToolStrips).ToList(); }
		}

		public bool ShowToolBars
		{
			get { return _showToolBars; }
			set
			{
				_showToolBars = value;
				foreach (var panel in new ToolStripPanel[] { toolStripContainer.TopToolStripPanel, toolStripContainer.BottomToolStripPanel, toolStripContainer.LeftToolStripPanel, toolStripContainer.RightToolStripPanel })
					panel.Visible = value;
				foreach (var strip in FloatingToolStrips)
					if (value) strip.CreateFloatingPanel(strip.FloatingBounds); else strip.CloseFloatingPanel();
				BasePanel?.OnToolBarVisibleChanged(value);
			}
		}

		public void AddNewToolStrip(ToolStrip toolStrip)
		{
			toolStripContainer.TopToolStripPanel.Join(toolStrip, toolStripContainer.TopToolStripPanel.Rows.Length);
			UpdateGripStyle();
		}

		public void ClearToolStrips()
		{
			foreach (var strip in AllToolStrips)
			{
				strip.CloseFloatingPanel();
				strip.Parent = null;
				strip.Dispose();
			}
			FloatingToolStrips.Clear();
		}

		public void UpdateGripStyle()
		{
			foreach (var strip in ToolStrips)
				strip.GripStyle = LockToolBars ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
		}

		/// <summary>
		/// Builds the bars from the action groups: one bar, or one per group (multipleBars), with
		/// the panel's hard-coded strip first. contextMenu builds the menu editor and the panel's
		/// context menu from the action groups, a separator between groups; toolBars rebuilds the
		/// bars.
		/// </summary>
		public void AutoConfigure(bool multipleBars, bool contextMenu, bool toolBars, ToolStripItemDisplayStyle style)
		{
			var al = ActionList;
			if (contextMenu && BasePanel != null && BasePanel.ContextMenu != null)
			{
				MenuEditor.Items.Clear();
				foreach (ActionGroup group in al.ActionGroups)
				{
					bool groupStarted = false;
					foreach (TORLAFEN.UI.Actions.Action action in group.Actions)
					{
						if (!action.Visible) continue;
						if (!groupStarted && MenuEditor.Items.Count > 0)
							MenuEditor.Items.Add(StripConfigureForm.CreateMenuItemFor(null));
						groupStarted = true;
						var item = StripConfigureForm.CreateMenuItemFor(action);
						MenuEditor.Items.Add(item);
						al.SetAction(item, action.Name);
					}
				}
				RefreshContextMenu();
			}
			if (!toolBars) return;
			ClearToolStrips();
			ToolStrip strip = null;
			foreach (ActionGroup group in al.ActionGroups)
			{
				if (strip == null || multipleBars)
				{
					strip = new ToolStrip { Text = group.LocalizedText };
					AddNewToolStrip(strip);
				}
				else if (strip.Items.Count > 0)
					strip.Items.Add(new ToolSeparator());
				foreach (TORLAFEN.UI.Actions.Action action in group.Actions)
				{
					if (!action.Visible) continue;
					var item = StripConfigureForm.CreateButtonFor(action);
					item.DisplayStyle = action.ShownImage == null ? ToolStripItemDisplayStyle.Text : style;
					strip.Items.Add(item);
					al.SetAction(item, action.Name);
				}
			}
			foreach (var s in ToolStrips.ToList())
				s.Items.Add(new ExtenderToolMenuItem());
			UpdateGripStyle();
		}

		/// <summary>
		/// Puts back the bars of the category's default configuration; false when it has none.
		/// </summary>
		public bool ResetToolStrips(bool showToolBars)
		{
			if (BasePanel == null) return false;
			var prototype = ViewManager.Manager.DefaultConfiguration.SelectSingleNode(string.Format("//{0}/{1}//{2}", ViewManager.ViewManagerXmlNode, ViewManager.LayoutXmlNode, BasePanel.GetType().Name));
			var strips = prototype?.ParentNode.SelectSingleNode("ToolStrips") as XmlElement;
			if (strips == null) return false;
			ReadToolStrips(strips);
			if (showToolBars) ShowToolBars = true;
			return true;
		}

		public void WriteToolStrips(XmlWriter state)
		{
			state.WriteStartElement("ToolStrips");
			try
			{
				state.WriteAttributeString("Show", ShowToolBars.ToString());
				state.WriteAttributeString("Lock", LockToolBars.ToString());
				foreach (var strip in AllToolStrips)
					strip.WriteState(state);
				if (MenuEditor.Items.Count > 0)
				{
					state.WriteStartElement("Menu");
					WriteToolStipItems(ActionList, state, MenuEditor.Items);
					state.WriteEndElement();
				}
			}
			finally
			{
				state.WriteEndElement();
			}
		}

		public void ReadToolStrips(XmlElement state)
		{
			if (state == null) return;
			ClearToolStrips();
			foreach (XmlNode node in state.ChildNodes)
			{
				var element = node as XmlElement;
				if (element == null) continue;
				if (element.Name == "Menu")
				{
					MenuEditor.Items.Clear();
					ReadToolStripItems(ActionList, element, MenuEditor.Items);
					RefreshContextMenu();
					continue;
				}
				var strip = new ToolStrip();
				toolStripContainer.TopToolStripPanel.Join(strip);
				strip.ReadState(element, toolStripContainer, true);
			}
			if (state.Attributes["Lock"] != null) LockToolBars = bool.Parse(state.Attributes["Lock"].Value);
			if (state.Attributes["Show"] != null) ShowToolBars = bool.Parse(state.Attributes["Show"].Value);
			UpdateGripStyle();
		}

		/// <summary>
		/// Writes each item as an element named after its type, with its action and its own
		/// state; the extender item is left out.
		/// </summary>
		public static void WriteToolStipItems(ActionList actionList, XmlWriter state, ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				if (item is ExtenderToolMenuItem) continue;
				state.WriteStartElement(item.GetType().Name);
				try
				{
					string action = actionList != null ? actionList.GetAction(item) : null;
					if (!string.IsNullOrEmpty(action)) state.WriteAttributeString("Action", action);
					state.WriteAttributeString("Style", item.DisplayStyle.ToString());
					(item as IViewState)?.WriteState(state);
				}
				finally
				{
					state.WriteEndElement();
				}
			}
		}

		public static void ReadToolStripItems(ActionList actionList, XmlElement state, ToolStripItemCollection items)
		{
			foreach (XmlNode node in state.ChildNodes)
			{
				var element = node as XmlElement;
				if (element == null) continue;
				var type = typeof(DockContainer).Assembly.GetType(typeof(DockContainer).Namespace + "." + element.Name);
				if (type == null || !typeof(ToolStripItem).IsAssignableFrom(type)) continue;
				var item = (ToolStripItem)Activator.CreateInstance(type);
				item.Tag = actionList;
				items.Add(item);
				if (element.Attributes["Style"] != null)
					item.DisplayStyle = (ToolStripItemDisplayStyle)Enum.Parse(typeof(ToolStripItemDisplayStyle), element.Attributes["Style"].Value);
				if (element.Attributes["Action"] != null && actionList != null)
					actionList.SetAction(item, element.Attributes["Action"].Value);
				(item as IViewState)?.ReadState(element);
			}
		}

		public void RefreshContextMenu()
		{
			var menu = BasePanel?.ContextMenu;
			if (menu == null) return;
			var al = ActionList;
			foreach (ToolStripItem item in menu.Items)
				al.SetAction(item, TORLAFEN.UI.Actions.ActionList.NoAction);
			menu.Items.Clear();
			foreach (ToolStripItem item in MenuEditor.Items)
			{
				var action = al.GetAction(item);
				var copy = item is ToolStripSeparator ? new ToolStripSeparator() : (action != null ? StripConfigureForm.CreateMenuItemFor(al.Find(action)) : null);
				if (copy == null) continue;
				menu.Items.Add(copy);
				if (action != null) al.SetAction(copy, action);
			}
		}

		public void Configure()
		{
			if (BasePanel == null) return;
			_configuring = true;
			StripConfigureForm.Execute(BasePanel);
		}

		public void EndConfigure()
		{
			if (!_configuring) return;
			_configuring = false;
			foreach (var strip in AllToolStrips) strip.DesignAtRuntime = false;
			if (_edited) RefreshContextMenu();
			Configured?.Invoke(this, EventArgs.Empty);
		}

		public void MarkEdited()
		{
			_edited = true;
		}

		public void MarkDefault()
		{
			_edited = false;
		}

		#endregion

		#region Configuration and state

		/// <summary>
		/// The container's whole state (panel and bars) as an element, used as the prototype of
		/// new views of the same category.
		/// </summary>
		public XmlElement GetConfig()
		{
			var sb = new StringWriter();
			using (var writer = new XmlTextWriter(sb))
				WriteState(writer);
			var doc = new XmlDocument();
			doc.LoadXml(sb.ToString());
			return doc.DocumentElement;
		}

		/// <summary>
		/// The element of the contained panel in a container's saved state.
		/// </summary>
		public static XmlElement GetContainedControlConfig(XmlElement config)
		{
			foreach (XmlNode node in config.ChildNodes)
				if (node is XmlElement && node.Name != "ToolStrips")
					return (XmlElement)node;
			return config;
		}

		public void CopyConfiguration(XmlElement prototype)
		{
			ReadToolStrips(prototype.SelectSingleNode("ToolStrips") as XmlElement);
			if (prototype.Attributes["TopHeader"] != null)
				TopHeader = bool.Parse(prototype.Attributes["TopHeader"].Value);
		}

		public void CopyConfiguration(DockContainer source)
		{
			CopyConfiguration(source.GetConfig());
			if (BasePanel != null && source.BasePanel != null)
				BasePanel.CopyConfiguration(source.BasePanel);
		}

		public void WriteState(XmlWriter state)
		{
			state.WriteStartElement(GetType().Name);
			try
			{
				state.WriteAttributeString("TopHeader", TopHeader.ToString());
				WriteToolStrips(state);
				if (CanWrite(Contained))
					(Contained as IViewState)?.WriteState(state);
				else
					state.WriteElementString(typeof(BasePanel).Name, string.Empty);
			}
			finally
			{
				state.WriteEndElement();
			}
		}

		public void ReadState(XmlElement state)
		{
			ReadState(state, null);
		}

		/// <summary>
		/// type, when given, is the panel type of the contained element.
		/// </summary>
		public void ReadState(XmlElement state, Type type)
		{
			if (state.Attributes["TopHeader"] != null)
				TopHeader = bool.Parse(state.Attributes["TopHeader"].Value);
			var panel = GetContainedControlConfig(state);
			if (panel != state)
				Contained = ViewManager.Manager.CreateControl(panel, ClientSize, type);
			ReadToolStrips(state.SelectSingleNode("ToolStrips") as XmlElement);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CloseAllFloatingPanels();
				actionList.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

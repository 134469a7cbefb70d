/*
 * Base user control for dockable panels. It takes its category and tab caption from an optional
 * BusinessPanelAttribute on the concrete type, and it tracks whether it is really on screen. Once
 * the handle exists, it checks visibility on every Application.Idle, and CheckShowStatus flips the
 * cached state, runs OnShow or OnHide, switches action updates and raises ShowStatusChanged. Close
 * either detaches the panel for later reuse or runs the hide path, removes it from its
 * ViewRegistry category and disposes it with its DockContainer. Subclasses customise it by
 * overriding the empty virtual hooks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.UI.Layout
{
    [Localized]
    public class BasePanel : UserControl, IViewState, IShortcutsInfo
    {
        private bool _pluginActivated;
        private bool _showStatus;
        private bool _closing;
        private string _Category;
        /// <summary>
        /// Explicit caption; when null or empty, TabHeader falls back to the attribute and then to
        /// HeaderText.
        /// </summary>
        private string _TabHeader;
        private IContainer components;
        public ActionList actionList;
        public ImageList imageList;

        /// <summary>
        /// InitializeComponent must run first because it creates actionList and imageList. Clearing
        /// _Category forces Category to be worked out from the attribute, and action updates stay
        /// off until CheckShowStatus first finds the panel on screen.
        /// </summary>
        public BasePanel()
        {
            InitializeComponent();
            _Category = null;
            HeaderText = Category;
            actionList.UpdateEnabled = false;
            actionList.RegisterShortcutsInfoProvider((IShortcutsInfo)this);
        }

        protected override void OnHandleCreated(EventArgs eventArgs)
        {
            base.OnHandleCreated(eventArgs);
            // From here the idle handler polls visibility. Close and Dispose remove it again.
            Application.Idle += CheckShowStatus_Idle;
        }

        /// <summary>
        /// Looked up by reflection on every access, inherited attributes included. Only the first
        /// match is used, and the result is null when the type has no BusinessPanelAttribute.
        /// </summary>
        protected internal BusinessPanelAttribute Attribute
        {
            get
            {
                object[] attr = GetType().GetCustomAttributes(typeof(BusinessPanelAttribute), true);
                return attr.Length > 0 ? attr[0] as BusinessPanelAttribute : null;
            }
        }

        public virtual bool OnTabHeaderRenaming(string text)
        {
            return false;
        }

        public virtual void OnTabHeaderRenamed(string text)
        {
        }

        /// <summary>
        /// The flag is never reset here, so ActivatePlugins runs at most once per instance, on the
        /// first parent change.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (!_pluginActivated)
            {
                _pluginActivated = true;
                ActivatePlugins();
            }
        }

        protected virtual void ActivatePlugins()
        {
        }

        protected virtual void DeactivatePlugins()
        {
        }

        [Browsable(false)]
        public string Category
        {
            // The attribute's localized category is cached. Without an attribute the type name is
            // returned each time and nothing is cached.
            get
            {
                if (_Category == null)
                {
                    if (Attribute != null)
                        _Category = Attribute.Category;
                    
                    else
                        return GetType().Name;
                }
                return _Category;
            }
        }

        [Browsable(false)]
        public virtual string ShortTitle
        {
            get { return HeaderText; }
        }

        [Browsable(false)]
        [XmlSerializable]
        public virtual string HeaderText
        {
            get { return Text; }
            // Null, empty or unchanged values are ignored, so a panel whose category is empty
            // keeps its designer Text.
            set
            {
                if (value != Text && !String.IsNullOrEmpty(value))
                    Text = value;
            }
        }

        [Browsable(false)]
        public virtual string TabHeader
        {
            // Precedence is: explicit value, then the attribute's non-empty TabHeader, then
            // HeaderText. Any exception on the way yields an empty string.
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(_TabHeader))
                        return _TabHeader;
                    if (Attribute != null && !string.IsNullOrEmpty(Attribute.TabHeader))
                        return Attribute.TabHeader;
                    return HeaderText;
                }
                catch
                {
                    return string.Empty;
                }
            }
            set
            {
                if (_TabHeader != value)
                {
                    _TabHeader = value;
                    // Raising TextChanged lets listeners refresh the caption even though Text
                    // itself did not change.
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        public virtual string CustomTabHeaderForRename
        {
            get { return TabHeader; }
        }

        [Browsable(false)]
        public virtual ContextMenuStrip ContextMenu
        {
            get { return null; }
        }

        [Browsable(false)]
        public virtual System.Windows.Forms.ToolStrip HardCodedToolStrip
        {
            get { return null; }
        }

        [Browsable(false)]
        public virtual MenuStrip MenuStrip
        {
            get { return null; }
        }

        [Browsable(false)]
        public virtual StatusStrip StatusStrip
        {
            get { return null; }
        }

        [Browsable(false)]
        public DockContainer DockContainer
        {
            get
            {
                // Walks up through all ancestors, not only the direct parent, and returns the
                // nearest DockContainer.
                for (Control c = Parent; c != null; c = c.Parent)
                    if (c is DockContainer)
                        return c as DockContainer;
                return null;
            }
        }

        public bool AllowTabHeaderRename { get; set; }

        public event EventHandler ShowStatusChanged;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!DesignMode)
                CheckShowStatus();
        }

        /// <summary>
        /// Without an attribute the type needs a public parameterless constructor. Otherwise the
        /// attribute's NewViewRequest decides how the copy is made.
        /// </summary>
        public BasePanel CreateNewView()
        {
            if (Attribute == null)
                return Activator.CreateInstance(GetType()) as BasePanel;
            return Attribute.CallNewViewRequest(GetType(), this);
        }

        protected internal void UpdateShortcuts()
        {
            // Shortcuts are looked up by the concrete type's short name, so every panel of one
            // type shares the same bindings.
            ShortcutManager.Instance.ReadShortcuts(GetType().Name, actionList);
        }

        public bool ShowStatus
        {
            get { return _showStatus; }
        }

        /// <summary>
        /// Acts only when the real on-screen state differs from the cached one and the control has
        /// been created, so repeated idle calls do nothing. Showing runs OnShow before hooking the
        /// menu and enabling actions. Hiding undoes the same steps in reverse and calls OnHide
        /// last.
        /// </summary>
        public void CheckShowStatus()
        {
            if (CurrentShowStatus != ShowStatus && Created)
            {
                _showStatus = !_showStatus;
                if (ShowStatus)
                {
                    OnShow();
                    if (ContextMenu != null)
                        ContextMenu.Opening += ContextMenu_Opening;
                    actionList.UpdateEnabled = true;
                    ActivityMonitor.RaiseNewDialog(this);
                }
                else
                {
                    // Floating panels of the container are closed before plugins are deactivated.
                    DockContainer?.CloseAllFloatingPanels();
                    DeactivatePlugins();
                    actionList.UpdateEnabled = false;
                    if (ContextMenu != null)
                        ContextMenu.Opening -= ContextMenu_Opening;
                    OnHide();
                }
                ShowStatusChanged?.Invoke(this,EventArgs.Empty);
                // Listeners and the view menu are updated after the state has changed, for both
                // show and hide.
                ViewManager.Manager.UpdateHiddenMenu(this);
            }
        }

        private bool CurrentShowStatus
        {
            // _closing forces false, so Close can drive the panel through the hide path while it
            // is still on screen.
            get { return !_closing && ViewManager.IsOnScreen(this); }
        }

        private void ContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Refreshes the enabled state of the actions just before the context menu opens.
            actionList.ForceUpdate();
        }

        protected internal virtual void OnShow()
        {
        }

        protected internal virtual void OnHide()
        {
        }

        protected internal virtual void OnClosing(CancelEventArgs e)
        {
        }

        public virtual bool HideOnClose
        {
            get { return false; }
        }

        /// <summary>
        /// With HideOnClose the container layout is stored as the category prototype and the panel
        /// is only detached. Otherwise the hide path runs, the panel leaves the registry
        /// (optionally into the recently closed list) and both the panel and its container are
        /// disposed.
        /// </summary>
        internal void Close(bool saveInRecentViews)
        {
            DockContainer container = DockContainer;
            ViewRegistry.Category category = ViewManager.Manager.ViewRegistry[GetType()];
            if (HideOnClose)
            {
                if (category != null)
                    category.Prototype = container.GetConfig();
                Parent = null;
            }
            else
            {
                // Unsubscribing first keeps the idle poll from running on a panel that is being
                // torn down.
                Application.Idle -= CheckShowStatus_Idle;
                _closing = true;
                CheckShowStatus(); // also mark as hidden!

                // Only direct child BasePanels are checked; panels nested deeper are not visited
                // here.
                foreach (var c in Controls)
                {
                    BasePanel cbp = c as BasePanel;
                    if (cbp != null)
                        cbp.CheckShowStatus();
                }

                if (category != null)
                {
                    if (saveInRecentViews)
                        ViewManager.Manager.ViewRegistry[GetType()].RemoveAndSaveInRecent(this);
                    else
                        ViewManager.Manager.ViewRegistry[GetType()].Remove(this);
                }
                // Detaching before Dispose removes the panel from its container's controls before
                // the container itself is disposed.
                Parent = null;
                Dispose();
                if (container != null)
                    container.Dispose();
            }
        }

        protected internal virtual void CopyConfiguration(BasePanel Source)
        {
        }

        protected internal virtual void OnToolBarVisibleChanged(bool visible)
        {
        }

        public override string ToString()
        {
            return HeaderText;
        }

        public virtual void WriteState(XmlWriter state)
        {
            // Serializes with the serializer for the runtime type, so subclasses' XmlSerializable
            // members are written too.
            Serializer.Get(GetType()).Serialize(state, this, Serializer.Namespaces);
        }

        public virtual void ReadState(XmlElement state)
        {
        }

        private void CheckShowStatus_Idle(object sender, EventArgs e)
        {
            CheckShowStatus();
        }

        public virtual void HideUnaccessible()
        {
        }

        public string OwnerName
        {
            get { return HeaderText; }
        }

        public bool Active
        {
            get { return DockContainer != null && DockContainer.Active; }
        }

        public Control ShortcutScopeControl
        {
            get { return this; }
        }

        public virtual string StoredTag
        {
            get { return null; }
        }

        /// <summary>
        /// The setter forces false while the panel has focus, and does nothing when there is no
        /// DockContainer.
        /// </summary>
        public bool Hot
        {
            get { return DockContainer != null && DockContainer.Hot; }
            protected set
            {
                if (Focused)
                    value = false;
                if (DockContainer != null)
                    DockContainer.Hot = value;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            // Entering the panel always clears the highlight on its container.
            Hot = false;
            base.OnEnter(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Matches the subscription in OnHandleCreated, so a disposed panel no longer
                // receives idle callbacks.
                Application.Idle -= CheckShowStatus_Idle;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The UpdateEnabled value set here is overridden to false by the
        /// constructor right afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (BasePanel));
            imageList = new ImageList(components);
            actionList = new ActionList(components);
            ((ISupportInitialize) (actionList)).BeginInit();
            SuspendLayout();
            // 
            // imageList
            // 
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(imageList, "imageList");
            imageList.TransparentColor = Color.Transparent;
            // 
            // actionList
            // 
            actionList.DesignAtRuntime = false;
            actionList.Images = imageList;
            actionList.UpdateEnabled = true;
            // 
            // BasePanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            MinimumSize = new Size(150, 100);
            Name = "BasePanel";
            ((ISupportInitialize) (actionList)).EndInit();
            ResumeLayout(false);
        }
    }
}

/*
 * Shows a row of deal widgets, one per contract, in a flow layout panel, and keeps them registered
 * with DealWidgetsManager.Instance only while the panel is shown. AttachWidget brings each widget
 * in: it hooks mouse and options events, gives the widget the panel's single options object and
 * appends the panel's menu actions to the widget's own context menu. DetachWidget undoes each of
 * those steps. New widgets come from the add actions or from the static Execute, which parks a
 * contract in a static field until a visible panel uses it. Selection, drag reordering, undocking
 * and saving all work on the flow panel's Controls collection, whose order is the display order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Actions;
using TORLAFEN.Data;
using TORLAFEN.API.UI.Controls.DealWidget;

namespace TORLAFEN.API.UI
{
    [BusinessPanel("Deal Manager", SuperCategory = "Deal Manager", MultipleMode = MultipleMode.Signleton, DefaultShowTools = true, ActivateInForm = true), ForexPanel]
    public class DealWidgetsPanel : BasePanel
    {
        /// <summary>
        /// Holds the widgets restored from saved state, which OnLoad attaches, and is refilled from
        /// the flow panel by WriteState just before saving.
        /// </summary>
        private List<DealWidget> _widgetsStorage = new List<DealWidget>();
        /// <summary>
        /// One options instance that every attached widget receives by reference, so a change made
        /// through any widget applies to all of them.
        /// </summary>
        private DealWidgetOptions _options = new DealWidgetOptions();
        /// <summary>
        /// Keeps OnLoad from attaching the stored widgets a second time if the panel is loaded
        /// again.
        /// </summary>
        private bool _fistTime = true;

        public DealWidgetsPanel() { InitializeComponent(); }

        public override ContextMenuStrip ContextMenu { get { return contextMenu; } }

        [XmlSerializable]
        public List<DealWidget> WidgetsStorage { get { return _widgetsStorage; } set { _widgetsStorage = value; } }
        [XmlSerializable]
        public bool Wrap
        {
            // Wrapping is held by the flow panel itself, not by a field, so the saved value is
            // whatever the panel currently shows.
            get { return flowPanel.WrapContents; }
            set 
            {
                flowPanel.WrapContents = value;
                // Removing and re-adding every control, in the same order, makes the flow panel
                // lay them out again; this is done only while a horizontal scroll bar is showing.
                if (flowPanel.HorizontalScroll.Visible)
                {
                    // The controls are copied first because the Controls collection cannot change
                    // while it is being enumerated.
                    List<Control> controls = new List<Control>();
                    foreach (Control control in flowPanel.Controls)
                        controls.Add(control);
                    flowPanel.Controls.Clear();
                    foreach (Control control in controls)
                        flowPanel.Controls.Add(control);
                }
            }
        }
        [XmlSerializable]
        public DealWidgetOptions Options { get { return _options; } set { _options = value; } }
        /// <summary>
        /// Used for a widget coming back from outside this panel; it is registered with the manager
        /// only if the panel is on screen, matching the rule that OnShow and OnHide apply to every
        /// widget.
        /// </summary>
        public void DockWidget(DealWidget widget)
        {
            AttachWidget(widget);
            if (ViewManager.IsOnScreen(this))
                DealWidgetsManager.Instance.RegisterWidget(widget);
        }

        #region Event Handlers
        /// <summary>
        /// The widget chosen by the last mouse down; it is null when nothing is selected, and the
        /// remove and undock actions are disabled while it is null.
        /// </summary>
        private DealWidget _selectedWidget;
        /// <summary>
        /// A contract passed to Execute that is waiting for a panel; it is static, so any instance
        /// can pick it up, and it is cleared once used.
        /// </summary>
        private static TORLAFEN.API.Contract _NewWidgetContract;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_fistTime)
            {
                _fistTime = false;
                foreach (DealWidget widget in WidgetsStorage)
                    AttachWidget(widget);
            }
        }
        /// <summary>
        /// With no widgets, the pending contract is used at once; otherwise the existing widgets
        /// are registered first and the callback then uses the pending contract.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            if (flowPanel.Controls.Count == 0)
                CreateNewWidget();
            else // first, update all widgets
                DealWidgetsManager.Instance.RegisterWidgets(Widgets,
                    new Action<DealWidgetsManager>(delegate(DealWidgetsManager dwm) { CreateNewWidget(); }));
        }
        protected internal override void OnHide()
        {
            base.OnHide();
            DealWidgetsManager.Instance.UnregisterWidgets(Widgets);
        }
        /// <summary>
        /// Enumerates the live Controls collection in display order, so callers must not add or
        /// remove controls while they iterate over it.
        /// </summary>
        private IEnumerable<DealWidget> Widgets
        {
            get
            {
                foreach (Control control in flowPanel.Controls)
                    yield return control as DealWidget;
            }
        }
        /// <summary>
        /// Rebuilding the list from the flow panel means the saved order includes any drag
        /// reordering and leaves out removed or undocked widgets.
        /// </summary>
        public override void WriteState(System.Xml.XmlWriter state)
        {
            WidgetsStorage.Clear();
            foreach (Control control in flowPanel.Controls)
                WidgetsStorage.Add(control as DealWidget);
            base.WriteState(state);
        }
        /// <summary>
        /// The first visible instance is looked up before Activate. If a panel was already visible
        /// it creates the widget at once; otherwise the contract stays pending until a panel's
        /// OnShow uses it.
        /// </summary>
        public static void Execute(TORLAFEN.API.Contract contract)
        {
            _NewWidgetContract = contract;

            DealWidgetsPanel instance = ViewManager.Manager.GetFirstVisible<DealWidgetsPanel>();
            ViewManager.Manager.Activate<DealWidgetsPanel>();
            if (instance != null)
                instance.CreateNewWidget();
        }
        private void CreateNewWidget()
        {
            if (_NewWidgetContract != null)
            {
                CreateWidget(_NewWidgetContract);
                _NewWidgetContract = null;
            }
        }
        /// <summary>
        /// A contract already shown gets no second widget; instead that widget blinks. Twelve
        /// toggles of 125 ms each take about 1.5 s, and the even count leaves the highlight as it
        /// was. The toggles run through Invoke so that the control is only touched on the UI
        /// thread.
        /// </summary>
        private void CreateWidget(TORLAFEN.API.Contract contract)
        {
            if (contract == null)
                return;
            foreach (DealWidget dealWidget in Widgets)
                if (contract.Equals(dealWidget.Contract))
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object x)
                    {
                        for (int i = 0; i < 12; i++)
                        {
                            Invoke(new MethodInvoker(delegate
                            {
                                if (!dealWidget.IsDisposed)
                                    dealWidget.IsHightlighted = !dealWidget.IsHightlighted;
                            }));
                            Thread.Sleep(125);
                        }
                    }));
                    // Returning here also stops the enumeration of Widgets before any control is
                    // added.
                    return;
                }

            DealWidget widget = new DealWidget();
            widget.Contract = contract;
            AttachWidget(widget);
            DealWidgetsManager.Instance.RegisterWidget(widget);
        }
        /// <summary>
        /// Clearing the selection before Dispose stops the actions from acting on a disposed
        /// widget.
        /// </summary>
        private void RemoveWidget(DealWidget widget)
        {
            DetachWidget(widget);
            DealWidgetsManager.Instance.UnregisterWidget(widget);
            _selectedWidget = null;
            widget.Dispose();
        }
        private void AttachWidget(DealWidget widget)
        {
            widget.MouseDown += new MouseEventHandler(widget_MouseDown);
            widget.MouseMove += new MouseEventHandler(widget_MouseMove);
            widget.OptionsChanged += new EventHandler(widget_OptionsChanged);
            // Every widget gets the same instance; DetachWidget replaces it with a copy.
            widget.Options = Options;

            widget.FixedWings = true;
            MergeContextMenu(widget.ContextMenu);
            flowPanel.Controls.Add(widget);
        }

        private void widget_OptionsChanged(object sender, EventArgs e)
        {
            // Any widget's options change redraws every widget, because they all share the one
            // options object.
            foreach (Control control in flowPanel.Controls)
                (control as DealWidget).UpdateWidget();
        }
        private void DetachWidget(DealWidget widget)
        {
            // A detached widget keeps a copy of the settings, so later changes in this panel no
            // longer reach it.
            widget.Options = Options.Clone();
            widget.OptionsChanged -= new EventHandler(widget_OptionsChanged);
            widget.MouseDown -= new MouseEventHandler(widget_MouseDown);
            widget.MouseMove -= new MouseEventHandler(widget_MouseMove);
            UnMergeContextMenu(widget.ContextMenu);
            flowPanel.Controls.Remove(widget);
        }
        /// <summary>
        /// Appends a separator and then one new item per panel menu entry, with each item bound to
        /// the same action through actionList; panel separators are copied as separators.
        /// </summary>
        private void MergeContextMenu(ContextMenuStrip cm)
        {
            if (ContextMenu == null || ContextMenu.Items.Count == 0)
                return;
            cm.Items.Add(new ToolStripSeparator());
            foreach (ToolStripItem item in ContextMenu.Items)
            {
                if (item is ToolStripSeparator)
                {
                    cm.Items.Add(new ToolStripSeparator());
                    continue;
                }
                string name = actionList.GetAction(item);
                ToolStripItem tsmi = new ToolStripMenuItem();
                actionList.SetAction(tsmi, name);
                cm.Items.Add(tsmi);
            }
        }
        /// <summary>
        /// Removes from the end the same count that MergeContextMenu added: the leading separator
        /// plus one per panel item. For 3 panel items the loop runs for i = 0 to 3 and removes 4
        /// entries, so the widget menu must not gain items after the merge.
        /// </summary>
        private void UnMergeContextMenu(ContextMenuStrip cm)
        {
            if (ContextMenu == null || ContextMenu.Items.Count == 0)
                return;
            for (int i = 0; i <= ContextMenu.Items.Count; i++)
                cm.Items.RemoveAt(cm.Items.Count - 1);
        }

        /// <summary>
        /// Moves the highlight from the old selection to the clicked widget; clicking the widget
        /// that is already selected changes nothing.
        /// </summary>
        private void widget_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender != _selectedWidget)
            {
                if (_selectedWidget != null)
                    _selectedWidget.IsHightlighted = false;

                _selectedWidget = sender as DealWidget;
                _selectedWidget.IsHightlighted = true;
            }
        }
        private void actAdd_Click(object sender, EventArgs e)
        {
            TORLAFEN.API.Contract torlafenContract;
            SymbolLookupCriteria criteria = new SymbolLookupCriteria();
            criteria.ContractKinds = new List<ContractKind> { ContractKind.Base, ContractKind.Currency };
            // The lookup is limited to base and currency contracts; a null result, as when nothing
            // is picked, adds no widget.
            torlafenContract = SymbolLookupForm.LookupSymbol(string.Empty, null, criteria);

            if (torlafenContract != null)
                CreateWidget(torlafenContract);
        }
        private void actionList_Update(object sender, EventArgs e)
        {
            actRemove.Enabled = _selectedWidget != null;
            actWrap.Checked = Wrap;
            actUndock.Enabled = actRemove.Enabled;
            // Adding is allowed only while the global client reports a complete connection.
            actAddGroup.Enabled = actAdd.Enabled = TORLAFENClient.Global.CompleteConnected;
        }
        private void actRemove_Click(object sender, EventArgs e)
        {
            RemoveWidget(_selectedWidget);
        }
        /// <summary>
        /// A click on empty panel space clears the selection.
        /// </summary>
        private void flowPanel_Click(object sender, EventArgs e)
        {
            if (_selectedWidget != null)
            {
                _selectedWidget.IsHightlighted = false;
                _selectedWidget = null;
            }
        }
        /// <summary>
        /// If the cursor is over a gap between widgets, the hit test is tried again 10 pixels to
        /// the right and then 10 pixels lower. The dragged widget then takes the target's index,
        /// which pushes the target and later widgets one place along.
        /// </summary>
        private void flowPanel_DragOver(object sender, DragEventArgs e)
        {
            DealWidget sourceWidget = e.Data.GetData(typeof(DealWidget)) as DealWidget;
            if (sourceWidget != null)
            {
                Point point = new Point(e.X, e.Y);
                e.Effect = DragDropEffects.Move;
                Point pnt = flowPanel.PointToClient(point);
                DealWidget targetWidget = flowPanel.GetChildAtPoint(pnt) as DealWidget;
                if (targetWidget == null)
                    targetWidget = flowPanel.GetChildAtPoint(new Point(pnt.X + 10, pnt.Y)) as DealWidget;
                if (targetWidget == null)
                    targetWidget = flowPanel.GetChildAtPoint(new Point(pnt.X, pnt.Y + 10)) as DealWidget;
                if (targetWidget == sourceWidget)
                    return;// NOP
                if (targetWidget == null)
                    return;// NOP
                int newPos = flowPanel.Controls.IndexOf(targetWidget);
                flowPanel.Controls.SetChildIndex(sourceWidget, newPos);
            }
        }
        private void actWrap_Click(object sender, EventArgs e)
        {
            Wrap = !Wrap;
        }
        /// <summary>
        /// The widgets are copied into a list first, because RemoveWidget takes each one out of the
        /// Controls collection being read.
        /// </summary>
        private void actRemoveAll_Click(object sender, EventArgs e)
        {
            List<DealWidget> dealWidgets = new List<DealWidget>();
            foreach (Control control in flowPanel.Controls)
                dealWidgets.Add(control as DealWidget);
            foreach (DealWidget dealWidget in dealWidgets)
                RemoveWidget(dealWidget);
        }
        private void actUnDock_Click(object sender, EventArgs e)
        {
            // The bounds are converted to screen coordinates and then shifted 30 right and 50
            // down, so the popup opens slightly away from where the widget sat.
            Rectangle rect = RectangleToScreen(_selectedWidget.Bounds);
            rect.Offset(30, 50);
            DetachWidget(_selectedWidget);
            DealWidgetsManager.Instance.UnregisterWidget(_selectedWidget);
            DealWidgetPanel.CreatePopup(_selectedWidget, rect);
            _selectedWidget = null;
        }
        /// <summary>
        /// A drag starts only with the left button held and only from the selected widget;
        /// MouseDown selects a widget before it moves.
        /// </summary>
        private void widget_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                DealWidget test = sender as DealWidget;
                if (test == _selectedWidget)
                    test.DoDragDrop(test, DragDropEffects.Move);
            }
        }

        private void actAddGroup_Click(object sender, EventArgs e)
        {
            // Collects the symbols already shown before any widget is added; each Forex contract
            // whose symbol is not in that set then goes through CreateWidget.
            Dictionary<string, int> table = new Dictionary<string, int>();
            foreach (DealWidget dealWidget in Widgets)
                if (!table.ContainsKey(dealWidget.Symbol))
                    table.Add(dealWidget.Symbol, 0);
            foreach (TORLAFEN.API.Contract contract in TORLAFENClient.Global.Contracts)
                if (!table.ContainsKey(contract.Symbol))
                    if (Singleton<FxContractsFilter>.Instance.Test(contract))
                        CreateWidget(contract);
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowPanel;
        private TORLAFEN.UI.Actions.ActionGroup actionGroup;
        private TORLAFEN.UI.Actions.Action actAdd;
        private TORLAFEN.UI.Actions.Action actRemove;
        private TORLAFEN.UI.Actions.Action actWrap;
        private TORLAFEN.UI.Actions.Action actRemoveAll;
        private ContextMenuStrip contextMenu;
        private DealWidget dealWidget1;
        private TORLAFEN.UI.Actions.Action actUndock;
        private TORLAFEN.UI.Actions.Action actAddGroup;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DealWidgetsPanel));
            DealWidgetOptions dealWidgetOptions1 = new DealWidgetOptions();
            this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.actionGroup = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAdd = new TORLAFEN.UI.Actions.Action();
            this.actRemove = new TORLAFEN.UI.Actions.Action();
            this.actAddGroup = new TORLAFEN.UI.Actions.Action();
            this.actRemoveAll = new TORLAFEN.UI.Actions.Action();
            this.actWrap = new TORLAFEN.UI.Actions.Action();
            this.actUndock = new TORLAFEN.UI.Actions.Action();
            this.dealWidget1 = new TORLAFEN.API.UI.Controls.DealWidget.DealWidget();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actionGroup);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // flowPanel
            // 
            this.flowPanel.AllowDrop = true;
            resources.ApplyResources(this.flowPanel, "flowPanel");
            this.flowPanel.ContextMenuStrip = this.contextMenu;
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Click += new System.EventHandler(this.flowPanel_Click);
            this.flowPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.flowPanel_DragOver);
            // 
            // contextMenu
            // 
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // actionGroup
            // 
            this.actionGroup.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAdd,
            this.actRemove,
            this.actAddGroup,
            this.actRemoveAll,
            this.actWrap,
            this.actUndock});
            this.actionGroup.Name = "actionGroup";
            resources.ApplyResources(this.actionGroup, "actionGroup");
            // 
            // actAdd
            // 
            this.actAdd.Image = global::TORLAFEN.API.UI.Properties.Resources.Add;
            this.actAdd.IntroductionDate = new System.DateTime(2008, 10, 30, 20, 56, 4, 453);
            this.actAdd.Name = "actAdd";
            resources.ApplyResources(this.actAdd, "actAdd");
            this.actAdd.Click += new System.EventHandler(this.actAdd_Click);
            // 
            // actRemove
            // 
            this.actRemove.Image = global::TORLAFEN.API.UI.Properties.Resources.Remove;
            this.actRemove.IntroductionDate = new System.DateTime(2008, 10, 30, 20, 56, 5, 906);
            this.actRemove.Name = "actRemove";
            resources.ApplyResources(this.actRemove, "actRemove");
            this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
            // 
            // actAddGroup
            // 
            this.actAddGroup.Image = global::TORLAFEN.API.UI.Properties.Resources.AddGroup;
            this.actAddGroup.IntroductionDate = new System.DateTime(2009, 1, 28, 14, 13, 52, 245);
            this.actAddGroup.Name = "actAddGroup";
            resources.ApplyResources(this.actAddGroup, "actAddGroup");
            this.actAddGroup.Click += new System.EventHandler(this.actAddGroup_Click);
            // 
            // actRemoveAll
            // 
            this.actRemoveAll.Image = global::TORLAFEN.API.UI.Properties.Resources.remove_all;
            this.actRemoveAll.IntroductionDate = new System.DateTime(2008, 11, 17, 20, 4, 43, 671);
            this.actRemoveAll.Name = "actRemoveAll";
            resources.ApplyResources(this.actRemoveAll, "actRemoveAll");
            this.actRemoveAll.Click += new System.EventHandler(this.actRemoveAll_Click);
            // 
            // actWrap
            // 
            this.actWrap.Image = global::TORLAFEN.API.UI.Properties.Resources.wrap;
            this.actWrap.IntroductionDate = new System.DateTime(2008, 11, 13, 12, 17, 9, 74);
            this.actWrap.Name = "actWrap";
            resources.ApplyResources(this.actWrap, "actWrap");
            this.actWrap.Click += new System.EventHandler(this.actWrap_Click);
            // 
            // actUndock
            // 
            this.actUndock.Image = global::TORLAFEN.API.UI.Properties.Resources.Window_Undock;
            this.actUndock.IntroductionDate = new System.DateTime(2009, 1, 21, 19, 25, 59, 406);
            this.actUndock.Name = "actUndock";
            resources.ApplyResources(this.actUndock, "actUndock");
            this.actUndock.Click += new System.EventHandler(this.actUnDock_Click);
            // 
            // dealWidget1
            // 
            this.dealWidget1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.dealWidget1.Contract = null;
            this.dealWidget1.FixedWings = false;
            this.dealWidget1.IsHightlighted = false;
            resources.ApplyResources(this.dealWidget1, "dealWidget1");
            this.dealWidget1.MinimumSize = new System.Drawing.Size(200, 130);
            this.dealWidget1.Name = "dealWidget1";
            this.dealWidget1.Options = dealWidgetOptions1;
            this.dealWidget1.ShowBuyBracket = false;
            this.dealWidget1.ShowHeader = true;
            this.dealWidget1.ShowSellBracket = false;
            // 
            // DealWidgetsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowPanel);
            this.MinimumSize = new System.Drawing.Size(200, 153);
            this.Name = "DealWidgetsPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }


    /// <summary>
    /// Accepts a contract only when AssetClassConditions reports its asset class as Forex;
    /// actAddGroup uses it to decide which contracts get widgets.
    /// </summary>
    class FxContractsFilter : BRIRETO.Filtering.Filters.Filter<TORLAFEN.API.Contract>
    {
        public override bool Test(TORLAFEN.API.Contract item)
        {
            return AssetClassConditions.GetAssetClass(item) == AssetClass.Forex;
        }
    }
}

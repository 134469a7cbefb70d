/*
 * Extends the toolbar with runtime editing, drag-and-drop of buttons, floating in its own window,
 * and XML save and restore. DesignAtRuntime switches between editing mode, where drops are
 * accepted and the trailing extender button is removed, and normal mode, where that button is
 * appended. The dock container is found three parents up on first use and cached until it is
 * disposed. A strip dragged off its own bounds moves into a FloatingPanelForm, which docks it back
 * when closed or moved over a panel. WriteState and ReadState record the panel, bounds, name and
 * visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TORLAFEN.UI.Actions;
using System.Xml;
using System.Reflection;
using System.Drawing.Design;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.UI.Layout
{
    [TypeConverter(typeof(ToolStripTypeConverter))]
    public class ToolStrip : ToolStripUnhidden, IViewState
    {
        /// <summary>
        /// Global switch read by OnEndDrag; when it is false, dragging a strip off its panel never
        /// makes it float.
        /// </summary>
        public static Boolean AllowFloatingPanel = true;

        public ToolStrip()
        {
            this.AutoSize = true;
            this.CanOverflow = true;
            this.Stretch = false;
            this.GripStyle = ToolStripGripStyle.Visible;
        }


        private bool _DesignAtRuntime;
        internal bool DesignAtRuntime
        {
            get
            {
                return this._DesignAtRuntime;
            }
            set
            {
                // Acts only on a real toggle, so setting the same value twice does not append a
                // second extender button.
                if (this._DesignAtRuntime != value)
                {
                    this._DesignAtRuntime = value;
                    this.AutoSize = true;
                    this.AllowDrop = value;
                    if (value)
                    {
                        this.GripStyle = ToolStripGripStyle.Visible;
                        // Removes the extender only when it is the last item, which is where the
                        // normal-mode branch appends it.
                        if (Items.Count > 0 && Items[Items.Count - 1] is ExtenderToolMenuItem)
                        {
                            Items.RemoveAt(Items.Count - 1);
                        }
                        if (Visible)
                        {
                            //Clear unavailable items
                            for (int i = Items.Count - 1; i >= 0; i--)
                            {
                                if (!Items[i].Available)
                                {
                                    Items.RemoveAt(i);
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty strip gets no extender. A strip with items gets one and, if it
                        // has no name, takes the group name of its first action.
                        if (this.Items.Count > 0)
                        {
                            this.Items.Add(new ExtenderToolMenuItem());
                            if (string.IsNullOrEmpty(this.Text)) ResearchToolbarName();
                        }
                    }
                }
            }
        }


        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            // Accepts only ConfDragObject payloads; any other dragged data is refused.
            if (Tools.IsDragged<ConfDragObject>(drgevent.Data))
            {
                drgevent.Effect = DragDropEffects.All;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Reaches the action list through DockContainer, so it depends on the same parent chain.
        /// </summary>
        internal ActionList ActionList
        {
            get
            {
                return DockContainer.ActionList;
            }
        }

        private DockContainer _DockContainer;
        /// <summary>
        /// DockContainer of the ToolStrip
        /// </summary>
        internal DockContainer DockContainer
        {
            get
            {
                // Resolved lazily as the great-grandparent (strip, ToolStripPanel,
                // ToolStripContainer, DockContainer). AttachDockContainer throws when that
                // ancestor is not a DockContainer.
                if (this._DockContainer == null)
                {
                    AttachDockContainer(this.Parent.Parent.Parent as DockContainer);
                }
                return this._DockContainer;
            }
        }
        private void AttachDockContainer(DockContainer dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException("dc");
            }
            // Unsubscribes from the previous container first, so that container's disposal cannot
            // clear the new one.
            if (this._DockContainer != null)
            {
                DetachDockContainer();
            }
            this._DockContainer = dc;
            // When the container is disposed the cache is cleared, so the next read resolves it
            // again from the parents.
            this._DockContainer.Disposed += new EventHandler(DockContainerDisposed);
        }
        private void DetachDockContainer()
        {
            // A fresh delegate removes the earlier subscription because delegates with the same
            // target and method compare equal.
            this._DockContainer.Disposed -= new EventHandler(DockContainerDisposed);
            this._DockContainer = null;
        }

        private void DockContainerDisposed(object sender, EventArgs e)
        {
            this.DetachDockContainer();
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            // The payload holds either a button already on some strip (Item) or a tree node that
            // makes a new one (Node).
            ConfDragObject cdo = Tools.Dragged<ConfDragObject>(drgevent.Data);
            ToolStripItem Item = cdo.Item;
            BaseNode Node = cdo.Node;

            Point p = new Point(drgevent.X, drgevent.Y);
            // Drag coordinates arrive in screen space; GetItemAt needs client coordinates.
            p = PointToClient(p);
            ToolStripItem drag = GetItemAt(p);

            string action = null;
            if (Node != null)
            {
                // A node always yields a new button, and Node.AfterInsert binds it after
                // insertion. A dropped item landing on itself ends the drop with no change.
                Item = Node.CreateButton();
            }
            else if (drag == Item) return;
            else
            {
                // The action name is read before the item is detached; setting Owner to null takes
                // the item off its previous strip.
                action = ActionList.GetAction(Item);
                Item.Owner = null;
                // Menu entries are not placed on a strip as they are; a new button is built from
                // the same action.
                if (Item is ToolMenuItem)
                {
                    Item = StripConfigureForm.CreateButtonFor(ActionList.Find(action));
                }
            }

            
            // Dropping on empty strip area appends at the end.
            if (drag == null)
            {
                Items.Add(Item);
            }
            else
            {
                // The side of the target depends on the drop point. Example: a target spanning x
                // 40 to 80 has middle 60, so a drop at x 70 inserts at its index plus one and a
                // drop at 50 inserts before it.
                int index = Items.IndexOf(drag);
                int middle = (drag.Bounds.Left + drag.Bounds.Right) / 2;
                if (p.X > middle) index++;
                Items.Insert(index, Item);
            }


            if (Node != null)
            {
                Node.AfterInsert(Item);
            }
            else if(action != null)
            {
                // Rebinds the action name to the inserted item, whether it was moved or rebuilt
                // from a menu entry.
                ActionList.SetAction(Item, action);
            }
            // Reached by every drop that changed the strip; the self-drop return skips it.
            DockContainer.MarkEdited();
        }

        private void OverflowOpened(object sender, EventArgs e)
        {
            this.OverflowButton.DropDown.Show(new Point(300,300));
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            // Runs the base handler first, so this rewrite replaces the result the base produced
            // for message 0x21.
            if (m.Msg == 0x21 && m.Result == (IntPtr)2) m.Result = (IntPtr)1;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Reads the internal ToolTip through reflection and clears its tips, so tips bound to
            // the old parent do not stay after reparenting. Mono's ToolStrip has no such property.
            ToolTip toolTip = this.GetType().GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this, null) as ToolTip;
            if (toolTip != null)
            {
                toolTip.RemoveAll();
            }
        }

        protected override void OnEndDrag(EventArgs e)
        {
            // The base puts the strip back in its starting panel if it ended in another container,
            // so Parent here belongs to the original container.
            base.OnEndDrag(e);
            // Floating is skipped while editing at runtime or when AllowFloatingPanel is off.
            if (!DesignAtRuntime && AllowFloatingPanel)
            {
                Point mouse = Control.MousePosition;
                // The mouse point is converted to the parent panel's coordinates, the space Bounds
                // uses, so the test asks whether the drag ended off the strip itself.
                mouse = this.Parent.PointToClient(mouse);
                if (!this.Bounds.Contains(mouse))
                {
                    // Remembered so DockBack can rejoin this panel later.
                    oldPanel = this.Parent as ToolStripPanel;
                    Size size = new Size();
                    // The floating size packs the items along the orientation. A horizontal strip
                    // with items 23, 23 and 40 wide gets width 86 and keeps its current height.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        if (Orientation == Orientation.Horizontal)
                            size.Width += Items[i].Width;
                        else
                            size.Height += Items[i].Height;
                    }
                    if (Orientation == Orientation.Horizontal)
                        size.Height = this.Height;
                    else
                        size.Width = this.Width;
                    CreateFloatingPanel(new Rectangle(Control.MousePosition, size));
                }
            }
        }

        /// <summary>
        /// Tool window that hosts a strip while it floats. Closing it docks the strip back and,
        /// unless the close came from moving it over a panel, hides the strip.
        /// </summary>
        private class FloatingPanelForm : FormFixedToolStripTip
        {
            ToolStrip ToolStrip;

            public FloatingPanelForm(ToolStrip ToolStrip, Rectangle Bounds)
            {
                this.ToolStrip = ToolStrip;
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                Form ParentForm = ToolStrip.DockContainer.FindForm();
                // Copies the owner form's TopMost; with no form found it stays on top.
                if(ParentForm != null) this.TopMost = ParentForm.TopMost;
                else this.TopMost = true;
                this.StartPosition = FormStartPosition.Manual;
                this.Location = Bounds.Location;
                this.ShowInTaskbar = false;
                
                // The layout style is saved here and reapplied after the strip is added to this
                // form.
                ToolStripLayoutStyle OldTSLayout = ToolStrip.LayoutStyle;
                // Detaches the strip from its panel before it is added here.
                ToolStrip.Parent = null;
                this.ClientSize = Bounds.Size;
                this.Text = "";

                this.Controls.Add(ToolStrip);

                ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
                ToolStrip.LayoutStyle = OldTSLayout;
                ToolStrip.Location = new Point(0, 0);
            }

            public new void Show()
            {
                // ClientSize is saved and set again after Show, keeping the size taken from the
                // strip whatever Show changes.
                Size S = ClientSize;
                base.Show(this.ToolStrip.DockContainer.FindForm());
                ClientSize = S;
            }

            /// <summary>
            /// Stays true unless OnMove closes the form to dock, so a user close also hides the
            /// strip in OnClosed.
            /// </summary>
            private bool Hidding = true;

            protected override void OnClosed(EventArgs e)
            {
                // Docks back first, while the strip is still on this form, because DockBack finds
                // the floating form through FindForm.
                this.ToolStrip.DockBack();
                base.OnClosed(e);
                if (Hidding) this.ToolStrip.Visible = false;
            }

            protected override void OnControlAdded(ControlEventArgs e)
            {
                // While the strip is hosted here, its resizes drive the window's client size;
                // OnControlRemoved unhooks the handler.
                base.OnControlAdded(e);
                if (e.Control is ToolStrip)
                {
                    (e.Control as ToolStrip).Resize += new EventHandler(ToolStrip_Resize);
                }
            }

            protected override void OnControlRemoved(ControlEventArgs e)
            {
                base.OnControlRemoved(e);
                if (e.Control is ToolStrip)
                {
                    (e.Control as ToolStrip).Resize -= new EventHandler(ToolStrip_Resize);
                }
            }

            protected override void OnMove(EventArgs e)
            {
                base.OnMove(e);
                // Docking by move happens only while the container is shown, toolbars are unlocked
                // and toolbars are displayed.
                if (Visible && ToolStrip.DockContainer.Visible && !ToolStrip.DockContainer.LockToolBars && this.ToolStrip.DockContainer.ShowToolBars)
                {
                    Rectangle ToolStripRect = ToolStrip.DockContainer.RectangleToClient(Bounds);
                    Point mp = ToolStrip.DockContainer.PointToClient(Control.MousePosition);
                    // Looks for a panel only when the window overlaps the tool strip container,
                    // compared in dock container client coordinates.
                    if (ToolStripRect.IntersectsWith(ToolStrip.DockContainer.toolStripContainer.Bounds))
                    {
                        // The threshold is a third of the window area: a 300 by 30 window needs
                        // more than 3000 pixels of overlap. The largest overlap above it wins, and
                        // a panel under the mouse is taken otherwise; later panels in the loop can
                        // replace an earlier choice.
                        int AreaSize = Bounds.Width * Bounds.Height / 3;
                        ToolStripPanel panel = null;
                        foreach (Control SC in ToolStrip.DockContainer.toolStripContainer.Controls)
                        {
                            if (SC is ToolStripPanel)
                            {
                                Rectangle PanelRect = SC.Bounds;
                                ToolStripPanel TSP = SC as ToolStripPanel;
                                // Uses the panel's non-public DragBounds where reflection finds
                                // it, mapped to container coordinates; otherwise it uses the
                                // panel's plain bounds.
                                PropertyInfo pi = typeof(ToolStripPanel).GetProperty("DragBounds", BindingFlags.NonPublic | BindingFlags.Instance);
                                if (pi != null)
                                {
                                    PanelRect = (Rectangle)(pi.GetValue(TSP, null));
                                    PanelRect = TSP.RectangleToScreen(PanelRect);
                                    PanelRect = ToolStrip.DockContainer.toolStripContainer.RectangleToClient(PanelRect);
                                }

                                Rectangle TestRect = PanelRect;
                                // TestRect keeps the unclipped rectangle for the mouse test, since
                                // Intersect changes PanelRect in place.
                                PanelRect.Intersect(ToolStripRect);
                                int OverlapArea = PanelRect.Width * PanelRect.Height;
                                if (AreaSize < OverlapArea)
                                {
                                    AreaSize = OverlapArea;
                                    panel = TSP;
                                }
                                else if (TestRect.Contains(mp))
                                {
                                    panel = TSP;
                                }
                            }
                        }
                        if (panel != null)
                        {
                            // Hands the chosen panel to DockBack, which OnClosed calls.
                            ToolStrip.oldPanel = panel;
                            Hidding = false;
                            this.Close();
                        }
                    }
                }
            }
            private void ToolStrip_Resize(object sender, EventArgs e)
            {
                this.ClientSize = (sender as Control).Size;
            }

        }

        /// <summary>
        /// System Panel from which the strip is floating, to return when re-joining.
        /// </summary>
        internal ToolStripPanel oldPanel;

        /// <summary>
        /// Join the ToolStrip back to its old container
        /// </summary>
        internal void DockBack()
        {
            // Does nothing unless the strip is currently hosted by a floating form.
            FloatingPanelForm floating = this.FindForm() as FloatingPanelForm;
            if (floating != null)
            {
                // Drops the fixed horizontal or vertical layout a restored floating strip gets, so
                // the joined panel sets its orientation.
                LayoutStyle = ToolStripLayoutStyle.StackWithOverflow;
                // A remembered panel needs client coordinates, so the window location is
                // converted. Without one, the container's own Join gets the location unconverted.
                if (this.oldPanel != null)
                    this.oldPanel.Join(this, oldPanel.PointToClient(floating.Location));
                else
                    this.DockContainer.toolStripContainer.Join(this, floating.Location);
                DockContainer.UpdateGripStyle();

                // Keeps FloatingToolStrips limited to strips that are still floating.
                this.DockContainer.FloatingToolStrips.Remove(this);
            }
        }

        /// <summary>
        /// Close the toolstrip floating panel
        /// </summary>
        internal void CloseFloatingPanel()
        {
            FloatingPanelForm floating = this.FindForm() as FloatingPanelForm;
            if (floating != null)
            {
                // Closing runs FloatingPanelForm.OnClosed, which docks the strip back and hides
                // it.
                floating.Close();
            }
        }

        /// <summary>
        /// Place the Toolbar in a floating Panel
        /// </summary>
        /// <param name="Bounds">Position where the panel should be displayed</param>
        internal void CreateFloatingPanel(Rectangle Bounds)
        {
            //Display
            FloatingPanelForm fl = new FloatingPanelForm(this, Bounds);
            fl.Show();

            // Guarded so a strip already listed is not added twice; ReadState lists a restored
            // floating strip itself.
            if (!DockContainer.FloatingToolStrips.Contains(this))
            {
                DockContainer.FloatingToolStrips.Add(this);
            }
        }

        internal void WriteState(XmlWriter state, string ElementName, bool WriteItems)
        {
            // Writes nothing when items are requested but the strip has none, and nothing for a
            // strip with no parent.
            if (WriteItems && Items.Count == 0) return;
            if (state == null)
                throw new ArgumentNullException("state");
            if (this.Parent == null)
                return;
            // The finally closes the element even if writing fails midway, so the XML writer's
            // nesting stays balanced.
            state.WriteStartElement(ElementName);
            try
            {
                String PanelName = null;
                Rectangle Bounds = this.Bounds;
                if (this.FindForm() is FloatingPanelForm)
                {
                    // A floating strip saves screen coordinates and its orientation, which
                    // ReadState uses to pick the layout style; a docked strip saves bounds
                    // relative to its panel.
                    PanelName = "Floating";
                    Bounds = this.Parent.RectangleToScreen(Bounds);
                    state.WriteAttributeString("Orientation", Orientation.ToString());

                }
                else
                {
                    // A docked strip's grandparent is the ToolStripContainer. A parent that is
                    // none of its four panels leaves the Panel attribute unwritten.
                    ToolStripContainer tsc = (this.Parent.Parent as ToolStripContainer);
                    if (ReferenceEquals(this.Parent, tsc.TopToolStripPanel))
                    {
                        PanelName = "Top";
                    }
                    else if (ReferenceEquals(this.Parent, tsc.RightToolStripPanel))
                    {
                        PanelName = "Right";
                    }
                    else if (ReferenceEquals(this.Parent, tsc.BottomToolStripPanel))
                    {
                        PanelName = "Bottom";
                    }
                    else if (ReferenceEquals(this.Parent, tsc.LeftToolStripPanel))
                    {
                        PanelName = "Left";
                    }
                }
                if (PanelName != null)
                    state.WriteAttributeString("Panel", PanelName);
                state.WriteAttributeString("Left", Bounds.Left.ToString());
                state.WriteAttributeString("Top", Bounds.Top.ToString());
                state.WriteAttributeString("Width", Bounds.Width.ToString());
                state.WriteAttributeString("Height", Bounds.Height.ToString());

                state.WriteAttributeString("Name", Text);
                // _Visible is the visibility last asked for, not the base control's current state.
                state.WriteAttributeString("Visible", _Visible.ToString());
                state.WriteAttributeString("LastVisible", _LastVisible.ToString());
                state.WriteAttributeString("Stretch", Stretch.ToString());

                if (WriteItems)
                {
                    DockContainer.WriteToolStipItems(ActionList, state, Items);
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void WriteState(XmlWriter state)
        {
            // Uses the runtime type name as the element name, so a subclass writes under its own
            // name.
            this.WriteState(state, this.GetType().Name, true);
        }


        public void ReadState(XmlElement state)
        {
            // Restores into the current grandparent container, the same chain WriteState uses.
            ReadState(state, this.Parent.Parent as ToolStripContainer, true);
        }
        public void ReadState(XmlElement state, ToolStripContainer toolStripContainer, bool readItems)
        {
            //Attributes
            Point Location = this.Location;
            // The current location and size are kept when Left or Width are missing. Top is read
            // whenever Left is present, and Height whenever Width is.
            Size Size = this.Size;

            if (state.Attributes["Left"] != null)
            {
                Location.X = int.Parse(state.Attributes["Left"].Value);
                Location.Y = int.Parse(state.Attributes["Top"].Value);
                if (state.Attributes["Width"] != null)
                {
                    Size.Width = int.Parse(state.Attributes["Width"].Value);
                    Size.Height = int.Parse(state.Attributes["Height"].Value);
                }
                if (state.Attributes["Stretch"] != null)
                {
                    this.Stretch = bool.Parse(state.Attributes["Stretch"].Value);
                }
            }

            ToolStripPanel parent = this.Parent as ToolStripPanel;
            if (state.Attributes["Panel"] != null)
            {
                // FloatingBounds keeps the saved rectangle for floating and docked strips alike.
                this.FloatingBounds = new Rectangle(Location, Size);

                String Panel = state.Attributes["Panel"].Value;
                if (Panel == "Floating")
                {
                    // A floating strip is not put into a window here. It gets a fixed layout from
                    // the saved orientation and is registered with the dock container.
                    this.AutoSize = false;
                    ToolStripLayoutStyle tsls = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                    if (state.Attributes["Orientation"] != null && state.Attributes["Orientation"].Value == "Vertical")
                    {
                        tsls = ToolStripLayoutStyle.VerticalStackWithOverflow;
                    }
                    LayoutStyle = tsls;
                    // Attached explicitly because a strip with no panel parent cannot find
                    // DockContainer through its ancestors.
                    this.AttachDockContainer(toolStripContainer.Parent as DockContainer);
                    this.DockContainer.FloatingToolStrips.Add(this);
                }
                else
                {
                    // An unknown panel name leaves parent as the current panel, which then joins
                    // the strip at the saved location.
                    if (Panel == "Top")
                    {
                        parent = toolStripContainer.TopToolStripPanel;
                    }
                    else if (Panel == "Right")
                    {
                        parent = toolStripContainer.RightToolStripPanel;
                    }
                    else if (Panel == "Bottom")
                    {
                        parent = toolStripContainer.BottomToolStripPanel;
                    }
                    else if (Panel == "Left")
                    {
                        parent = toolStripContainer.LeftToolStripPanel;
                    }
                    parent.Join(this, Location);
                }
            }

            //Custom Attributes
            if (state.Attributes["Name"] != null)
            {
                this.Text = state.Attributes["Name"].Value;
            }
            // Visibility defaults to true when absent. TryParse writes false on failure, so an
            // unparsable value hides the strip, and the same holds for LastVisible.
            bool Visible = true;
            if (state.Attributes["Visible"] != null)
            {
                bool.TryParse(state.Attributes["Visible"].Value, out Visible);
            }
            this.Visible = Visible;
            if (state.Attributes["LastVisible"] != null)
            {
                bool.TryParse(state.Attributes["LastVisible"].Value, out this._LastVisible);
            }
            if (readItems) ReadItems(state);
        }

        internal void ReadItems(XmlElement State)
        {
            // Layout is suspended while items are rebuilt from XML and the extender is appended.
            SuspendLayout();
            DockContainer.ReadToolStripItems(ActionList, State, Items);
            ResearchToolbarName();


            // An empty strip is hidden whatever visibility was saved.
            Visible = Items.Count > 0 && Visible;
            // The extender goes last, after the name lookup, which is the position DesignAtRuntime
            // checks when it removes it.
            this.Items.Add(new ExtenderToolMenuItem());
            ResumeLayout();
            AutoSize = true;

        }

        /// <summary>
        /// Backs the shadowing Visible property below, so the visibility last asked for is kept and
        /// saved even where the base property reports otherwise.
        /// </summary>
        private bool _Visible = true;

        /// <summary>
        /// Dit-on si le toolbar est visible ?
        /// </summary>
        public new Boolean Visible
        {
            get
            {
                return this._Visible;
            }
            set
            {
                this._Visible = value;
                base.Visible = this._Visible;
            }
        }

        /// <summary>
        /// Saved and restored through WriteState and ReadState; false until read or set.
        /// </summary>
        private bool _LastVisible=false;
        internal Boolean LastVisible
        {
            get
            {
                return this._LastVisible;
            }
            set
            {
                this._LastVisible = value;
            }
        }




        /// <summary>
        /// Define the name of the toolbar if not exist by the
        /// name of the group of its Actions
        /// </summary>
        private void ResearchToolbarName()
        {
            // Takes the localized group name of the first item bound to a known action. Items
            // without one are skipped, and the text stays empty if none match.
            if (string.IsNullOrEmpty(Text))
            {
                foreach(ToolStripItem tsi in Items)
                {
                    String ActionName = ActionList.GetAction(tsi);
                    if (!String.IsNullOrEmpty(ActionName))
                    {
                        Action a = ActionList.Find(ActionName);
                        if (a != null)
                        {
                            Text = a.Group.LocalizedText;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set by ReadState from the saved location and size.
        /// </summary>
        internal Rectangle FloatingBounds;

        /// <summary>
        /// The toolbar's name as the menus show it: its text (its group's name), else its control name.
        /// </summary>
        public string DisplayText
        {
            // Falls back to the control Name, then to an empty string, so callers never get null.
            get { return !string.IsNullOrEmpty(Text) ? Text : Name ?? string.Empty; }
        }
    }
}

/*
 * Splits its area into two halves, each holding at most one child control, and saves or rebuilds
 * that tree of views as XML. WriteState writes a Ratio attribute and then exactly two child
 * elements, one per half; ReadState reads them back by position and has ViewManager.Manager create
 * the controls. Adding or removing a child updates the panels' minimum sizes and the splitter
 * limits, and the container's Text follows whichever child holds the focus.
 */
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Lets docking code reach a container's dock sites and client area without knowing its
    /// concrete type.
    /// </summary>
    public interface IDockingContainer
    {
        DockSiteList DockSites { get; }

        System.Drawing.Rectangle ClientRectangle { get; }
    }

    public abstract class SplitContainer : SplitContainerBase, IDockingContainer, IViewState, IUpdateMinSize
    {
        /// <summary>
        /// One list per container, handed out through DockSites.
        /// </summary>
        protected TORLAFEN.UI.DockSiteList Sites = new TORLAFEN.UI.DockSiteList();

        public SplitContainer()
            : base()
        {
            // Both halves are watched so any child change refreshes the minimum sizes and the
            // title hooks.
            Panel1.ControlAdded += new ControlEventHandler(Panel_ControlAdded);
            Panel1.ControlRemoved += new ControlEventHandler(Panel_ControlRemoved);
            Panel2.ControlAdded += new ControlEventHandler(Panel_ControlAdded);
            Panel2.ControlRemoved += new ControlEventHandler(Panel_ControlRemoved);
            TabStop = false;
        }

        /// <summary>
        /// The getter returns Panel1's first control, or null when Panel1 is empty; the setter
        /// clears Panel1 before adding, so it holds one control at a time.
        /// </summary>
        public Control One
        {
            get
            {
                if (Panel1.Controls.Count > 0)
                {
                    return Panel1.Controls[0];
                }
                return null;
            }
            set
            {
                Panel1.Controls.Clear();
                Panel1.Controls.Add(value);
            }
        }

        /// <summary>
        /// Same rules as One, applied to Panel2.
        /// </summary>
        public Control Two
        {
            get
            {
                if (Panel2.Controls.Count > 0)
                {
                    return Panel2.Controls[0];
                }
                return null;
            }
            set
            {
                Panel2.Controls.Clear();
                Panel2.Controls.Add(value);
            }
        }

        public DockSiteList DockSites
        {
            get
            {
                return Sites;
            }
        }

        public System.Drawing.Rectangle ClientRectangle
        {
            get
            {
                // Returns the base value so the interface property matches the control's own
                // client rectangle.
                return base.ClientRectangle;
            }
        }

        public void WriteState(System.Xml.XmlWriter state)
        {
            // The element is named after the runtime type, so each subclass writes its own element
            // name.
            state.WriteStartElement(GetType().Name);
            try
            {
                state.WriteStartAttribute("Ratio");
                // Invariant culture keeps the decimal point a '.', e.g. 0.5 is written "0.5" in
                // every locale, and ReadState parses it the same way.
                state.WriteString(Ratio.ToString(CultureInfo.InvariantCulture.NumberFormat));

                if (One is IViewState)
                {
                    (One as IViewState).WriteState(state);
                }
                else
                {
                    // An empty BasePanel element here keeps the count of child elements at two.
                    state.WriteElementString(typeof(BasePanel).Name, string.Empty);
                }

                if (Two is IViewState)
                {
                    (Two as IViewState).WriteState(state);
                }
                else
                {
                    state.WriteElementString(typeof(BasePanel).Name, string.Empty);
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void ReadState(System.Xml.XmlElement state)
        {
            // Children are read by position: the first child element goes to Panel1 and the last
            // to Panel2. This matches the order WriteState writes them; a half it cannot write
            // holds its place with an element no category knows.
            Ratio = double.Parse(state.Attributes["Ratio"].Value, CultureInfo.InvariantCulture.NumberFormat);

            // Each half is created for the current ClientSize of its panel, and the setter
            // replaces whatever that panel held.
            One = ViewManager.Manager.CreateControl(state.FirstChild as XmlElement, Panel1.ClientSize, null);

            Two = ViewManager.Manager.CreateControl(state.LastChild as XmlElement, Panel2.ClientSize, null);
        }

        #region IUpdateMinSize Members

        public virtual void UpdateMinSize()
        {
            if (One != null)
            {
                // Children's minimum sizes are copied to their panels first, since the splitter
                // limits below are read from the panels.
                Panel1.MinimumSize = One.MinimumSize;
            }
            if (Two != null)
            {
                Panel2.MinimumSize = Two.MinimumSize;
            }
            // Limits follow the split axis: width for Vertical, height otherwise. E.g. a vertical
            // split with children of minimum width 100 and 150 gives MinSize 100 and MinExtra 150.
            splitter.MinSize = Orientation == System.Windows.Forms.Orientation.Vertical ? Panel1.MinimumSize.Width : Panel1.MinimumSize.Height;
            splitter.MinExtra = Orientation == System.Windows.Forms.Orientation.Vertical ? Panel2.MinimumSize.Width : Panel2.MinimumSize.Height;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Removing with new delegate instances works because delegates to the same method on
            // the same target compare equal.
            Panel1.ControlAdded -= new ControlEventHandler(Panel_ControlAdded);
            Panel1.ControlRemoved -= new ControlEventHandler(Panel_ControlRemoved);
            Panel2.ControlAdded -= new ControlEventHandler(Panel_ControlAdded);
            Panel2.ControlRemoved -= new ControlEventHandler(Panel_ControlRemoved);
        }

        void Panel_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Both events were hooked to Control_TextChanged when the child was added, so both are
            // unhooked here.
            e.Control.TextChanged -= new System.EventHandler(Control_TextChanged);
            e.Control.Enter -= new System.EventHandler(Control_TextChanged);
            UpdateMinSize();
        }

        void Panel_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.TextChanged += new System.EventHandler(Control_TextChanged);
            // Enter also runs Control_TextChanged, so focusing a child puts its text on the
            // container.
            e.Control.Enter += new System.EventHandler(Control_TextChanged);
            // A newly added child's text becomes the title at once, whether or not it has focus.
            Text = e.Control.Text;
            UpdateMinSize();
        }

        void Control_TextChanged(object sender, System.EventArgs e)
        {
            Control s = sender as Control;
            // Only the child holding the focus sets the title, so a text change in the other half
            // leaves it as is.
            if (s.ContainsFocus)
            {
                this.Text = s.Text;
            }
        }
    }
}

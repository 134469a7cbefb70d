/*
 * Panel whose top strip is a clickable caption, and whose AccordionPanel siblings in the same
 * parent act as stacked sections. Expanding one section first collapses the sibling that is
 * currently expanded. Each toggle lays out every sibling again from the parent. Sections are
 * ordered by their current Top. Collapsed sections get only header height, and the expanded one
 * takes the rest of the parent's client height. The parent's MinimumSize is set at the same time.
 * The topmost section expands itself when its handle is created, and caption drawing is left to
 * AccordionRenderer.Current.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace TORLAFEN.UI.Controls
{
    public class AccordionPanel: Panel
    {
        /// <summary>
        /// Caption strip height: the font height with a floor of 13, plus 4. For example, a 15 px
        /// font gives 19, and an 11 px font gives 17.
        /// </summary>
        internal int HeaderHeight
        {
            get { return Math.Max(13, this.Font.Height) + 4; }
        }

        internal int MinTrackWidthRight
        {
            get { return HeaderHeight * 3; }
        }

        /// <summary>
        /// Minimum width a collapsed section adds to the parent: three header heights plus 6. For
        /// example, a header of 17 gives 51 + 6 = 57.
        /// </summary>
        internal int MinHeaderWidth
        {
            get { return MinTrackWidthRight + 6; }
        }

        public AccordionPanel()
        {
            InitializeComponent();

            this.Text = "Header";

            // Called directly because the Collapsed setter ignores a value equal to the field,
            // which already starts true. This shrinks the panel to its header. Parent is still
            // null here, so UpdateLayout returns at once.
            SetCollapsed(true);

            // Top padding keeps laid-out children 2 px below the caption strip.
            this.Padding = new System.Windows.Forms.Padding(0, HeaderHeight + 2, 0, 0);
        }

        private bool collapsed = true;
        [DefaultValue(true)]
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (value != collapsed)
                    SetCollapsed(value);
            }
        }

        /// <summary>
        /// The expanded sibling is collapsed before this flag changes, while this panel still
        /// counts as collapsed, so ExpandedSection cannot return this panel itself. Expanding does
        /// not set a height here; UpdateLayout assigns it.
        /// </summary>
        private void SetCollapsed(bool value)
        {
            if (!value)
            {
                AccordionPanel expanded = ExpandedSection;
                if (expanded != null)
                    expanded.Collapsed = true;
            }

            collapsed = value;

            if(value)
                this.Height = HeaderHeight;

            UpdateLayout();
            this.Invalidate();
        }

        /// <summary>
        /// Positions every sibling section, not just this one, so it is the single place where the
        /// stack's geometry is decided.
        /// </summary>
        private void UpdateLayout()
        {
            if(this.Parent == null)
                return;

            List<AccordionPanel> sections = new List<AccordionPanel>(Sections);
            sections.Sort(delegate(AccordionPanel x, AccordionPanel y)
            {
                return x.Top.CompareTo(y.Top);
            });


            int totalHeight = 0;
            int totalWidth = 0;
            foreach (AccordionPanel section in sections)
            {
                if (section.Collapsed)
                {
                    totalHeight += HeaderHeight;
                    totalWidth = Math.Max(totalWidth, MinHeaderWidth);
                }
                else
                {
                    // An expanded section needs room down to the bottom of its lowest child, and
                    // at least its header height.
                    totalHeight += Math.Max(section.GetBottomOfChildren(), HeaderHeight);
                    totalWidth = Math.Max(totalWidth, section.MinimumSize.Width);
                }
            }

            this.Parent.MinimumSize = new Size(totalWidth, totalHeight);

            // Space left for the expanded section: client height minus one header per collapsed
            // section. For example, a client height of 300 with two collapsed sections of 19
            // leaves 262.
            int extraSpace = this.Parent.ClientSize.Height;
            foreach (AccordionPanel section in sections)
            {
                if (section.Collapsed)
                {
                    extraSpace -= HeaderHeight;
                }
            }

            int lastEnd = 0;
            // Sections above the expanded one anchor to the top, and those below it anchor to the
            // bottom, while the expanded one stretches. A parent resize then grows or shrinks only
            // the expanded section without running this method again.
            AnchorStyles curStyle = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            foreach (AccordionPanel section in sections)
            {
                int height = section.Collapsed ?
                    section.HeaderHeight :
                    Math.Max(section.HeaderHeight, extraSpace);

                section.Bounds = new Rectangle(
                    0, lastEnd,
                    this.Parent.ClientSize.Width, height);

                lastEnd += height;

                if (section.Collapsed)
                {
                    section.Anchor = curStyle;
                }
                else
                {
                    section.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    curStyle = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
            }
        }

        /// <summary>
        /// The getter always reports None and the setter forces None, so docking cannot override
        /// the stacking done by UpdateLayout.
        /// </summary>
        public override System.Windows.Forms.DockStyle Dock
        {
         	get
            {
			 return System.Windows.Forms.DockStyle.None;
         	}
         	set
            {
			 base.Dock = System.Windows.Forms.DockStyle.None;
         	}
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            MoveChildrenOutOfHeader();
            if (IsTopSection)
            {
                Collapsed = false;
                UpdateLayout();
            }
        }

        /// <summary>
        /// If the highest child starts inside the caption strip, every child is shifted down by the
        /// overlap. For example, with a header of 19 and a top child at 5, all children move down
        /// 14. With no children, the panel Height is used, so usually nothing moves.
        /// </summary>
        private void MoveChildrenOutOfHeader()
        {
            int topEnd = GetTopOfChildren();
            int diff = HeaderHeight - topEnd;
            if (diff > 0)
            {
                foreach (Control control in this.Controls)
                {
                    control.Top += diff;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            AccordionRenderer.Current.DrawCaption(e.Graphics, this);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Only clicks within the caption strip toggle the section, and a disabled section
            // ignores them.
            if (e.Y < HeaderHeight && this.Enabled)
            {
                Collapsed = !Collapsed;
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Starts from the panel Height, so an empty panel returns its own height.
        /// </summary>
        private int GetTopOfChildren()
        {
            int height = this.Height;
            foreach (Control control in this.Controls)
            {
                height = Math.Min(control.Top, height);
            } 
            return height;
        }

        /// <summary>
        /// Returns 0 for an empty panel; UpdateLayout then falls back to HeaderHeight.
        /// </summary>
        private int GetBottomOfChildren()
        {
            int height = 0;
            foreach (Control control in this.Controls)
            {
                height = Math.Max(control.Bottom, height);
            }
            return height;
        }

        /// <summary>
        /// Lazily yields every AccordionPanel among the parent's controls, including this one, in
        /// control-collection order; it yields nothing without a parent.
        /// </summary>
        private IEnumerable<AccordionPanel> Sections
        {
            get
            {
                if (this.Parent != null)
                    foreach (Control control in this.Parent.Controls)
                        if (control is AccordionPanel)
                            yield return control as AccordionPanel;
            }
        }

        private AccordionPanel ExpandedSection
        {
            get
            {
                foreach (AccordionPanel section in Sections)
                    if (!section.Collapsed)
                        return section;
                return null;
            }
        }

        /// <summary>
        /// True when no sibling sits higher. Equal Top values count as top, so several sections
        /// sharing one Top would each qualify.
        /// </summary>
        private bool IsTopSection
        {
            get
            {
                int topMost = this.Top;
                foreach (AccordionPanel section in Sections)
                    topMost = Math.Min(topMost, section.Top);
                return topMost == this.Top;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Size = new Size(353, 213);

            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        #endregion

    }
}

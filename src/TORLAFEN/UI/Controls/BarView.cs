/*
 * Shows one value per column of a view as a row of BarItem controls, each labelled with the column
 * title. The constructor creates the ViewT, and ResetView builds one BarItem per column with that
 * column kept in the item's Tag. Changed later reads each Tag to format the text and color for a
 * given T. The font and spacing properties write to every BarItem through SetAll and read back
 * from the first one, or from a spare BarItem when there are none. OnLayout sets the top padding
 * so the rows sit vertically centered in the panel.
 */
using System;
using System.Text;
using TORLAFEN.UI.View;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    ///<summary>
    /// Specialized panel that shows item from a view of T.
    ///</summary>
    ///<typeparam name="T">Containing element.</typeparam>
    ///<typeparam name="ViewT">View type.</typeparam>
    public class BarView<T, ViewT> : FlowLayoutPanel where ViewT : ExtView<T>, new()
    {
        private readonly ViewT _view;
        /// <summary>
        /// Never added to Controls; it only supplies default values to the getters when the view
        /// has no columns.
        /// </summary>
        private readonly BarItem _persistantBar = new BarItem();

        ///<summary>
        /// Constructor.
        ///</summary>
        public BarView()
        {
            this._view = new ViewT();
            this.ResetView();
            this.Padding = new Padding(0);
        }

        ///<summary>
        /// Space width between columns.
        ///</summary>
        public int SpaceWidth
        {
            get
            {
                return this.FirstBarItem.Padding.Right;
            }
            set
            {
                // Each item gets only right padding, which is what the getter reads back; with no
                // items the set value is not kept and the getter returns the spare item's padding.
                SetAll(item => item.Padding = new Padding(0, 0, value, 0));
            }
        }

        private BarItem FirstBarItem
        {
            get
            {
                if (this.Controls.Count > 0)
                {
                    return this.Controls[0] as BarItem;
                }
                else
                {
                    return this._persistantBar;
                }
            }
        }

        ///<summary>
        /// Font of contained headers.
        ///</summary>
        public Font HeaderFont
        {
            get
            {
                return this.FirstBarItem.HeaderFont;
            }
            set
            {
                SetAll(item => item.HeaderFont = value);
            }
        }

        private void SetAll(Action<BarItem> action)
        {
            foreach (Control control in this.Controls)
            {
                // Every control is cast, so any control that is not a BarItem in Controls throws
                // InvalidCastException here.
                action((BarItem)control);
            }
        }

        ///<summary>
        /// Font of contained values.
        ///</summary>
        public Font ValuesFont
        {
            get
            {
                return this.FirstBarItem.ValueFont;
            }
            set
            {
                SetAll(item => item.ValueFont = value);
            }
        }

        ///<summary>
        /// View associated with this item.
        ///</summary>
        public ViewT View
        {
            get
            {
                return this._view;
            }
        }

        ///<summary>
        /// Resets controls from view.
        ///</summary>
        public void ResetView()
        {
            // The new BarItems start with default fonts and padding, so HeaderFont, ValuesFont and
            // SpaceWidth set before this call have to be set again afterwards.
            this.Controls.Clear();
            foreach (IColumn<T> col in this.View.Columns)
            {
                // The column goes in Tag because Changed relies on it to format this item's value.
                this.Controls.Add(new BarItem
                {
                    Value = "0",
                    Header = col.Title,
                    Tag = col
                });
            }
        }

        ///<summary>
        /// Notifies view changed.
        ///</summary>
        ///<param name="item"></param>
        public void Changed(T item)
        {
            foreach (Control control in this.Controls)
            {
                BarItem barItem = (BarItem)control;

                IColumn<T> viewItem = (IColumn<T>)barItem.Tag;
                // A null item gives empty text, but GetColor is still called with the same item.
                barItem.Value = item != null ? viewItem.GetString(item) : "";
                barItem.ValueColor = viewItem.GetColor(item);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Layout"></see> event.
        /// </summary>
        /// <param name="levent">A  that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Controls.Count == 0) return;
            // Only horizontal flows are counted; vertical flows keep their padding as it is.
            if (FlowDirection != FlowDirection.LeftToRight && FlowDirection != FlowDirection.RightToLeft) return;

            int maxWidth = this.ClientRectangle.Width - this.Padding.Horizontal;
            int runWidth = 0;
            int rowCount = 1;
            // Counts how many rows the wrapped items need, e.g. width 100 and three items 40 wide
            // with 6 pixels of horizontal margin give runs 46, 92 and then 138, which exceeds 100,
            // so 2 rows.
            if (WrapContents)
            {
                foreach (Control control in Controls)
                {
                    runWidth += control.Width + control.Margin.Horizontal;
                    if (runWidth > maxWidth)
                    {
                        rowCount++;
                        // The new row's run starts with the width of the item that wrapped,
                        // without its margin.
                        runWidth = control.Width;
                    }
                }
            }

            // Assumes every item has the height of the first one.
            int requiredHeight = this.Controls[0].Height * rowCount;
            // Splits the free height evenly above and below and lifts the result 3 pixels, e.g.
            // Height 40 with one 20-pixel row gives (40 - 20) / 2 - 3 = 7.
            int verticalPadding = (this.Height - requiredHeight) / 2 - 3;
            this.Padding = new Padding(this.Padding.Left, verticalPadding, this.Padding.Right, 0);
        }
    }
}

/*
 * Shows a bold header label above a details-mode list view and keeps the control's minimum width
 * equal to the sum of the list's column widths. Derived classes supply the list through
 * CreateListView and fill it in ResetView, which runs on load and after every font change.
 * UpdateMinSize runs again whenever a column width changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TORLAFEN.API.UI.Controls
{
    public partial class HeaderListPanel : UserControl
    {
        public HeaderListPanel()
        {
            InitializeComponent();
            // Stops users from dragging the columns into a different order.
            listView.AllowColumnReorder = false;
        }

        public ListView ListView
        {
            get
            {
                return listView;
            }
        }

        public new Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                lblHeader.Font = TORLAFEN.UI.Tools.CreateNewFont(value, FontStyle.Bold);
                // The header height is the font height plus the label's top and bottom padding
                // plus two pixels; e.g. 13 + 2 + 2 + 2 = 19.
                lblHeader.Height = value.Height + lblHeader.Padding.Top + lblHeader.Padding.Bottom + 2;
                ListView.Font = value.Clone() as Font;
                // Switching the header style away and back always leaves it Clickable, whatever
                // the style was before.
                ListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                ListView.HeaderStyle = ColumnHeaderStyle.Clickable;
                ResetView();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                ResetView();
                UpdateMinSize();
            }
            base.OnLoad(e);
        }

        protected virtual void ResetView()
        {

        }

        public void UpdateMinSize()
        {
            // Only the width is recomputed; e.g. columns of 80 and 120 give a minimum width of
            // 200, and the minimum height stays as it was.
            int width = 0;
            foreach (ColumnHeader head in ListView.Columns)
            {
                width += head.Width;
            }
            if (MinimumSize.Width != width)
            {
                MinimumSize = new Size(width, MinimumSize.Height);
            }
        }

        private void callsListView_ColumnWidthChanged(object sender, System.Windows.Forms.ColumnWidthChangedEventArgs e)
        {
            UpdateMinSize();
        }

        private void callsListView_ColumnWidthChanging(object sender, System.Windows.Forms.ColumnWidthChangingEventArgs e)
        {
            UpdateMinSize();
        }

        /// <summary>
        /// InitializeComponent calls this from inside the constructor, so an override runs before
        /// the derived class's constructor body.
        /// </summary>
        protected virtual System.Windows.Forms.ListView CreateListView()
        {
            return new System.Windows.Forms.ListView();
        }
    }
}

/*
 * Paints key/value pairs as newspaper-style columns: keys run down one column and their values
 * down the next, and when the control's height is full the list continues in a new key column and
 * value column further right. AddItem and Clear keep the two lists the same length and repaint.
 * OnPaint walks the pairs in groups, calling DrawCol once for keys and once for values from the
 * same start index. DrawCol draws until the height runs out, moves the shared left offset past the
 * widest entry and returns the next index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// Helper class to show key values with wrapping.
    /// </summary>
    public class NameValueListBox : UserControl
    {
        /// <summary>
        /// Keys and values are parallel: the value at an index belongs to the key at the same
        /// index.
        /// </summary>
        private readonly List<string> _keys = new List<string>();
        private readonly List<string> _values = new List<string>();
        private bool _columnAlignment = true;
        private int _space = 3;

        /// <summary>
        /// Constructor.
        /// </summary>
        public NameValueListBox()
        {
            this.BackColor = SystemColors.Window;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            // ColumnsCount divides the control width in OnPaint when ColumnAlignment is on, so it
            // must not be zero then.
            this.ColumnsCount = 2;
        }

        /// <summary>
        /// Space between columns.
        /// </summary>
        public int Space
        {
            get
            {
                return this._space;
            }
            set
            {
                this._space = value;
                this.Invalidate();
            }
        }

        ///<summary>
        /// Count of columns when <see cref="ColumnAlignment"/> is true.
        ///</summary>
        public int ColumnsCount { get; set; }

        ///<summary>
        /// Align columns to their maximum width.
        ///</summary>
        public bool ColumnAlignment
        {
            get
            {
                return this._columnAlignment;
            }
            set
            {
                this._columnAlignment = value;
                this.Invalidate();
            }
        }

        ///<summary>
        /// Add key value pair.
        ///</summary>
        public void AddItem(string key, string value)
        {
            this._keys.Add(key);
            this._values.Add(value);
            this.Invalidate();
        }

        ///<summary>
        /// Remove all items.
        ///</summary>
        public void Clear()
        {
            this._keys.Clear();
            this._values.Clear();
            this.Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"></see> event.
        /// </summary>
        /// <param name="e">A  that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            const int top = 2;
            int start = 0;
            int left = top;
            // Each pass draws one key column and one value column, then moves left for the next
            // pair of columns.
            while (start < this._keys.Count)
            {
                // The index this key column stops at is not used; the value column's stopping
                // index decides where the next group starts.
                this.DrawCol(e.Graphics, this._keys, start, ref left, e.ClipRectangle.Right);
                start = this.DrawCol(e.Graphics, this._values, start, ref left, e.ClipRectangle.Right);
                left += this.Space;
                // Snaps the next group to Width / ColumnsCount only while left is still short of
                // it, e.g. Width 300 and 2 columns snap a left of 105 to 150; groups further right
                // just get a second Space.
                if (this.ColumnAlignment && this.Width / this.ColumnsCount > left)
                {
                    left = this.Width / this.ColumnsCount;
                }
                else
                {
                    left += this.Space;
                }

                // Stops once the next group would start past the area being repainted.
                if (left > e.ClipRectangle.Right)
                {
                    break;
                }
            }
        }

        private int DrawCol(Graphics g, IList<string> lst, int start, ref int left, int rightBorder)
        {
            const int minRequiredWidth = 13;
            int colTop = 0;
            int maxWidth = 0;
            while (start <  lst.Count)
            {
                string text = lst[start];
                Size textSize = Size.Round(g.MeasureString(text, this.Font));
                int newTop = colTop + textSize.Height;
                // The colTop > 0 test always draws at least one entry per column, even if it is
                // taller than the control, so OnPaint's loop always moves forward.
                if (newTop > this.Height && colTop > 0)
                {
                    break;
                }

                maxWidth = Math.Max(maxWidth, textSize.Width);
                // Width clipped to what is left before rightBorder, e.g. left 290, border 300 and
                // text 50 wide give 10.
                int adjustedWidth = Math.Min(left + textSize.Width, rightBorder) - left;
                // Text is drawn with an ellipsis if it fits or if more than 13 pixels remain; a
                // wider text with 13 pixels or less left is shown only as "..." near the border.
                if (textSize.Width <= minRequiredWidth || adjustedWidth > minRequiredWidth)
                {
                    Rectangle rect = new Rectangle(left, colTop, adjustedWidth, textSize.Height);
                    TextRenderer.DrawText(g, text, this.Font, rect, this.ForeColor, this.BackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
                else
                {
                    TextRenderer.DrawText(g, "...", this.Font, new Point(rightBorder - 15, colTop), this.ForeColor, this.BackColor);
                }

                start++;
                colTop = newTop;
            }

            // Moves left by the widest entry measured, including entries drawn cut off, and
            // returns the first index not drawn, which becomes the start of the next column group.
            left = left + maxWidth;
            return start;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NameValueListBox
            // 
            this.Name = "NameValueListBox";
            this.ResumeLayout(false);

        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TORLAFEN.UI.Controls
{
    ///<summary>
    /// Combobox that can contain <see cref="ListSplitter"/>.
    ///</summary>
    public class SplitterCombo : ComboBox
    {
        ///<summary>
        /// Constructor.
        ///</summary>
        public SplitterCombo()
        {
            // Owner drawing is what lets separators render as lines. The DrawMode setter below
            // ignores changes, so this mode stays in place.
            base.DrawMode = DrawMode.OwnerDrawFixed;
        }

        ///<summary>
        /// Represents spliiter used as <see cref="DrawMode.OwnerDrawFixed"/> item.
        ///</summary>
        public static readonly ListSplitter Splitter = new ListSplitter();

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ComboBox.DrawItem"></see> event.
        /// </summary>
        /// <param name="e">A  that contains the event data.</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // -1 is requested when there is no item, for example an empty edit area. Nothing is
            // drawn.
            if (e.Index == -1)
            {
                return;
            }

            object item = Items[e.Index];
            if (item is ListSplitter)
            {
                // A separator gets only a gray line at mid-height, with no background or focus
                // drawn.
                e.Graphics.DrawLine(Pens.Gray, e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 2, e.Bounds.Width, e.Bounds.Y + e.Bounds.Height / 2);
            }
            else
            {
                e.DrawBackground();
                // White text assumes the selected background is the system highlight.
                Brush brush = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? Brushes.White : Brushes.Black;
                e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y);
            }
        }

        ///<summary>
        /// Always <see cref="DrawMode.OwnerDrawFixed"/>.
        ///</summary>
        public new DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            set
            {
            }
        }

        ///<summary>
        /// Raises the <see cref="E:System.Windows.Forms.ComboBox.SelectedIndexChanged"></see> event.
        ///</summary>
        ///<param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Selecting a separator clears the selection and suppresses this event. Setting null
            // raises the change again, which then passes through because null is not a separator.
            if (SelectedItem is ListSplitter)
            {
                SelectedItem = null;
                return;
            }
            base.OnSelectedIndexChanged(e);
        }

        ///<summary>
        /// Separator element.
        ///</summary>
        public class ListSplitter
        {
        }

        ///<summary>
        /// Enumerates list avoiding listsplitters.
        ///</summary>
        ///<typeparam name="T">Same as <see cref="ComboBox.Items"/>.</typeparam>
        public IEnumerable<T> GetItems<T>() where T : class
        {
            foreach(object item in this.Items)
            {
                // The as-cast skips separators and items of other types. With T as object,
                // separators are included.
                T tItem = item as T;
                if (tItem != null)
                {
                    yield return tItem;
                }
            }
        }
    }
}

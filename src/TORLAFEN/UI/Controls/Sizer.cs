using System;
using System.Drawing;
using System.Windows.Forms;


namespace TORLAFEN.UI.Controls
{
    /// <summary>
    /// A sizing Panel window that looks and behaves like a traditional form size grip. Good on forms without a border.
    /// </summary>
    /// <remarks>Typical Usage: Place a Sizer on bottom right of a borderless form. Because it is borderless, it can't be resized. Sizer makes this possible.</remarks>
    public class Sizer : Panel
    {
        private Point _mouseLanding = Point.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Sizer()
        {
            this.Cursor = Cursors.SizeNWSE;
            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.BackColor = Color.Red;
        }

        /// <summary>
        /// Raises the ResizeEvent and enforces the size of the Control at a fixed 7 x 7.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            // Every resize is forced back to 7 x 7. Base OnResize is not called, so Resize
            // handlers are not raised.
            this.Size = new Size(7, 7);
        }

        /// <summary>
        /// Raises the LocationChanged event and makes sure we move to the correct location in the bottom right corner of the parent.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            if (this.Parent != null)
            {
                // Every move snaps the grip back to the parent's bottom-right corner. This uses
                // the parent's outer Width and Height.
                this.Location = new Point(this.Parent.Width - this.Size.Width, this.Parent.Height - this.Size.Height);
            }
        }

        /// <summary>
        /// Raises the MouseDown event and records the MouseDown location.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Offset inside the grip where the press happened. Point.Empty means no drag is in
            // progress.
            this._mouseLanding = e.Location;
        }

        /// <summary>
        /// Raises the MouseUp event and resets the MouseDown location.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this._mouseLanding = Point.Empty;
        }

        /// <summary>
        /// Raises the MouseMove event and resizes the parent if we're in a MouseDown state.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Because Point.Empty marks "no drag", a press exactly at (0, 0) does not start one.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && this.Parent != null && _mouseLanding != Point.Empty)
            {
                // Grows the parent by the distance the cursor moved from the landing offset, never
                // below its MinimumSize. For example, min 200, width 250, moved -80 gives 200.
                int sizerWidthToBe = Math.Max(this.Parent.MinimumSize.Width, this.Parent.Size.Width + (e.X - _mouseLanding.X));
                int sizerHeightToBe = Math.Max(this.Parent.MinimumSize.Height, this.Parent.Size.Height + (e.Y - _mouseLanding.Y));

                this.Parent.Size = new Size(sizerWidthToBe, sizerHeightToBe);
            }
        }

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 32;
                return cp;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"></see> event to draw the background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    }
}

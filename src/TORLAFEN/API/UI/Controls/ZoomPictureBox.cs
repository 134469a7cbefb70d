using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    /// <summary>
    /// A picture box that fits its image into its bounds, keeping the image's proportions; a
    /// double click shows the image at its own size and another fits it again.
    /// </summary>
    public class ZoomPictureBox : PictureBox
    {
        public ZoomPictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        /// <summary>
        /// Whether the whole box is repainted when it is resized.
        /// </summary>
        [DefaultValue(false)]
        public bool RedrawOnResize
        {
            get { return ResizeRedraw; }
            set { ResizeRedraw = value; }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            SizeMode = SizeMode == PictureBoxSizeMode.Zoom ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.Zoom;
            base.OnDoubleClick(e);
        }
    }
}

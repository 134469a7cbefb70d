using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
namespace TORLAFEN.UI
{
    /// <summary>
    /// Edits stored colors in a color dialog
    /// </summary>
    public class StoredColorEditor : UITypeEditor
    {
        /// <summary>
        /// Shared custom colors
        /// </summary>
        public static CustomColorConfig CustomColors = new CustomColorConfig();
        /// <summary>
        /// Custom colors configuration
        /// </summary>
        [XmlSerializable]
        public class CustomColorConfig
        {
            /// <summary>
            /// Array of ARGB ints
            /// </summary>
            public int[] Colors = new int[0];
        }
        /// <summary>
        /// modal style
        /// </summary>
        /// <param name="context"></param>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// edits the value
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // FullOpen shows the custom color section at once, so a color can be picked without an
            // extra click.
            CustomColorDialog dlg = new CustomColorDialog();
            dlg.FullOpen = true;
            using (dlg)
            {
                // A StoredColor is applied through its conversion to Color; a plain Color is
                // accepted too, so the editor works for both property types.
                StoredColor val = value as StoredColor;
                if (val != null)
                    dlg.Color = val;
                else if (value is Color)
                    dlg.Color = (Color)value;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The result is always a new StoredColor, even when the property held a plain
                    // Color.
                    return new StoredColor(dlg.Color);
                }
                // Cancel returns the incoming value unchanged, so the grid sees no edit.
                return value;
            }
        }
        /// <summary>
        /// always paint
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// draw the color filling rectangle
        /// </summary>
        /// <param name="e"></param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is StoredColor)
            {
                // Only StoredColor values get a swatch; any other value leaves the preview box
                // unpainted.
                Color col = (Color)(e.Value as StoredColor);
                PaintValueEventArgs ee = new PaintValueEventArgs(e.Context, col, e.Graphics, e.Bounds);
                using (SolidBrush br = new SolidBrush(col))
                {
                    e.Graphics.FillRectangle(br, e.Bounds);
                }
            }
        }
    }
}

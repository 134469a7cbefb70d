/*
 * Paints a preview of a line width in a property grid instead of offering an editor: a black
 * horizontal line as thick as the value, drawn across the middle of the cell.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TORLAFEN.Chart.Controls
{
    public class LineWidthEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // The value is read through its text form, so a boxed int of 3 paints a three-pixel
            // line, while text that is not an integer throws.
            int width = int.Parse(e.Value.ToString());
            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2f;
            Pen pmain = new Pen(Color.Black);
            try
            {
                pmain.Width = width;
                e.Graphics.DrawLine(pmain, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
            }
            finally
            {
                if (pmain != null)
                {
                    pmain.Dispose();
                }
            }
        }
    }
}

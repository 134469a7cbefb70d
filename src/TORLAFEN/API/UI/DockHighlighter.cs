/*
 * Turns the transparent window into one that lets mouse input pass through to the windows beneath
 * it, by adding the WS_EX_TRANSPARENT extended style.
 */
using System.Windows.Forms;


namespace TORLAFEN.API.UI
{
    public class DockHighlighter : TORLAFEN.UI.Layout.TransparentWindow
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= (int)(Win32Api.WindowExStyle.WS_EX_TRANSPARENT);
                return cp;
            }
        }
    }
}

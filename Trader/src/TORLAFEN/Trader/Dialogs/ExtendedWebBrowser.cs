/*
 * Extends the Windows Forms browser so it raises Destroying when a child window reports through
 * WM_PARENTNOTIFY that it is being destroyed.
 */
using TORLAFEN.UI;
using System.Windows.Forms;

namespace TORLAFEN.Trader.Dialogs
{
    public class ExtendedWebBrowser : WebBrowser
    {
        private const int WM_PARENTNOTIFY = 0x210;
        private const int WM_DESTROY = 0x2;
        public event SimpleDelegate Destroying;

        protected override void WndProc(ref Message m)
        {
            int msg = m.Msg;
            if (msg != WM_PARENTNOTIFY)
            {
                base.WndProc(ref m);
            }
            else
            {
                if (!DesignMode)
                {
                    int val = m.WParam.ToInt32();
                    if (val == WM_DESTROY)
                    {
                        SimpleDelegate handler = Destroying;
                        if (handler != null)
                            handler();
                    }
                }
                // Parent-notify messages bypass the browser's own handling and go straight to
                // default window processing, whether or not the event fired.
                DefWndProc(ref m);
            }
        }
    }
}

/*
 * Extends the Windows Forms horizontal scroll bar so that mouse-wheel input, and two specific
 * window messages after the base class has handled them, also reach the WmReflectScroll hook.
 */
using Microsoft.Win32;
using System.Windows.Forms;

namespace TORLAFEN.Chart.Controls
{
    class HScrollBar : System.Windows.Forms.HScrollBar
    {
        /// <summary>
        /// Keeps only the low 16 bits of n; for example 0x00030005 gives 5.
        /// </summary>
        public static int LOWORD(int n)
        {
            return n & 0xffff;
        }


        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            WmReflectScroll();
        }


        private void WmReflectScroll()
        {
        }


        /// <summary>
        /// Calls the base handler first, then checks the message code.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            int msg = m.Msg;
            switch (msg)
                {
                    case 0x2114:
                    case 0x2115:
                        {

                            WmReflectScroll();
                        }
                        break;
                }
            }
        
    }
}

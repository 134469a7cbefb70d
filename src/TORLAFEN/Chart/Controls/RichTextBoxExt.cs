/*
 * Suppresses a rich text box's painting and TextChanged events while a batch of edits runs.
 * BeginUpdate clears a paint flag, which makes WndProc swallow paint messages and OnTextChanged
 * skip raising the event; EndUpdate sets it again. RTBEUpdate calls BeginUpdate when it is
 * constructed and EndUpdate when it is disposed, so wrapping edits in a using block restores
 * painting even if an edit throws.
 */
using System;
using System.Windows.Forms;

namespace TORLAFEN.Chart.Controls
{
    public class RichTextBoxExt : System.Windows.Forms.RichTextBox
    {
        private bool m_bPaint = true;
        public RichTextBoxExt()
        {
            this.DoubleBuffered = true;
        }
        public bool InUpdating 
        {
            get 
            {
                return !m_bPaint;
            }
        }
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // 0x000F is WM_PAINT; while updating, the message gets a zero result instead of
            // reaching the base control, so nothing is redrawn.
            if (m.Msg == 0x000F)
            {
                if (m_bPaint)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    m.Result = IntPtr.Zero;
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Text changes made during an update raise no TextChanged event, and none is raised
            // later by EndUpdate.
            if (!m_bPaint)
                return;
            base.OnTextChanged(e);
        }
        internal void BeginUpdate()
        {
            m_bPaint = false;
        }
        internal void EndUpdate()
        {
            m_bPaint = true;
        }
        public RTBEUpdate GetUpdateContext()
        {
            return new RTBEUpdate(this);
        }
    }

    public class RTBEUpdate : IDisposable
    {
        public void Dispose()
        {
            rtbe.EndUpdate();
        }
        readonly RichTextBoxExt rtbe;

        internal RTBEUpdate(RichTextBoxExt rtbe)
        {
            this.rtbe = rtbe;
            rtbe.BeginUpdate();
        }
    }
}

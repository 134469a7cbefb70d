using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
    /// <summary>
    /// A small borderless editor of an order's quantity, shown beside what it edits: Enter (or
    /// leaving it) keeps the value, Escape gives up. The value moves by the step (e.g. the lots of
    /// an allocation block) and stays between the minimum and the maximum.
    /// </summary>
    public class DOMQty : Form
    {
        public delegate void OnFinishedDelegate(int Qty, int OriginalQty, object Tag);

        /// <summary>
        /// The new quantity, or -1 when the edit was given up.
        /// </summary>
        public event OnFinishedDelegate OnFinished;

        private readonly NumericUpDown _editor;
        private readonly int _originalQty;
        private bool _finished;

        public DOMQty(int qty, object tag, int step, int max)
            : this(qty, tag, step, max, step)
        {
        }

        public DOMQty(int qty, object tag, int step, int max, int min)
        {
            _originalQty = qty;
            Tag = tag;
            step = Math.Max(1, step);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            _editor = new NumericUpDown
            {
                Dock = DockStyle.Fill,
                Minimum = Math.Max(0, min),
                Maximum = Math.Max(Math.Max(0, min), max),
                Increment = step,
            };
            _editor.Value = Math.Min(_editor.Maximum, Math.Max(_editor.Minimum, qty));
            ClientSize = new Size(80, _editor.PreferredHeight);
            Controls.Add(_editor);
        }

        public int Value
        {
            get { return (int)_editor.Value; }
        }

        /// <summary>
        /// Shows the editor with the quantity selected for typing.
        /// </summary>
        public void Run()
        {
            Show();
            Activate();
            _editor.Select(0, _editor.Text.Length);
            _editor.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                Finish(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Finish(false);
            }
            base.OnKeyDown(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Finish(true);
        }

        private void Finish(bool keep)
        {
            if (_finished)
                return;
            _finished = true;
            // Reading Value takes in the typed text first.
            OnFinished?.Invoke(keep ? Value : -1, _originalQty, Tag);
            Close();
        }
    }
}

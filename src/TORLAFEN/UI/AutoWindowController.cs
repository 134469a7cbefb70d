using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
    /// <summary>
    /// Pops a small tool window holding a control of the Content type beside an anchor (a control
    /// or a tool strip item) of the Controlled control. With AutoPopup the window opens after the
    /// mouse rests InitialDelay ms on Controlled; with AutoClose it closes once the mouse has been
    /// outside it OutsideInterval ms; with EnterEsc, Enter and Escape close it.
    /// </summary>
    public class AutoWindowController : Component
    {
        public delegate void PoppedControlEvent(AutoWindowController sender, Control PoppedControl);

        /// <summary>
        /// Raised when the popped window closes, whoever closed it.
        /// </summary>
        public event PoppedControlEvent ControlDestroyed;

        private Form _window;
        private Control _content;
        private Control _controlled;
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// MaxValue means the mouse has not yet been seen outside the window.
        /// </summary>
        private DateTime _outsideSince = DateTime.MaxValue;

        public AutoWindowController()
        {
            Alignment = ContentAlignment.BottomCenter;
            InitialDelay = 500;
            OutsideInterval = 500;
            // The outside check polls every 100 ms, so with OutsideInterval 500 the window closes
            // roughly 500 to 600 ms after the mouse leaves.
            _timer.Interval = 100;
            _timer.Tick += Timer_Tick;
        }

        public AutoWindowController(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        [DefaultValue(ContentAlignment.BottomCenter)]
        public ContentAlignment Alignment { get; set; }
        public bool AutoClose { get; set; }
        public bool AutoPopup { get; set; }
        public string Caption { get; set; }
        public Type Content { get; set; }
        public bool EnterEsc { get; set; }
        public int InitialDelay { get; set; }
        public int OutsideInterval { get; set; }

        public Control Controlled
        {
            get { return _controlled; }
            set
            {
                // The handler comes off the old control so reassigning does not leave it hooked.
                if (_controlled != null)
                    _controlled.MouseHover -= Controlled_MouseHover;
                _controlled = value;
                if (_controlled != null)
                    _controlled.MouseHover += Controlled_MouseHover;
            }
        }

        /// <summary>
        /// The popped control, or null while the window is closed.
        /// </summary>
        public Control PoppedControl
        {
            get { return _window != null ? _content : null; }
        }

        private void Controlled_MouseHover(object sender, EventArgs e)
        {
            if (!AutoPopup || _window != null) return;
            // A WinForms timer needs an interval of at least 1, so a zero or negative InitialDelay
            // becomes 1 ms.
            var delay = new Timer { Interval = Math.Max(1, InitialDelay) };
            delay.Tick += delegate
            {
                // This one-shot timer is disposed on its first tick.
                delay.Dispose();
                // The window pops only if none opened meanwhile and the mouse is still over
                // Controlled.
                if (_window == null && _controlled != null && _controlled.ClientRectangle.Contains(_controlled.PointToClient(Cursor.Position)))
                    Initiate(_controlled);
            };
            delay.Start();
        }

        /// <summary>
        /// Opens the window beside the anchor (closing one already open) and returns the new
        /// content control.
        /// </summary>
        public Control Initiate(object anchor)
        {
            // Only one window exists at a time; closing the old one raises ControlDestroyed for it
            // first.
            Close();
            // With no Content nothing opens, but any old window has already closed.
            if (Content == null) return null;

            // Content must be a Control type with a public parameterless constructor, or this
            // throws.
            _content = (Control)Activator.CreateInstance(Content);
            // The client size is taken from the content before it is docked, so the window fits
            // the content's own size. KeyPreview lets Enter and Escape reach Window_KeyDown before
            // the focused content.
            _window = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Text = Caption ?? string.Empty,
                KeyPreview = true,
                ClientSize = _content.Size
            };
            _content.Dock = DockStyle.Fill;
            _window.Controls.Add(_content);
            _window.KeyDown += Window_KeyDown;
            _window.FormClosed += Window_FormClosed;
            // Placed after sizing, so Place uses the outer size including the border.
            _window.Location = Place(AnchorBounds(anchor), _window.Size);
            var owner = _controlled != null ? _controlled.FindForm() : null;
            // An owner form keeps the window above it.
            if (owner != null) _window.Owner = owner;
            _window.Show();
            // Outside timing restarts for each new window.
            _outsideSince = DateTime.MaxValue;
            if (AutoClose) _timer.Start();
            return _content;
        }

        public void Close()
        {
            if (_window != null && !_window.IsDisposed)
                _window.Close();
        }

        private Rectangle AnchorBounds(object anchor)
        {
            var item = anchor as ToolStripItem;
            // A tool strip item's bounds are relative to its owning strip.
            if (item != null && item.Owner != null)
                return item.Owner.RectangleToScreen(item.Bounds);
            // Falls back to Controlled, and to a zero-size rectangle at the cursor when there is
            // no control.
            var control = anchor as Control ?? _controlled;
            // Bounds are in parent coordinates, so the parent converts them to screen coordinates.
            if (control != null && control.Parent != null)
                return control.Parent.RectangleToScreen(control.Bounds);
            if (control != null)
                return control.RectangleToScreen(control.ClientRectangle);
            return new Rectangle(Cursor.Position, Size.Empty);
        }

        /// <summary>
        /// Where the window goes: below, above, left or right of the anchor as Alignment says.
        /// </summary>
        private Point Place(Rectangle anchor, Size size)
        {
            int x, y;
            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    x = anchor.Left - size.Width;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = anchor.Right;
                    break;
                default:
                    // Example: with BottomCenter, an anchor at (100,200) sized 80x20 and a 120x60
                    // window, x = 100 + (80 - 120) / 2 = 80 and y = 220.
                    x = anchor.Left + (anchor.Width - size.Width) / 2;
                    break;
            }
            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    y = anchor.Top - size.Height;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    y = anchor.Top + (anchor.Height - size.Height) / 2;
                    break;
                default:
                    y = anchor.Bottom;
                    break;
            }
            return new Point(x, y);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (EnterEsc && (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape))
            {
                // Handled keeps the key from also reaching the focused content.
                e.Handled = true;
                Close();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself once the window is gone.
            if (_window == null) { _timer.Stop(); return; }
            // Being inside resets the clock; the first outside tick records the time, and the
            // window closes once that time is OutsideInterval old.
            if (_window.Bounds.Contains(Cursor.Position))
                _outsideSince = DateTime.MaxValue;
            else if (_outsideSince == DateTime.MaxValue)
                _outsideSince = DateTime.Now;
            else if ((DateTime.Now - _outsideSince).TotalMilliseconds >= OutsideInterval)
                Close();
        }

        /// <summary>
        /// Runs for every close path: Close, the caption button, or Enter/Escape.
        /// </summary>
        private void Window_FormClosed(object sender, FormClosedEventArgs e)
        {
            _timer.Stop();
            var content = _content;
            // Fields are cleared before the event, so a handler sees PoppedControl as null and may
            // call Initiate again.
            _window = null;
            _content = null;
            if (ControlDestroyed != null)
                ControlDestroyed(this, content);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                _timer.Dispose();
                // Setting this to null unhooks MouseHover from the controlled control.
                Controlled = null;
            }
            base.Dispose(disposing);
        }
    }
}

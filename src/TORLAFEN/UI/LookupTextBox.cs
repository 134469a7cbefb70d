/*
 * Looks objects up as the user types. OnTextChanged normalises the text and hands it to an
 * ILookupProvider, whose callback LookupResultAvailable opens or refills a top-most form holding a
 * list view below the box. While that form is open, a MouseClickCatcher message filter sends
 * key-downs to GlobalKeyDown and closes the list on outside clicks. DropDownHide closes it and,
 * when committing, sets SelectedObject, which raises SelectedObjectChanged. An empty, unfocused
 * box shows a hint, and text with no matching object can be coloured.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI
{
	public class LookupTextBox<T, ListT, ViewT> : TextBox where T : class
																	 where ListT : BaseExtList<T>, new()
																	 where ViewT : ExtView<T>, new()
	{
		private const int WM_SETFOCUS = 7;
		private const int WM_KILLFOCUS = 8;
		private const int WM_PAINT = 15;		// 0x0F

		private const int MaximumDropDownHeight = 300;

		private ExtListView<T, ListT, ViewT> _listView;
		private ILookupProvider<T> _lookupProvider;
		/// <summary>
		/// Set by the Text setter so OnTextChanged neither clears the selection nor starts a lookup
		/// for text assigned by code.
		/// </summary>
		private bool _internalTextChanging;
		private T _selectedObject;
		private Form _dropDownForm;
		private MouseClickCatcher _mouseClickCatcher;

		private string _HintText;
		private Font _HintFont;
		private Color _HintForeColor = Color.LightGray;
		/// <summary>
		/// Keeps OnForeColorChanged from recording the highlight colour as the normal text colour.
		/// </summary>
		private bool _InternalForeColorChange;
		/// <summary>
		/// Cleared when the box gains focus; on focus loss it is set again only if there is hint
		/// text.
		/// </summary>
		private bool _DrawHintFlag = true;
		private Color _NormalTextForeColor = SystemColors.ControlText;
		/// <summary>
		/// The key held down between OnKeyDown and OnKeyUp, or None; the SelectedObject setter
		/// reads it.
		/// </summary>
		private Keys _KeyPressed = Keys.None;
		/// <summary>
		/// True only while the drop-down form is being shown, so OnLostFocus ignores the focus loss
		/// this causes.
		/// </summary>
		private bool _droppingDown;


		/// <summary>
		/// Decides whether closing the list by a focus loss or an outside click commits the
		/// highlighted item; true after construction.
		/// </summary>
		public bool PopulateOnLostFocus { get; set; }

		/// <summary>
		/// 僅供VIEW啟動下參考
		/// </summary>
		[Browsable(false)]
		public ExtView<T> ColumnView
		{
			get { return ( _listView != null ) ? _listView.ColumnView : (ViewT)null; }
		}

		public LookupTextBox ( ILookupProvider<T> lookupProvider )
		{
			SetLookupProvider( lookupProvider );

			PopulateOnLostFocus = true;

			HighlightedTextForeColor = Color.Red;
		}

		/// <summary>
		/// The box's Location is in its parent's coordinates, so the form is placed on screen one
		/// pixel below the box's bottom edge. A Parent is required, and LookupResultAvailable
		/// checks for it before this can run.
		/// </summary>
		private Form CreateDropDownForm ()
		{
			_listView = new LookupDropDownListView<T, ListT, ViewT>( _HintForeColor );

			_listView.MouseClick += new MouseEventHandler( ListViewMouseClick );
			_listView.KeyDown += new KeyEventHandler( ListViewKeyDown );
			_listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler( ListViewColumnWidthChanged );

			_dropDownForm = new Form
			{
				TopMost = true,
				FormBorderStyle = FormBorderStyle.SizableToolWindow,
				ControlBox = false,
				Text = "",
				StartPosition = FormStartPosition.Manual,
				ShowInTaskbar = false,
				Padding = new Padding( 0, 0, 0, 0 ),
				BackColor = SystemColors.Window,
				MinimumSize = new Size( 50, 30 ),
				Size = new Size( MaximumDropDownHeight, MaximumDropDownHeight ),
				Location = this.Parent.PointToScreen( new Point( this.Location.X, this.Location.Y + this.Height + 1 ) ),
			};

			_dropDownForm.Controls.Add( _listView );

			_dropDownForm.LostFocus += ( DropDownFormLostFocus );
			_dropDownForm.KeyDown += new KeyEventHandler( ListViewKeyDown );

			return _dropDownForm;
		}

		[Browsable(false)]
		public ILookupProvider<T> Provider
		{
			get { return _lookupProvider; }
		}

		public event EventHandler<EventArgs<T>> SelectedObjectChanged;

		[Browsable(false)]
		public T SelectedObject
		{
			get { return _selectedObject; }
			set
			{
				// A non-null value shows its ToString text with the caret at the end, and the Text
				// setter keeps that from starting a lookup. Null clears the text only when no key
				// is held, so assigning null while typing leaves the typed text in place.
				if (value != null)
				{
					this.Text = value.ToString();
					this.SelectionStart = this.Text.Length;
				}
				else if (_KeyPressed == Keys.None)
					this.Text = "";

				SetSelectedInternal(value);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			_KeyPressed = e.KeyCode;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			_KeyPressed = Keys.None;
			base.OnKeyUp(e);
		}

		public bool IsDroppedDown
		{
			get { return _dropDownForm != null; }
		}

		private void SetSelectedInternal(T value)
		{
			if (_selectedObject != value)
			{
				_selectedObject = value;
				UpdateHighlightForeColor();
				OnSelectedObjectChanged();
			}
		}

		protected virtual void OnSelectedObjectChanged()
		{
			if (SelectedObjectChanged != null)
				SelectedObjectChanged(this, new EventArgs<T>(SelectedObject));
		}

		protected override void OnGotFocus ( EventArgs e )
		{
			base.OnGotFocus(e);

			this.ForeColor = _NormalTextForeColor; //取得焦點時正常顯示文字
		}

		protected override void OnLostFocus ( EventArgs e )
		{
			base.OnLostFocus(e);

			if (this.Focused || _droppingDown)
				return;

			// Closes only when neither the form nor its list view holds the focus;
			// DropDownFormLostFocus also lands here when the form loses the focus.
			if ((_dropDownForm == null)
				|| ((_dropDownForm != null)
					&& (!_dropDownForm.Focused)
					&& (!_listView.Focused))
				)
			{
				if (_dropDownForm != null)
				{
					DropDownHide(PopulateOnLostFocus);
				}

				UpdateHighlightForeColor();
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			if (!_InternalForeColorChange)
				_NormalTextForeColor = this.ForeColor;
		}

		private void SetLookupProvider ( ILookupProvider<T> lookupProvider )
		{
			_lookupProvider = lookupProvider;
			_lookupProvider.SetLookupCallback( LookupResultAvailable );
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				_internalTextChanging = true;
				base.Text = value;
				_internalTextChanging = false;
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		public string HintText
		{
			get { return _HintText; }
			set
			{
				_HintText = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		public Color HintForeColor
		{
			get { return _HintForeColor; }
			set
			{
				_HintForeColor = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		public Font HintFont
		{
			get { return _HintFont; }
			set
			{
				_HintFont = value;
				Invalidate();
			}
		}

		[DefaultValue(false)]
		public bool HighlightIncorrectText { get; set; }
		public Color HighlightedTextForeColor { get; set; }

		public bool ShouldSerializeHintForeColor()
		{
			return _HintForeColor != Color.LightGray;
		}

		public bool ShouldSerializeHighlightedTextForeColor()
		{
			return HighlightedTextForeColor != Color.Red;
		}

		private void UpdateHighlightForeColor()
		{
			// Runs only while unfocused, since OnGotFocus restores the normal colour; text with no
			// selected object takes HighlightedTextForeColor.
			if (HighlightIncorrectText && !Focused)
			{
				if (SelectedObject == null && !string.IsNullOrEmpty(this.Text))
				{
					_InternalForeColorChange = true;
					this.ForeColor = HighlightedTextForeColor;
					_InternalForeColorChange = false;
				}
				else
				{
					this.ForeColor = _NormalTextForeColor;
				}
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged( e );

			if (_internalTextChanging)
				return;

			SetSelectedInternal( null );

			// Whitespace is trimmed at the start only, the text is upper-cased and runs of spaces
			// collapse to one: "  ab   c" becomes "AB   C", then "AB  C", then "AB C", where a
			// pass changes nothing and the loop stops.
			string newText = Text.TrimStart( null ).ToUpper();
			string prev;
			do
			{
				prev = newText;
				newText = prev.Replace( "  ", " " );
			} while (newText != prev);
			newText = prev;

			// Nothing is left to look up, so the list closes without committing.
			if (newText.Length == 0)
			{
				DropDownHide( false );
			}
			else
			{
				try
				{
					_lookupProvider.RequireLookup( newText );
				}
				catch (Exception)
				{
					_lookupProvider.StopRequireLookup();
					DropDownHide( false );
				}
			}

			UpdateHighlightForeColor();
		}

		/// <summary>
		/// Called by the message filter for each key-down in the application while the catcher
		/// exists; returning true swallows the key. Up and Down move the highlight one row, and the
		/// SelectedIndex setter ignores moves past either end, so Down on the last of 5 rows (index
		/// 5) changes nothing.
		/// </summary>
		private bool GlobalKeyDown(Keys key)
		{
			if (_dropDownForm != null)
			{
				if (key == Keys.Down)
				{
					this.SelectedIndex++;
					return true;
				}

				if (key == Keys.Up)
				{
					this.SelectedIndex--;
					return true;
				}

				if (key == Keys.Escape || key == Keys.Return || key == Keys.Tab)
				{
					bool moveToNextControl = this.Parent != null && !this.Parent.Focused && key == Keys.Tab;
					DropDownHide(key == Keys.Return || key == Keys.Tab);
					if (moveToNextControl)
						moveToNextControl = Tools.PostMessage(new HandleRef(this.Parent, this.Parent.Handle), 0x0100, (int)key, 0) != 0;
					// Tab is swallowed only when it was posted to the parent (where no post is made, as
					// under Mono, the box moves the focus itself); Escape and Return always are.
					return key != Keys.Tab || moveToNextControl;
				}
			}

			return false;
		}

		private void DropDownFormLostFocus(object sender, EventArgs e)
		{
			OnLostFocus(null);
		}

		private void LookupResultAvailable(IEnumerable<T> e)
		{
			// Results that arrive after disposal, or while the box has no parent, are dropped;
			// CreateDropDownForm needs the parent.
			if (this.IsDisposed || Parent == null)
				return;

			IList<T> list = (e as IList<T>) ?? new List<T>(e);

			DropDown(list);
		}

		/// <summary>
		/// An empty result closes the list. Otherwise an open list is refilled, or a new one is
		/// built, filled, announced through DropDownOpening, shown and given a message filter,
		/// after which the focus returns to the box so typing goes on. The first row is highlighted
		/// after each refresh.
		/// </summary>
		private void DropDown(IList<T> list)
		{
			if (list.Count > 0)
			{
				if (_dropDownForm != null)
				{
					RefillDropdown(list);
				}
				else
				{
					_dropDownForm = CreateDropDownForm();
					RefillDropdown(list);
					RaiseEvent(DropDownOpening);
					// Showing the form takes the focus from the box (under Mono before the form
					// holds it), which must not close the list being opened.
					_droppingDown = true;
					_dropDownForm.Show(this);
					_droppingDown = false;
					_mouseClickCatcher = new MouseClickCatcher(
												point =>
												{
													// A click while the drop-down form is not the active
													// form closes it, committing according to
													// PopulateOnLostFocus; clicks in the active form are
													// left to the list's own handlers.
													if (Form.ActiveForm != _dropDownForm)
														DropDownHide(PopulateOnLostFocus);
												},
												GlobalKeyDown);

					Focus();
				}
				SelectedIndex = 0;
			}
			else
			{
				DropDownHide(false);
			}
		}

		private void RefillDropdown(IEnumerable<T> list)
		{
			_listView.BeginUpdate();
			try
			{
				_listView.List.Clear();
				_listView.List.Load( list );
			}
			finally
			{
				_listView.EndUpdate();
			}

			// The height is the number of rows times the first row's height, plus borders on both
			// sides, a horizontal scroll bar when one is shown and padding, capped at
			// MaximumDropDownHeight. For example, 20 rows of 17 px already give 340 px, so the
			// form stays at 300.
			_dropDownForm.Height =
					Math.Min( MaximumDropDownHeight,
							  (_listView.List.Count * _listView.Items[0].Bounds.Height +
							   (SystemInformation.VerticalResizeBorderThickness +
								SystemInformation.SizingBorderWidth) * 2 +
							   ((_dropDownForm.HorizontalScroll.Visible)
									? SystemInformation.HorizontalScrollBarHeight
									: 0)) + Tools.WindowBorderPadding * 2 );

			ListViewColumnWidthChanged( null, null );
		}

		/// <summary>
		/// Sets the form's width to the sum of the column widths plus borders on both sides, a
		/// vertical scroll bar when one is shown and padding on both sides.
		/// </summary>
		private void ListViewColumnWidthChanged ( object sender, ColumnWidthChangedEventArgs e )
		{
			int width = 0;
			foreach (ColumnHeader column in _listView.Columns)
				width += column.Width;

			_dropDownForm.Width = width + 
								  (SystemInformation.VerticalResizeBorderThickness + SystemInformation.SizingBorderWidth) * 2 +
								  ((_dropDownForm.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0)) + Tools.WindowBorderPadding * 2;
		}

		private void DropDownHide(bool isSelectionCommited)
		{
			// Also called when nothing is open, as from OnTextChanged on empty text; then only the
			// event is raised and the provider stopped.
			RaiseEvent(DropDownClosing);

			T result = (_listView != null) ? _listView.SelectedObject : null;

			// Disposing can move the focus, whose loss closes the list again: the field is cleared
			// first, so the box's owner also sees the list closed when the selection is taken.
			Form form = _dropDownForm;
			_dropDownForm = null;

			// Escape or a lost focus without commit leaves the current selection unchanged. The
			// selection is taken before the form closes: closing it can move the focus, and the
			// box's owner may read the selection as the focus leaves.
			if (isSelectionCommited && result != null)
				SelectedObject = result;

			if (form != null)
				form.Hide();

			if (_mouseClickCatcher != null)
			{
				_mouseClickCatcher.Dispose();
				_mouseClickCatcher = null;
			}

			if (_lookupProvider != null)
				_lookupProvider.StopRequireLookup();

			if (form != null)
				form.Dispose();
		}

		private int SelectedIndex
		{
			// Returns -1 when nothing is highlighted, so a following Down highlights row 0.
			get
			{
				if (_listView.SelectedIndices.Count > 0)
					return _listView.SelectedIndices[0];

				return -1;
			}
			set
			{
				if (_listView == null || _listView.List == null)
					return;

				if (value < 0 || value >= _listView.List.Count)
					return;

				_listView.SelectedObject = _listView.List[value];
			}
		}

		private void ListViewKeyDown(object sender, KeyEventArgs e)
		{
			// Return commits the highlighted item; Escape closes without committing.
			if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
				DropDownHide(e.KeyCode == Keys.Return);
		}

		private void ListViewMouseClick(object sender, MouseEventArgs e)
		{
			DropDownHide(true);
		}

		private void RaiseEvent(EventHandler handler)
		{
			// Handlers receive the box's Parent as the sender, not the box itself.
			if (handler != null)
				handler(Parent, EventArgs.Empty);
		}

		public event EventHandler DropDownOpening;
		public event EventHandler DropDownClosing;


		#region Draw Hint

		protected override void OnTextAlignChanged(EventArgs e)
		{
			base.OnTextAlignChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// OnPaint runs only for user-painted boxes; otherwise WndProc draws the hint, and its
			// UserPaint check keeps the hint from being drawn twice.
			if (_DrawHintFlag && string.IsNullOrEmpty(base.Text))
				DrawHint(e.Graphics);
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_SETFOCUS:
					_DrawHintFlag = false;
					break;
				case WM_KILLFOCUS:
					_DrawHintFlag = !string.IsNullOrEmpty(_HintText);
					break;
			}
			base.WndProc(ref m);

			// Draw hint
			if (m.Msg == WM_PAINT)
				if (_DrawHintFlag && string.IsNullOrEmpty(base.Text) && !GetStyle(ControlStyles.UserPaint))
					DrawHint();
		}


		protected virtual void DrawHint()
		{
			using (Graphics g = CreateGraphics())
			{
				DrawHint(g);
			}
		}

		protected virtual void DrawHint(Graphics g)
		{
			if (!Enabled)
				return;

			Rectangle r = this.ClientRectangle;
			TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;

			// Each alignment selects the matching text flag and moves the area 1 px down;
			// left-aligned text also moves 1 px right.
			switch (this.TextAlign)
			{
				case HorizontalAlignment.Center:
					flags |= TextFormatFlags.HorizontalCenter;
					r.Offset(0, 1);
					break;
				case HorizontalAlignment.Left:
					flags |= TextFormatFlags.Default;
					r.Offset(1, 1);
					break;
				case HorizontalAlignment.Right:
					flags |= TextFormatFlags.Right;
					r.Offset(0, 1);
					break;
			}

			// Without a HintFont the box's own font is used; the text background is filled with
			// the box's BackColor.
			TextRenderer.DrawText(g, _HintText, _HintFont ?? this.Font, r, _HintForeColor, this.BackColor, flags);
		}

		#endregion
	}


	/// <summary>
	/// Acts as an application-wide message filter from construction until Dispose. Mouse-button
	/// messages in the two ranges, whose lower bounds are excluded, pass their LParam point to the
	/// click handler and are not stopped. Key-down messages pass their key to the key handler, and
	/// a true result stops the message.
	/// </summary>
	class MouseClickCatcher : IMessageFilter, IDisposable
	{
		private const int WM_LBUTTONDOWN = 0x0200;
		private const int WM_MBUTTONDBLCLK = 0x0209;
		private const int WM_NCLBUTTONDOWN = 0x00A0;
		private const int WM_NCMBUTTONDBLCLK = 0x00A9;
		private const int WM_KEYDOWN = 0x0100;

		public delegate bool KeyDownEventHandler(Keys key);

		private Action<Point> _clickHandler;
		private KeyDownEventHandler _keyDownHandler;

		public MouseClickCatcher(Action<Point> clickHandler, KeyDownEventHandler keyDownHandler)
		{
			if (clickHandler == null)
				throw new ArgumentNullException("clickHandler");

			if (keyDownHandler == null)
				throw new ArgumentNullException("keyDownHandler");

			_clickHandler = clickHandler;
			_keyDownHandler = keyDownHandler;

			Application.AddMessageFilter(this);
		}

		/// <summary>
		/// Removes the filter if Dispose was never called; Dispose clears the handler, so in that
		/// case this does nothing.
		/// </summary>
		~MouseClickCatcher()
		{
			if (_clickHandler != null)
				Dispose();
		}

		public void Dispose()
		{
			Application.RemoveMessageFilter(this);
			_clickHandler = null;
			_keyDownHandler = null;
		}

		#region IMessageFilter Members

		public bool PreFilterMessage(ref Message m)
		{
			if (((WM_LBUTTONDOWN < m.Msg) && (m.Msg <= WM_MBUTTONDBLCLK))
				|| ((WM_NCLBUTTONDOWN < m.Msg) && (m.Msg <= WM_NCMBUTTONDBLCLK)))
			{
				Point p = new Point(m.LParam.ToInt32());
				_clickHandler(p);
			}

			return (m.Msg == WM_KEYDOWN) && _keyDownHandler((Keys)(m.WParam.ToInt32() & 0xFFFF));
		}

		#endregion
	}
}

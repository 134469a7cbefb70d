using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// Pages shown one at a time, chosen by a row of buttons along the bottom edge.
	/// </summary>
	public class ChainControl : Control, IUpdateMinSize
	{
		private readonly List<Control> _pages = new List<Control>();
		private readonly System.Windows.Forms.ToolStrip _buttons = new System.Windows.Forms.ToolStrip();
		private int _selectedIndex = -1;

		public ChainControl()
		{
			_buttons.Dock = DockStyle.Bottom;
			_buttons.GripStyle = ToolStripGripStyle.Hidden;
			Controls.Add(_buttons);
		}

		public void AddPage(Control control)
		{
			_pages.Add(control);
			control.Dock = DockStyle.Fill;
			control.Visible = false;
			Controls.Add(control);
			control.BringToFront();
			var button = new ToolStripButton(control.Text) { Tag = control };
			button.Click += (s, e) => SelectedControl = control;
			control.TextChanged += (s, e) => button.Text = control.Text;
			_buttons.Items.Add(button);
			SelectedIndex = _pages.Count - 1;
			UpdateMinSize();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			int index = _pages.IndexOf(e.Control);
			if (index < 0) return;
			_pages.RemoveAt(index);
			_buttons.Items.RemoveAt(index);
			_selectedIndex = -1;
			if (_pages.Count > 0) SelectedIndex = Math.Min(index, _pages.Count - 1);
		}

		public int PageCount
		{
			get { return _pages.Count; }
		}

		public IEnumerable<Control> TabPages
		{
			get { return _pages; }
		}

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (value < 0 || value >= _pages.Count || value == _selectedIndex) return;
				_selectedIndex = value;
				for (int i = 0; i < _pages.Count; i++)
				{
					_pages[i].Visible = i == value;
					((ToolStripButton)_buttons.Items[i]).Checked = i == value;
				}
				OnSelectedIndexChanged();
			}
		}

		public Control SelectedControl
		{
			get { return _selectedIndex >= 0 ? _pages[_selectedIndex] : null; }
			set { SelectedIndex = _pages.IndexOf(value); }
		}

		protected virtual void OnSelectedIndexChanged()
		{
		}

		public virtual void UpdateMinSize()
		{
			var ms = new System.Drawing.Size(0, 0);
			foreach (var page in _pages)
			{
				ms.Width = Math.Max(ms.Width, page.MinimumSize.Width);
				ms.Height = Math.Max(ms.Height, page.MinimumSize.Height);
			}
			ms.Height += _buttons.Height;
			MinimumSize = ms;
		}
	}
}

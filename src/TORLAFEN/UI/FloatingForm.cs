using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Shows an editor in a small tool window at a point of the screen, with OK and Cancel.
	/// </summary>
	public static class FloatingForm
	{
		/// <summary>
		/// True when the editor was accepted with OK, its edit applied.
		/// </summary>
		public static bool Show(IConditionDesigner designer, Point location)
		{
			using (var form = new Form())
			{
				form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
				form.StartPosition = FormStartPosition.Manual;
				form.Location = location;
				form.ShowInTaskbar = false;
				var control = designer.Control;
				var ok = new Button { Text = Resources.Localize("OK"), Dock = DockStyle.Right };
				var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
				var buttons = new Panel { Dock = DockStyle.Bottom, Height = ok.Height };
				buttons.Controls.Add(ok);
				buttons.Controls.Add(cancel);
				ok.Click += delegate
				{
					if (designer.IsValid())
					{
						designer.OK();
						form.DialogResult = DialogResult.OK;
					}
				};
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				form.Controls.Add(buttons);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.ClientSize = new Size(control.Width, control.Height + buttons.Height);
				bool accepted = form.ShowDialog() == DialogResult.OK;
				form.Controls.Remove(control);
				return accepted;
			}
		}

		/// <summary>
		/// Lets the user pick one of the cases in a small window at the mouse: a search box, which
		/// starts with the given text, narrows the list to the cases whose text holds it. True when
		/// a case was picked (Enter, or a double click); result is then that case.
		/// </summary>
		public static bool ShowCases<T>(ref T result, IEnumerable<T> cases, string searchText) where T : class
		{
			var all = new List<T>(cases);
			using (var form = new Form())
			{
				form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				form.StartPosition = FormStartPosition.Manual;
				form.Location = Cursor.Position;
				form.ShowInTaskbar = false;
				form.KeyPreview = true;
				form.ClientSize = new Size(200, 240);
				var search = new TextBox { Dock = DockStyle.Top, Text = searchText ?? string.Empty };
				var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
				form.Controls.Add(list);
				form.Controls.Add(search);

				System.Action fill = delegate
				{
					list.BeginUpdate();
					list.Items.Clear();
					foreach (T item in all)
						if (item != null && item.ToString().IndexOf(search.Text, StringComparison.OrdinalIgnoreCase) >= 0)
							list.Items.Add(item);
					if (list.Items.Count > 0)
						list.SelectedIndex = 0;
					list.EndUpdate();
				};
				System.Action pick = delegate
				{
					if (list.SelectedItem != null)
						form.DialogResult = DialogResult.OK;
				};
				search.TextChanged += delegate { fill(); };
				list.DoubleClick += delegate { pick(); };
				form.KeyDown += delegate(object sender, KeyEventArgs e)
				{
					switch (e.KeyCode)
					{
						case Keys.Enter: pick(); e.Handled = true; break;
						case Keys.Escape: form.DialogResult = DialogResult.Cancel; e.Handled = true; break;
						case Keys.Down:
							if (list.SelectedIndex < list.Items.Count - 1) list.SelectedIndex++;
							e.Handled = true;
							break;
						case Keys.Up:
							if (list.SelectedIndex > 0) list.SelectedIndex--;
							e.Handled = true;
							break;
					}
				};
				form.Shown += delegate
				{
					search.Focus();
					search.SelectionStart = search.Text.Length;
				};
				fill();
				if (form.ShowDialog() != DialogResult.OK)
					return false;
				result = (T)list.SelectedItem;
				return true;
			}
		}
	}
}

using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI.Actions;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// Edits the shortcuts of a panel's actions: pick an action, press the keys (Delete clears).
	/// The result is kept in the ShortcutManager under the panel's type name.
	/// </summary>
	class ShortcutManagerForm : DialogBase
	{
		public static void Execute(BasePanel panel)
		{
			using (var form = new ShortcutManagerForm(panel))
				form.ShowDialog(panel.FindForm());
		}

		private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };

		private ShortcutManagerForm(BasePanel panel)
			: this(panel.GetType().Name, panel.actionList)
		{
		}

		/// <summary>
		/// Edits the shortcuts of a form's own actions (the main window's menus), kept under name.
		/// </summary>
		public static void Execute(string name, ActionList actionList, IWin32Window owner)
		{
			using (var form = new ShortcutManagerForm(name, actionList))
				form.ShowDialog(owner);
		}

		private ShortcutManagerForm(string name, ActionList actionList)
		{
			Text = Resources.Localize("Keyboard shortcuts");
			ClientSize = new Size(420, 360);
			KeyPreview = true;
			_list.Columns.Add(Resources.Localize("Action"), 250);
			_list.Columns.Add(Resources.Localize("Shortcut"), 150);
			foreach (Action action in actionList.Actions)
				if (action.Configurable)
					_list.Items.Add(new ListViewItem(new[] { action.LocalizedText, KeysText(action.Shortcut) }) { Tag = action });
			Controls.Add(_list);
			var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(ok);
			AcceptButton = ok;
			FormClosed += (s, e) => { if (DialogResult == DialogResult.OK) Store(name); };
		}

		private static string KeysText(Keys keys)
		{
			return keys == Keys.None ? string.Empty : System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(keys);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			var key = keyData & Keys.KeyCode;
			if (_list.SelectedItems.Count == 1 && key != Keys.Enter && key != Keys.Escape && key != Keys.ControlKey && key != Keys.ShiftKey && key != Keys.Menu
				&& key != Keys.Up && key != Keys.Down)
			{
				var item = _list.SelectedItems[0];
				var shortcut = key == Keys.Delete ? Keys.None : keyData;
				item.SubItems[1].Text = KeysText(shortcut);
				item.Name = ((int)shortcut).ToString();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void Store(string name)
		{
			var manager = ShortcutManager.Instance;
			var ps = manager.Find(name);
			if (ps == null) manager.List.Add(ps = new PanelShortcuts { Panel = name });
			foreach (ListViewItem item in _list.Items)
			{
				if (string.IsNullOrEmpty(item.Name)) continue;
				var action = (Action)item.Tag;
				action.Shortcut = (Keys)int.Parse(item.Name);
				ps.List.RemoveAll(si => si.Action == action.Name);
				ps.List.Add(new ShortcutItem(action));
			}
		}
	}
}

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORLAFEN.UI.Actions
{
	/// <summary>
	/// Binds one component to an action: shows the action's text, tip, state, image and cases on
	/// it and runs the action when it is clicked. Each Set method copies one property. The action
	/// is null when the list only asks whether it supports the component.
	/// </summary>
	public abstract class ActionSupportComponent
	{
		protected readonly Action Action;

		public Component Component { get; private set; }

		protected ActionSupportComponent(Action action, Component component)
		{
			Action = action;
			Component = component;
		}

		/// <summary>
		/// True for a component that does not run the action itself on its shortcut key.
		/// </summary>
		public virtual bool ExecuteOnShortcut
		{
			get { return false; }
		}

		/// <summary>
		/// Text is copied only when the action refreshes text and its list allows it for this
		/// component.
		/// </summary>
		protected bool ApplyText
		{
			get { return Action.RefreshControlText && Action.ActionList.GetApplyActionText(Component); }
		}

		public virtual void Subscribe(EventHandler handler) { }
		public virtual void Unsubscribe(EventHandler handler) { }
		public virtual void SetText() { }
		public virtual void SetToolTipText() { }
		public virtual void SetEnabled() { }
		public virtual void SetChecked() { }
		public virtual void SetVisible() { }
		public virtual void SetShortcut() { }
		public virtual void SetImage() { }
		public virtual void SetCases() { }

		public void SetAll()
		{
			SetText();
			SetToolTipText();
			SetEnabled();
			SetChecked();
			SetVisible();
			SetShortcut();
			SetImage();
			SetCases();
		}

		protected string CaseText(object @case)
		{
			// A case that is itself an action shows that action's text; any other case is
			// localized.
			return @case is Action ? ((Action)@case).LocalizedText : Resources.Localize(@case);
		}

		/// <summary>
		/// Fills items with one menu item per case; the selected case is checked.
		/// </summary>
		protected void FillCases(ToolStripItemCollection items)
		{
			// Cleared first so stale items go even when there are no cases.
			items.Clear();
			if (!Action.HasCases || Action.Cases == null) return;
			foreach (object @case in Action.Cases)
			{
				// Each click handler below captures its own copy of the case.
				object c = @case;
				// With no details, the text comes from CaseText and the item is checked when it
				// equals SelectedCase.
				var details = Action.GetDetails(c, CaseText(c));
				var item = new ToolStripMenuItem(details != null ? details.Text : CaseText(c));
				item.Checked = details != null ? details.Checked : Equals(c, Action.SelectedCase);
				if (details != null)
				{
					item.Enabled = details.Enabled;
					item.Image = details.Image;
					item.ToolTipText = details.Tooltip;
				}
				// A case that is an action runs that action; any other case goes to OnCaseClick
				// with the menu item as sender.
				if (c is Action) item.Click += (s, e) => ((Action)c).Execute();
				else item.Click += (s, e) => Action.OnCaseClick(s, c);
				items.Add(item);
			}
		}
	}

	public class ActionSupportToolStripItem : ActionSupportComponent
	{
		private readonly ToolStripItem _item;

		public ActionSupportToolStripItem(Action action, ToolStripItem item) : base(action, item)
		{
			_item = item;
		}

		public override void Subscribe(EventHandler handler)
		{
			// On a split button, only the button part runs the action; the arrow still opens its
			// drop-down.
			if (_item is ToolStripSplitButton) ((ToolStripSplitButton)_item).ButtonClick += handler;
			else _item.Click += handler;
		}

		public override void Unsubscribe(EventHandler handler)
		{
			if (_item is ToolStripSplitButton) ((ToolStripSplitButton)_item).ButtonClick -= handler;
			else _item.Click -= handler;
		}

		public override void SetText()
		{
			if (ApplyText) _item.Text = Action.LocalizedText;
		}

		public override void SetToolTipText()
		{
			_item.ToolTipText = Action.LocalizedToolTipText;
		}

		public override void SetEnabled()
		{
			_item.Enabled = Action.Enabled;
		}

		public override void SetChecked()
		{
			if (_item is ToolStripMenuItem) ((ToolStripMenuItem)_item).Checked = Action.Checked;
			else if (_item is ToolStripButton) ((ToolStripButton)_item).Checked = Action.Checked;
		}

		public override void SetVisible()
		{
			// Available rather than Visible, because Visible on a tool strip item also reflects
			// whether its owner is shown.
			_item.Available = Action.Visible;
		}

		public override void SetShortcut()
		{
			var menuItem = _item as ToolStripMenuItem;
			if (menuItem != null)
				menuItem.ShortcutKeyDisplayString = Action.Shortcut == Keys.None ? null : TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(Action.Shortcut);
		}

		public override void SetImage()
		{
			_item.Image = Action.ShownImage;
		}

		public override void SetCases()
		{
			var dropDown = _item as ToolStripDropDownItem;
			// Only drop-down items can show cases; other items keep their click only.
			if (dropDown != null && Action.HasCases) FillCases(dropDown.DropDownItems);
		}
	}

	public class ActionSupportToolStripComboBox : ActionSupportComponent
	{
		private readonly ToolStripComboBox _combo;
		/// <summary>
		/// True while the items are rebuilt, so selecting the current case does not report a case
		/// click.
		/// </summary>
		private bool _filling;

		public ActionSupportToolStripComboBox(Action action, ToolStripComboBox combo) : base(action, combo)
		{
			_combo = combo;
			// No handler is added when the action is null, which happens when the list only probes
			// support.
			if (action != null)
				combo.SelectedIndexChanged += (s, e) => { if (!_filling && _combo.SelectedItem != null) Action.OnCaseClick(_combo, ((CaseItem)_combo.SelectedItem).Case); };
		}

		private class CaseItem
		{
			public object Case;
			public string Text;
			public override string ToString() { return Text; }
		}

		public override void SetToolTipText()
		{
			_combo.ToolTipText = Action.LocalizedToolTipText;
		}

		public override void SetEnabled()
		{
			_combo.Enabled = Action.Enabled;
		}

		public override void SetVisible()
		{
			_combo.Available = Action.Visible;
		}

		public override void SetCases()
		{
			_filling = true;
			try
			{
				_combo.Items.Clear();
				if (Action.Cases == null) return;
				foreach (object @case in Action.Cases)
				{
					var item = new CaseItem { Case = @case, Text = CaseText(@case) };
					_combo.Items.Add(item);
					// The combo stays unselected when no case equals SelectedCase.
					if (Equals(@case, Action.SelectedCase)) _combo.SelectedItem = item;
				}
			}
			finally
			{
				_filling = false;
			}
		}
	}

	public class ActionSupportButton : ActionSupportComponent
	{
		private readonly Button _button;

		public ActionSupportButton(Action action, Button button) : base(action, button)
		{
			_button = button;
		}

		public override void Subscribe(EventHandler handler) { _button.Click += handler; }
		public override void Unsubscribe(EventHandler handler) { _button.Click -= handler; }

		public override void SetText()
		{
			if (ApplyText) _button.Text = Action.LocalizedText;
		}

		public override void SetEnabled() { _button.Enabled = Action.Enabled; }
		public override void SetVisible() { _button.Visible = Action.Visible; }
		/// <summary>
		/// A button keeps its own image when the action shows none.
		/// </summary>
		public override void SetImage() { if (Action.ShownImage != null) _button.Image = Action.ShownImage; }
	}

	public class ActionSupportCheckBox : ActionSupportComponent
	{
		private readonly CheckBox _checkBox;

		public ActionSupportCheckBox(Action action, CheckBox checkBox) : base(action, checkBox)
		{
			_checkBox = checkBox;
		}

		public override void Subscribe(EventHandler handler) { _checkBox.Click += handler; }
		public override void Unsubscribe(EventHandler handler) { _checkBox.Click -= handler; }

		public override void SetText()
		{
			if (ApplyText) _checkBox.Text = Action.LocalizedText;
		}

		public override void SetEnabled() { _checkBox.Enabled = Action.Enabled; }
		public override void SetChecked() { _checkBox.Checked = Action.Checked; }
		public override void SetVisible() { _checkBox.Visible = Action.Visible; }
	}

	/// <summary>
	/// A context menu bound to an action shows the action's cases as its items.
	/// </summary>
	public class ActionSupportContextMenu : ActionSupportComponent
	{
		private readonly ContextMenuStrip _menu;

		public ActionSupportContextMenu(Action action, ContextMenuStrip menu) : base(action, menu)
		{
			_menu = menu;
		}

		public override void SetEnabled() { _menu.Enabled = Action.Enabled; }

		public override void SetCases()
		{
			// Without cases, the menu's existing items are left as they are.
			if (Action.HasCases) FillCases(_menu.Items);
		}
	}
}

using System;
using System.Windows.Forms;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// An entry of a bar's "Add or Remove Buttons" list: checked for an item shown on the bar,
	/// clicking hides or shows it; for an action not on the bar, clicking adds its button.
	/// </summary>
	class ControlToolMenuItem : ToolStripMenuItem
	{
		private ToolStripItem _item;
		private readonly Action _action;

		public ControlToolMenuItem(ToolStripItem item)
		{
			_item = item;
			Text = item.Text;
			Image = item.Image;
			Checked = item.Available;
		}

		public ControlToolMenuItem(Action action)
		{
			_action = action;
			Text = action.LocalizedText;
			Image = action.ShownImage;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			var strip = ToolMenuItem.RootOwner(this) as ToolStrip;
			if (_item == null && _action != null && strip != null)
			{
				_item = StripConfigureForm.CreateButtonFor(_action);
				_item.DisplayStyle = _action.ShownImage == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
				strip.Items.Insert(Math.Max(0, strip.Items.Count - 1), _item);
				strip.ActionList.SetAction(_item, _action.Name);
				_item.Available = false;
			}
			if (_item == null) return;
			_item.Available = !_item.Available;
			Checked = _item.Available;
			if (strip != null) strip.DockContainer.MarkEdited();
		}
	}
}

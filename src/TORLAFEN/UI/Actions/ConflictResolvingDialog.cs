using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI.Actions
{
	/// <summary>
	/// Asks which of several actions bound to the same shortcut should run; null when cancelled.
	/// </summary>
	internal static class ConflictResolvingDialog
	{
		public static Action ChooseAction(List<Action> actions)
		{
			using (var form = new DialogBase { StoreParameters = false })
			{
				form.Text = Resources.Localize("Choose action");
				form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowInTaskbar = false;
				form.ClientSize = new Size(300, 200);
				var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
				foreach (var action in actions)
					list.Items.Add(new KeyValuePair<string, Action>(action.ActionList?.ActionListInfo?.OwnerName + ": " + action.LocalizedText, action));
				list.DisplayMember = "Key";
				// actions must not be empty; selecting index 0 of an empty list throws.
				list.SelectedIndex = 0;
				list.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
				var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				form.Controls.Add(list);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				// OK with no selection counts as a cancel and returns null.
				if (form.ShowDialog(Form.ActiveForm) != DialogResult.OK || list.SelectedItem == null) return null;
				return ((KeyValuePair<string, Action>)list.SelectedItem).Value;
			}
		}
	}
}

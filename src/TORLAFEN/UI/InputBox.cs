using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Asks for one line of text, or for one of the given values (selectOnly: only those). Returns
	/// null when cancelled.
	/// </summary>
	public static class InputBox
	{
		public static string ExecuteLocalized(string caption, string prompt, string value, IEnumerable<string> values = null, bool selectOnly = false)
		{
			return Execute(Resources.Localize(caption), Resources.Localize(prompt), value, values, selectOnly);
		}

		/// <summary>
		/// With a check box under the input, named checkText, that starts as check and gives it back.
		/// </summary>
		public static string ExecuteLocalized(string caption, string prompt, string value, IEnumerable<string> values, bool selectOnly, string checkText, ref bool check)
		{
			return Execute(Resources.Localize(caption), Resources.Localize(prompt), value, values, selectOnly, Resources.Localize(checkText), ref check);
		}

		public static string Execute(string caption, string prompt, string value, IEnumerable<string> values = null, bool selectOnly = false)
		{
			bool check = false;
			return Execute(caption, prompt, value, values, selectOnly, null, ref check);
		}

		public static string Execute(string caption, string prompt, string value, IEnumerable<string> values, bool selectOnly, string checkText, ref bool check)
		{
			using (var form = new DialogBase { StoreParameters = false })
			{
				form.Text = caption;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
				form.ClientSize = new Size(320, 100);
				var label = new Label { Text = prompt, Location = new Point(10, 10), AutoSize = true };
				Control input;
				if (values != null)
				{
					var combo = new ComboBox { DropDownStyle = selectOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
					foreach (var v in values) combo.Items.Add(v);
					if (selectOnly) combo.SelectedItem = value;
					else combo.Text = value;
					input = combo;
				}
				else input = new TextBox { Text = value };
				input.SetBounds(10, 32, 300, 20);
				var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(154, 66) };
				var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 66) };
				form.Controls.AddRange(new Control[] { label, input, ok, cancel });
				var checkBox = new CheckBox { Text = checkText, Checked = check, Location = new Point(10, 70), AutoSize = true, Visible = checkText != null };
				form.Controls.Add(checkBox);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				if (form.ShowDialog(DialogBase.LastActiveForm) != DialogResult.OK)
					return null;
				check = checkBox.Checked;
				return input.Text;
			}
		}
	}
}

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
	}
}

/*
 * Shows one object in a modal property grid and reports whether OK was pressed. The public methods
 * differ only in the check box they hand to Execute: none for Edit and EditDrawingObject, "Set as
 * default" when EditChartObject is asked to offer it, and "New area" for EditNewSeries. Execute
 * builds the dialog, shows it over the last active form and copies the box's state back through
 * its ref argument.
 */
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// Modal property grid over one chart object with OK and Cancel, an optional check box
	/// ("New area", "Set as default") and a button for each verb of an IVerbProvider.
	/// </summary>
	public class PropertyDialog : DialogBase
	{
		private readonly CheckBox check = new CheckBox();

		private PropertyDialog(object obj, string title, string checkText, bool isChecked)
		{
			Text = title;
			Size = new Size(360, 480);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			// Laid out right to left, so Cancel sits rightmost with OK beside it, then the verb
			// buttons, and the check box at the far left.
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			Button cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
			Button ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			IVerbProvider provider = obj as IVerbProvider;
			if (provider != null)
				foreach (DesignerVerbExt verb in provider.Verbs)
				{
					DesignerVerbExt v = verb;
					// Each verb gets the dialog as its editor before its button is made; the copy
					// v gives every click handler its own verb.
					v.PropertyEditor = this;
					Button b = new Button { Text = v.Text, AutoSize = true };
					b.Click += (s, e) => v.Invoke();
					buttons.Controls.Add(b);
				}
			if (checkText != null)
			{
				check.Text = Resources.Localize(checkText);
				check.Checked = isChecked;
				check.AutoSize = true;
				buttons.Controls.Add(check);
			}
			AcceptButton = ok;
			CancelButton = cancel;
			TORLAFEN.UI.PropertyGrid grid = new TORLAFEN.UI.PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
			grid.SelectedObject = obj;
			// The grid is added before the bottom-docked strip, so the strip docks first and the
			// grid fills what is left.
			Controls.Add(grid);
			Controls.Add(buttons);
		}

		private static bool Execute(object obj, string title, string checkText, ref bool isChecked)
		{
			using (PropertyDialog dialog = new PropertyDialog(obj, title, checkText, isChecked))
			{
				bool ok = dialog.ShowDialog(DialogBase.LastActiveForm) == DialogResult.OK;
				// Read back even on Cancel; with no box shown it stays unchecked, so the ref
				// argument becomes false.
				isChecked = dialog.check.Checked;
				return ok;
			}
		}

		public static bool Edit(object obj, string title)
		{
			bool none = false;
			return Execute(obj, title, null, ref none);
		}

		/// <summary>
		/// With setDefault true on entry the dialog offers "Set as default"; on return setDefault
		/// tells whether it was checked.
		/// </summary>
		public static bool EditChartObject(object obj, string title, ref bool setDefault)
		{
			bool offered = setDefault;
			// Cleared so that an offered box starts unchecked.
			setDefault = false;
			return Execute(obj, title, offered ? "Set as default" : null, ref setDefault);
		}

		public static bool EditNewSeries(TimeSeriesBase series, ref bool newArea)
		{
			return Execute(series, series.Title, "New area", ref newArea);
		}

		public static bool EditDrawingObject(DrawingTools.DrawingObject obj)
		{
			return Edit(obj, obj.Title);
		}
	}
}

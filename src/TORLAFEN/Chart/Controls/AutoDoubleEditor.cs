using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Drop-down of UIAutoDoubleEditor: a number, or "Auto" (NaN); OK tells whether the user
	/// confirmed it.
	/// </summary>
	public class AutoDoubleEditor : UserControl
	{
		private readonly CheckBox auto = new CheckBox { Text = Resources.Localize("Auto"), Dock = DockStyle.Top };
		private readonly TextBox number = new TextBox { Dock = DockStyle.Top };
		public IWindowsFormsEditorService WindowsService;
		public bool OK;

		public AutoDoubleEditor()
		{
			Button ok = new Button { Text = Resources.Localize("OK"), Dock = DockStyle.Bottom };
			ok.Click += (s, e) =>
			{
				double v;
				// With Auto unchecked, OK is refused and the drop-down stays open until the text
				// parses as a number in the current culture.
				if (!auto.Checked && !double.TryParse(number.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out v))
					return;
				OK = true;
				if (WindowsService != null)
					WindowsService.CloseDropDown();
			};
			auto.CheckedChanged += (s, e) => number.Enabled = !auto.Checked;
			// Top-docked controls added later sit above earlier ones, so Auto shows above the
			// number box.
			Controls.Add(number);
			Controls.Add(auto);
			Controls.Add(ok);
			Height = 70;
		}

		public double Value
		{
			// NaN means Auto. Parse throws on text that does not parse, so read Value only after
			// OK is set.
			get { return auto.Checked ? double.NaN : double.Parse(number.Text, CultureInfo.CurrentCulture); }
			set
			{
				auto.Checked = double.IsNaN(value);
				number.Text = double.IsNaN(value) ? string.Empty : value.ToString(CultureInfo.CurrentCulture);
			}
		}
	}
}

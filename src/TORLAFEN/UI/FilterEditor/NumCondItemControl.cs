/*
 * Edits one operand of a numeric condition. A radio pair chooses between a column picked in the
 * CaseBox and a constant in the NumericUpDown, and Expression returns whichever one is active.
 * Mode and selection changes raise Changed so a parent can react.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TORLAFEN.UI.FilterEditor {
	public partial class NumCondItemControl : UserControl {

		public NumCondItemControl() {
			InitializeComponent();
			CalcSize();
		}

		public NumCondItemControl(IEnumerable Columns, string value, int DecimalPlaces) : this() {
			cmbColumn.AddCases(Columns);
			cmbColumn.SelectByString(value);
			decimal outValue;
			// A value that parses as a decimal selects constant mode; otherwise TryParse leaves 0,
			// which the spinner then shows.
			rbConst.Checked = decimal.TryParse(value, out outValue);
			nudConst.DecimalPlaces = DecimalPlaces;
			nudConst.Value = outValue;
			rbColumn.Checked = !rbConst.Checked;
			rbConst_CheckedChanged(null, null);
		}

		public event EventHandler Changed;

		void CalcSize() {
			// Sizes the spinner to fit a sample number, then widens both inputs to the larger of
			// the two widths.
			nudConst.Width = TextRenderer.MeasureText("99999,99", nudConst.Font).Width + SystemInformation.VerticalScrollBarWidth;
			int width = Math.Max(nudConst.Width, cmbColumn.Width);
			Size = new System.Drawing.Size(width + nudConst.Left, cmbColumn.Bottom);
			nudConst.Width = width;
			cmbColumn.Width = width;
		}

		public string Expression {
			get {
				if (rbConst.Checked) {
					return nudConst.Value.ToString();
				} else {
					return cmbColumn.Text;
				}
			}
		}

		public override string Text {
			get {
				return Expression;
			}

			set {
				base.Text = value;
			}
		}

		void cmbColumn_SizeChanged(object sender, EventArgs e) {
			CalcSize();
		}

		void rbConst_CheckedChanged(object sender, EventArgs e) {
			nudConst.Enabled = rbConst.Checked;
			cmbColumn.Enabled = rbColumn.Checked;
			RaiseChanged();
		}

		void RaiseChanged() {
			if (Changed != null) {
				Changed(this, null);
			}
		}
		void cmbColumn_SelectedIndexChanged(object sender, EventArgs e) {
			RaiseChanged();
		}
	}
}

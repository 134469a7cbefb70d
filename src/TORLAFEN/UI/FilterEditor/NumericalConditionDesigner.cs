/*
 * Lays out an arithmetic expression as a horizontal row: a first operand, then an operator CaseBox
 * and an operand for each step, then a trailing SelectOperation box that appends a new step when
 * an operation is picked. Each operator box carries an extra last item that deletes it together
 * with its operand. Expression joins the child texts in Controls order, so each operand must
 * directly follow its operator in that collection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;
using System.Drawing;
using ArithmeticOperation = BRIRETO.Filtering.Fields.ArithmeticOperation;

namespace TORLAFEN.UI.FilterEditor {
	public partial class NumericalConditionDesigner : UserControl {
		CaseBox SelectOperation;

		/// <summary>
		/// Rightmost operand; appending an operation stays disabled until it has an expression.
		/// </summary>
		NumCondItemControl Last;
		public NumericalConditionDesigner() {
			InitializeComponent();
		}

		/// <summary>
		/// parsedExpr alternates operand, operation name, operand, so an odd count is expected:
		/// with three entries the loop runs once, for i = 1, reading the operation at index 1 and
		/// the operand at index 2.
		/// </summary>
		public void Initialize<T>(IEnumerable<IColumn<T>> Columns, List<string> parsedExpr, int DecimalPlaces) {
			NumCondItemControl numCol = new NumCondItemControl(Columns, parsedExpr[0], DecimalPlaces);
			Controls.Add(numCol);
			numCol.Changed += new EventHandler(cmbColumn_SelectedIndexChanged);
			int lastX = numCol.Right;
			Last = numCol;
			for (int i = 1; i < parsedExpr.Count; i += 2) {
				lastX = AddColumn(Columns, parsedExpr[i + 1], Enum<ArithmeticOperation>.Parse(parsedExpr[i]), lastX, DecimalPlaces);
			}
			SelectOperation = new CaseBox();
			Controls.Add(SelectOperation);
			SelectOperation.AddCases<string>(FieldFactory.ArithmeticOperationText);
			SelectOperation.Location = new Point(lastX, Last.Top + (Last.Height - SelectOperation.Height) / 2);
			SelectOperation.SelectedIndexChanged += new EventHandler(delegate (Object sender, EventArgs e) {
				if (SelectOperation.SelectedIndex == -1)
					return;
				//add operation	
				ArithmeticOperation op = (ArithmeticOperation)SelectOperation.SelectedIndex;
				int x = AddColumn(Columns, String.Empty, op, SelectOperation.Left, DecimalPlaces);
				SelectOperation.Left = x;
				x = SelectOperation.Right;
				this.Width = x + 2;
				CheckStateOperations();
				// Clearing the selection raises this handler again, which the -1 check ignores,
				// and lets the same operation be picked next time.
				SelectOperation.SelectedIndex = -1;
			});
			lastX = SelectOperation.Right;
			this.Width = lastX + 2;
			CheckStateOperations();
		}
		void CheckStateOperations() {
			if (SelectOperation != null) {
				SelectOperation.Enabled = !String.IsNullOrEmpty(Last.Expression);
			}
		}
		int AddColumn<T>(IEnumerable<IColumn<T>> Columns, String expr, ArithmeticOperation op, int lastX, int DecimalPlaces) {
			CaseBox prec = new CaseBox();
			prec.AddCases<string>(FieldFactory.ArithmeticOperationText);
			prec.Items.Add("remove");
			Controls.Add(prec);
			// The list index is cast to ArithmeticOperation here and in Expression, so the text
			// list must follow the enum order.
			prec.SelectedIndex = (int)op;
			prec.Location = new Point(lastX, Last.Top + (Last.Height - prec.Height) / 2);
			prec.SelectedIndexChanged += new EventHandler(sign_SelectedIndexChanged);
			lastX = prec.Right;
			NumCondItemControl numCol = new NumCondItemControl(Columns, expr, DecimalPlaces);
			Controls.Add(numCol);
			numCol.Location = new Point(lastX, 0);
			numCol.Changed += new EventHandler(cmbColumn_SelectedIndexChanged);
			Last = numCol;
			lastX = numCol.Right;
			return lastX;
		}

		void sign_SelectedIndexChanged(object sender, EventArgs e) {
			CaseBox sign = sender as CaseBox;
			if (sign.SelectedIndex == sign.Items.Count - 1) {
				//remove operator and its column
				int pos = Controls.IndexOf(sign);
				int firstX = sign.Left;
				// The operand added right after this box sits at pos + 1; the span from the box's
				// left edge to that operand's right edge is the gap to close.
				int width = Controls[pos + 1].Right - firstX;
				Controls.RemoveAt(pos + 1);
				Controls.RemoveAt(pos);
				//shift back controls
				for (int i = 0; i < Controls.Count; i++) {
					if (firstX < Controls[i].Left) {
						Controls[i].Left -= width;
					}
				}
				Width -= width;
				//select previous control
				for (int i = this.Controls.Count - 1; i >= 0; i--) {
					if (Controls[i] != SelectOperation) {
						Last = Controls[i] as NumCondItemControl;
						break;
					}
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

		public string Expression {
			get {
				string txt = String.Empty;
				for (int i = 0; i < Controls.Count; i++) {
					Control c = Controls[i];
					if (c != SelectOperation) {
						if (String.IsNullOrEmpty(c.Text)) {
							// A single empty operand makes the whole expression empty.
							return String.Empty;
						} else {
							if (c is ComboBox) {
								txt += String.Format("{{{0}}}", (ArithmeticOperation)(c as ComboBox).SelectedIndex);
							} else {
								txt += c.Text;
							}
						}
					}
				}
				return txt;
			}
		}
		void cmbColumn_SelectedIndexChanged(object sender, EventArgs e) {
			CheckStateOperations();
		}
	}
}

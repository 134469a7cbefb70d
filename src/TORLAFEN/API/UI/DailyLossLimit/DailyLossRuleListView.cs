using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Conditions;
using TORLAFEN.UI.FilterEditor;
using System.Collections.Generic;

namespace TORLAFEN.API.UI.DailyLossLimit
{
    /// <summary>
    /// Extended version of EditableListView for editing daily loss rules
    /// </summary>
    public class DailyLossRuleListView : ExtEditableListView<DailyLossRule, DailyLossRuleList, DailyLossRuleView>
    {
        private CaseBox cbCondition = new CaseBox();
        private CaseBox cbOperand = new CaseBox();
        private NumericUpDown edValue = new NumericUpDown();
        private EnumExtCombo<DailyLossAction> cbAction = new EnumExtCombo<DailyLossAction>(Singleton<CamelFormatter<DailyLossAction>>.Instance);

        /// <summary>
        /// Construicts extended view
        /// </summary>
        public DailyLossRuleListView()
        {
            CheckBoxes = true;

            //Add editors for condition, operand, value and action columns
            AssignEditor(1, cbCondition);
            AssignEditor(2, cbOperand);
            AssignEditor(3, edValue);
            AssignEditor(4, cbAction);
            OnShowEditor += ShowEditor;
            OnHideEditor += HideEditor;
            cbAction.VisibleChanged += actionCombo_VisibleChanged;

            // The range is widened so large account figures fit, since the value box would clamp
            // anything outside it.
            edValue.Maximum = 1000000000000;
            edValue.Minimum = -1000000000000;
        }

        /// <summary>
        /// Assigning SelectedValue to itself re-applies the selection each time the combo becomes
        /// visible, so the shown text matches the value set in ShowEditor.
        /// </summary>
        void actionCombo_VisibleChanged(object sender, EventArgs e)
        {
            cbAction.SelectedValue = cbAction.SelectedValue;
        }

        /// <summary>
        /// Reads value of inplace editor and assignes it to correct parameter
        /// of daily loss rule.
        /// </summary>
        /// <param name="listViewItem">listview item</param>
        /// <param name="columnIndex">column index</param>
        /// <param name="editor">editor instance</param>
        private void HideEditor(
            ListViewItem listViewItem, int columnIndex, Control editor)
        {
            // The row index is used as the index into List, so list items and rows must stay in
            // the same order.
            var rule = List[listViewItem.Index];

            switch (columnIndex)
            {
                case 1:
                    // With no column chosen the rule is left as it is, rather than being rebuilt
                    // with an empty field.
                    if (cbCondition.SelectedItem == null)
                        break;
                    string newColumn = cbCondition.Text;
                    // The operation and threshold are read before Clear, because rebuilding the
                    // condition for a new column drops the old one; both carry over to the new
                    // column.
                    string operation = rule.Condition.Conditions[0].Operation.Text;
                    string value = rule.Condition.Conditions[0].RightExpression;
                    rule.Condition.Conditions.Clear();
                    rule.Condition.Add(newColumn, operation, value);
                    break;
                case 2:
                    rule.Condition.Conditions[0].Operation = cbOperand.SelectedItem as Operation;
                    break;
                case 3:
                    // The threshold is kept as text, and ShowEditor parses it back into a decimal.
                    rule.Condition.Conditions[0].RightExpression = edValue.Value.ToString();
                    break;
                case 4:
                    rule.Action = cbAction.SelectedValue;
                    break;
            }
        }
        /// <summary>
        /// Assigns value from parameter of daily loss rule to value
        /// of inplace editor.
        /// </summary>
        /// <param name="listViewItem">listview item</param>
        /// <param name="columnIndex">column index</param>
        /// <param name="editor">editor instance</param>
        /// <param name="showEditor">show editor or not</param>
        /// <param name="useTextFromSubItem">use value from panel? Otherwise it 
        /// will use item.Text </param>
        private void ShowEditor(
            ListViewItem listViewItem,
            int columnIndex,
            Control editor,
            ref bool showEditor,
            ref bool useTextFromSubItem)
        {
            // Conditions[0] is read by every branch here and in HideEditor. When the rule has no
            // condition yet, one is made from the first column provider so that index is always
            // there.
            var rule = List[listViewItem.Index];
            var lvSubItem = listViewItem.SubItems[columnIndex];

            if (rule.Condition.Conditions.Count == 0)
            {
                rule.Condition.Conditions.Add
                    (rule.Condition.ColumnProvider.First.CreateCondition(rule.Condition));
            }

            var cond = rule.Condition.Conditions[0];

            switch (columnIndex)
            {
                case 1:
                    var columns = new List<IColumn<TotalBalance>>(Tools.OfType<IColumn<TotalBalance>>(rule.Condition.Conditions[0].GetOneTypeFieldHolders(true)));
                    // Cases are loaded only once, on first use, so the same list serves every row.
                    if (cbCondition.Items.Count == 0)
                    {
                        cbCondition.AddCases(columns);
                    }
                    // Find returns null when no column title matches the stored field, which
                    // leaves the combo with no selection.
                    cbCondition.SelectedItem = columns.Find((IColumn<TotalBalance> col) => col.FullTitle == cond.Field);
                    break;

                case 2:
                    if (cbOperand.Items.Count == 0)
                        cbOperand.AddCases(cond.Operations);
                    if (cond.Operation != null)
                        cbOperand.SelectedItem = cond.Operation;
                    break;

                case 3:
                    // When the stored text does not parse, the editor starts at zero rather than
                    // failing.
                    edValue.DecimalPlaces = 2;
                    decimal value;
                    edValue.Value = Decimal.TryParse(cond.RightExpression, out value)
                        ? value : Decimal.Zero;
                    break;
                case 4:
                    cbAction.SelectedValue = rule.Action;
                    break;
            }
        }

        /// <summary>
        /// Converts point to position on Screen
        /// </summary>
        /// <param name="listViewSubItem">
        /// listview item to convert it's position to be on Screen
        /// </param>
        /// <returns>
        /// Converted position
        /// </returns>
        private Point GetScreenPoint(ListViewItem.ListViewSubItem listViewSubItem)
        {
            return PointToScreen(new Point(listViewSubItem.Bounds.X, listViewSubItem.Bounds.Y));
        }
    }
}

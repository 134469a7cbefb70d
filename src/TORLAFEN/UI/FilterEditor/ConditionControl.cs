/*
 * Builds a one-row editor for a filter condition: a field drop-down, an operation drop-down and,
 * filling the remaining space, the value editor that the condition supplies. Initialize fills the
 * field list, and selecting the first field runs FieldChanged, which creates or keeps the
 * condition, refills the operations and installs its designer through DesignerChanged. Operation
 * changes swap the designer only when the new one uses a different control type. The current
 * condition lives in the shared TrackedProperty, and the panel resizes itself to fit its three
 * parts. CaseBox is the self-sizing drop-down used for both lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Conditions;

namespace TORLAFEN.UI.FilterEditor
{
    public class ConditionControl : Panel, IConditionDesigner
    {
        /// <summary>
        /// Value editor for the current condition; null until the first field selection, and
        /// replaced whenever the condition or its control type changes.
        /// </summary>
        private IConditionDesigner designer;
        private CaseBox cmbField = new CaseBox();
        private CaseBox cmbOp = new CaseBox();

        public ConditionControl()
        {
        }

        public void Initialize<T> (FilterDescription<T> FilterDescription, TrackedProperty<ICondition<T>> Condition, T Prototype)
        {
            cmbField.Dock = DockStyle.Left;
            cmbOp.Dock = DockStyle.Left;

            // Both boxes dock left and the last one added is laid out first, so the field box sits
            // leftmost with the operation box to its right.
            Controls.Add (cmbOp);
            Controls.Add (cmbField);
            if (FilterDescription.ColumnProvider == null)
                throw new ArgumentNullException ("Column provider is not initialized for type " + typeof(T));
            
            cmbField.AddCases (FilterDescription.ColumnProvider.GetColumns (null));
            cmbField.SelectedIndexChanged += delegate {
                FieldChanged (FilterDescription, Condition, Prototype);
            };
            cmbOp.SelectedIndexChanged += delegate {
                OpChanged (Condition, Prototype);
            };
            cmbOp.Leave += delegate {
                OpChanged (Condition, Prototype);
            };

            // Setting the index raises SelectedIndexChanged, which runs FieldChanged and builds
            // the first condition and designer.
            cmbField.SelectedIndex = 0;
        }

        private void OpChanged<T> (TrackedProperty<ICondition<T>> Condition, T Prototype)
        {
            Condition.Value.Operation = cmbOp.SelectedItem as BRIRETO.Filtering.Conditions.Operation;
            // Passing the condition as its own prior keeps the value already entered when the
            // designer is rebuilt.
            if (designer == null || Condition.Value.GetDesigner (Prototype).Control.GetType () != designer.Control.GetType ())
            {
                DesignerChanged (Prototype, Condition.Value, Condition.Value);
            }
        }

        private void FieldChanged<T> (FilterDescription<T> FilterDescription, TrackedProperty<ICondition<T>> Condition, T Prototype)
        {
            IColumn<T> col = cmbField.SelectedItem as IColumn<T>;
            // Picking the field the condition already uses keeps the current condition, so the
            // current operation and value are kept.
            if (Condition.Value == null || col.FullTitle != Condition.Value.Field)
            {
                ICondition<T> newCondition = col.CreateCondition(FilterDescription);
                newCondition.SetDefaultValue(Prototype);

                cmbOp.Items.Clear ();
                cmbOp.AddCases (newCondition.Operations);

                ICondition<T> priorCondition = Condition.Value;
                // A prior condition of the same class hands its value and operation to the new
                // one, so switching between fields of like type keeps what the user entered.
                bool showPriorCondition = priorCondition != null && priorCondition.GetType() == newCondition.GetType();

                DesignerChanged(Prototype, newCondition, showPriorCondition ? priorCondition : null);

                if (showPriorCondition)
                {
                    newCondition.Operation = Condition.Value.Operation;
                }

                // The condition must be stored before the operation box is set, because that
                // selection raises OpChanged, which writes into Condition.Value.
                Condition.Value = newCondition;

                if (newCondition.Operation != null)
                    cmbOp.SelectedItem = newCondition.Operation;
                else
                    cmbOp.SelectedIndex = 0;
            }
            else if (designer == null)
            {
                cmbOp.AddCases (Condition.Value.Operations);
                DesignerChanged(Prototype, Condition.Value, null);
                if (Condition.Value.Operation != null)
                    cmbOp.SelectedItem = Condition.Value.Operation;
                else
                    cmbOp.SelectedIndex = 0;
            }
        }

        private void DesignerChanged<T>(T Prototype, ICondition<T> condition, ICondition<T> priorCondition)
        {
            if (designer != null)
            {
                // The old designer commits its input into its condition first, so the copy below
                // carries the latest value; invalid input is not committed.
                if(designer.IsValid())
                    designer.OK();
                Controls.Remove (designer.Control);
                if (priorCondition != null)
                {
                    condition.RightExpression = priorCondition.RightExpression;
                }
            }
            designer = condition.GetDesigner (Prototype);
            Control c = designer.Control;

            // Example: a 120-wide field box, an 80-wide operation box and a 200 by 24 designer
            // give a width of 404, and a height of 28 when the boxes are shorter than 24.
            Size = new System.Drawing.Size(cmbOp.Width + cmbField.Width + c.Width + 4, Math.Max (c.Height, cmbField.Height) + 4);
            c.Dock = DockStyle.Fill;
            Controls.Add (c);
            // Bringing the fill control to the front makes it dock last, so it takes only the
            // space the two left-docked boxes leave.
            c.BringToFront ();
            c.Resize += ctrl_Resize;
        }

        void ctrl_Resize (object sender, EventArgs e)
        {
            // Follows the designer's size changes, with a height margin of 1 rather than the 4
            // used when the designer is installed.
            Size = new System.Drawing.Size(cmbOp.Width + cmbField.Width + designer.Control.Width + 4, Math.Max (designer.Control.Height, cmbField.Height) + 1);
        }

        #region IConditionDesigner implementation

        public Control Control
        {
            get { return this; }
        }

        public bool ShowButtons
        {
            get { return true; }
        }

        public bool IsValid()
        {
            // Valid only once both boxes have a selection and a designer exists and accepts its
            // input.
            return cmbField.SelectedIndex > -1 && cmbOp.SelectedIndex > -1 && designer != null && designer.IsValid();
        }

        public void OK()
        {
            designer.OK ();
        }

        #endregion
    }

    /// <summary>
    /// A drop-down list ComboBox that sizes itself to fit its items
    /// </summary>
    public class CaseBox : ComboBox
    {
        public CaseBox ()
        {
            this.IntegralHeight = false;
            this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.AutoCompleteSource = AutoCompleteSource.ListItems;
            // DropDownList allows only listed items, and autocomplete suggests from those same
            // items as the user types.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void AddCases<T> (IEnumerable<T> lstCases)
        {
            foreach (T c in lstCases)
            {
                Items.Add(c);
            }
            AutoSizeCombo();
        }

        public void AddCases (System.Collections.IEnumerable lstCases)
        {
            foreach (object c in lstCases)
            {
                Items.Add(c);
            }
            AutoSizeCombo();
        }

        public void AutoSizeCombo ()
        {
            System.Drawing.Font font = this.Font;
            // Example: a longest item measuring 90 pixels with a 17-pixel scroll bar gives 90 + 17
            // + 10 = 117; an empty list sets the width to 0.
            int padding = SystemInformation.VerticalScrollBarWidth + 10;
            int width = 0;
            foreach (object i in Items)
            {
                System.Drawing.Size size = TextRenderer.MeasureText(i.ToString (), font);
                width = Math.Max(width, size.Width + padding);
            }
            this.Width = width;
        }

        public void SelectByString (string s)
        {
            foreach (object i in Items)
            {
                // Only the first item whose text matches is selected; with no match the selection
                // is left as it was.
                if (i.ToString () == s)
                {
                    SelectedItem = i;
                    return;
                }
            }
        }
    }
}

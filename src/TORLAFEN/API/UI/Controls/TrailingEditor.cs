/*
 * Edits an equity trailing-stop amount, entered either in points or in percent, together with a
 * trigger type, and copies these values to and from order drafts. Radio-button changes run through
 * UpdateEditorPrecision, which resets the price box's precision, step and maximum for the chosen
 * unit. SetParameters supplies the contract that sets precision in points mode. Only SCO and SSCO
 * orders are treated as trailing.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.API.UI.Controls
{
    public partial class TrailingEditor : UserControl
    {
        private Contract _contract;
        
        public TrailingEditor()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            cbTrigger.SelectedValue = Data.TriggerType.Default;
            UpdateEditorPrecision();
        }

        public int TriggerComboWidth
        {
            get { return cbTrigger.Width; }
            set { cbTrigger.Width = value; }
        }

        public int TrailingEditorWidth
        {
            get { return this.pedDelta.Width;}
            set
            {
                this.pedDelta.Width = value;
                // Right-aligns the box 2 pixels left of the points button. For example, a button
                // at Left 300 with a box width of 80 puts the box at 218, and a 40-wide label then
                // starts at 180.
                this.pedDelta.Left = rbTrailingPoints.Left - pedDelta.Width - 2;
                this.lbDelta.Left = pedDelta.Left - lbDelta.Width + 2;
            }
        }

        public void SetParameters(Contract contract)
        {
            _contract = contract;
            UpdateEditorPrecision();
        }

        private void rbTrailingPoints_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEditorPrecision();
            // Recorded after the update, so UpdateEditorPrecision compares against the unit that
            // was in force before this change.
            _prevIsInPercent = rbTrailingPercent.Checked;
        }

        private void UpdateEditorPrecision()
        {
            // Keeps the amount only while the unit matches the recorded one; after a switch the
            // number is not converted, so it starts from zero.
            double prevValueInPoints = _prevIsInPercent == rbTrailingPercent.Checked ? pedDelta.Price : 0;
            if (rbTrailingPoints.Checked)
            {
                pedDelta.MaxValue = 1000000000;
                if (_contract != null)
                {
                    pedDelta.setParameters(_contract, prevValueInPoints);
                }
                else
                {
                    // Without a contract, points mode uses two decimals and a 0.01 step.
                    pedDelta.setParameters(2, 0, 0.01, prevValueInPoints);
                }
            }
            else
            {
                // Percent mode uses one decimal and a 0.1 step, capped at 100.
                pedDelta.setParameters(1, 0, 0.1, prevValueInPoints);
                pedDelta.MaxValue = 100;
            }
        }

        private bool _prevIsInPercent;

        public void FillDraft(OrderDraft draft)
        {
            // Other order types drop only trailing data left from an earlier SCO or SSCO edit, and
            // keep other extension data.
            if (draft.Type == Data.OrderType.SCO || draft.Type == Data.OrderType.SSCO)
            {
                draft.SetEquityTSData(pedDelta.Price, rbTrailingPercent.Checked, cbTrigger.SelectedValue);
            }
            else if (draft.ExtData is EquityTrailingStopData)
            {
                draft.ClearExtData();
            }            
        }

        public void FillEditor(OrderDraft draft)
        {
            var extData = draft.ExtData as EquityTrailingStopData;
            if (extData != null)
            {
                rbTrailingPercent.Checked = extData.IsPercentAmount;
                rbTrailingPoints.Checked = !rbTrailingPercent.Checked;
                pedDelta.Price = extData.Amount;
                cbTrigger.SelectedValue = extData.TriggerType;
            }
        }

        public void FillDraft(OrderDraftSerializable draft)
        {
            // Values are stored for every order type; IsEquityTrailing alone marks whether they
            // apply.
            draft.IsEqTrailingAmountInPercent = rbTrailingPercent.Checked;
            draft.EqTrailingAmount = pedDelta.Price;
            draft.EqTrailingTriggerType = cbTrigger.SelectedValue;
            // Set only for SCO and SSCO orders.
            draft.IsEquityTrailing = draft.Type == Data.OrderType.SCO || draft.Type == Data.OrderType.SSCO;
        }

        public void FillEditor(OrderDraftSerializable draft)
        {
            // Visibility follows the order type, and the fields are loaded only while the control
            // is shown.
            Visible = draft.Type == Data.OrderType.SCO
                      || draft.Type == Data.OrderType.SSCO;
            if (Visible)
            {
                rbTrailingPercent.Checked = draft.IsEqTrailingAmountInPercent;
                rbTrailingPoints.Checked = !rbTrailingPercent.Checked;
                pedDelta.Price = draft.EqTrailingAmount;
                cbTrigger.SelectedValue = draft.EqTrailingTriggerType;
            }
        }
    }
}

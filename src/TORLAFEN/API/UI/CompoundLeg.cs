using System.Collections;
using System.Windows.Forms;
using TORLAFEN.Data;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Strategies;
using static TORLAFEN.API.UI.OrderDraftSerializable.CustomCompoundSerializable;

namespace TORLAFEN.API.UI {

    /// <summary>
    /// Binds one leg of a compound order to its quantity, side and contract controls, found by
    /// name.
    /// </summary>
    internal sealed class CompoundLeg : ISuggestedCompoundLeg, ICompoundLeg {
        private IContract _contract;

        /// <summary>
        ///     Index number of the leg
        /// </summary>
        public int Index { get; private set; }
        /// <summary>
        ///     Quantity in units of the leg entry control
        /// </summary>
        public NumericUpDown QtyControl { get; private set; }
        /// <summary>
        ///     Side (B|S) of the leg entry control
        /// </summary>
        public OrderSideCombo SideControl { get; private set; }
        /// <summary>
        ///     Contract selection control for the leg
        /// </summary>
        public ContractLookup ContractControl { get; private set; }
        /// <summary>
        ///     Multiplier of the leg
        /// </summary>
        public int Weight {
            // The decimal value is truncated to int, e.g. 2.7 reads as 2.
            get { return (int)QtyControl.Value; }
            // NumericUpDown throws ArgumentOutOfRangeException for values outside
            // Minimum..Maximum.
            set { QtyControl.Value = value; }
        }
        /// <summary>
        ///    Multiplier of the leg, used as the quantity step
        /// </summary>
        public double Multiplier { get; set; }
        /// <summary>
        ///     Suggested value of Qty in the Predefined compound template
        /// </summary>
        public int SuggestedQty {
            set {
                Weight = value;
                // The arrows then step by Multiplier, e.g. 100 for a multiplier of 100, so
                // Multiplier must be set before this.
                QtyControl.Increment = (decimal)Multiplier;                
            }
        }
        /// <summary>
        ///     Suggested value of ReferenceLegIndex in the Predefined compound template
        /// </summary>
        public int ReferenceLegIndex { get; set; }
        /// <summary>
        ///     Suggested strike range in the Predefined compound template
        /// </summary>
        public StrikeRange SuggestedStrike {
            set {
                ContractControl.Criteria.SetStrikeRange(value);
            }
        }
        /// <summary>
        ///     Side of the leg
        /// </summary>
        public OrderSide Side {
            // No selection reads as Undefined.
            get { return SideControl.SelectedIndex == -1 ? OrderSide.Undefined : SideControl.SelectedValue; }
            set { SideControl.SelectedValue = value; }
        }
        /// <summary>
        ///     Selected contract in the leg
        /// </summary>
        public IContract Contract {
            get {
                // A suggested contract takes precedence over the one picked in the lookup.
                API.Contract contract = SuggestedAPIContract ?? APIContract;
                // The wrapper is rebuilt when either side is null or the IDs differ; a null from
                // FromContract falls back to FakeContract, so this never returns null.
                if (_contract == null || contract == null || _contract.ID != contract.ID)
                    _contract = CompoundContract.FromContract(contract) ?? CompoundContract.FakeContract;

                return _contract;
            }
        }

        /// <summary>
        ///     Selected contract, API level object
        /// </summary>
        public API.Contract APIContract {
            get { return ContractControl.SelectedValue; }
            set { ContractControl.SelectedValue = value; }
        }
        /// <summary>
        ///     Suggested API contract
        /// </summary>
        public API.Contract SuggestedAPIContract { get; set; }

        /// <summary>
        ///     Current activity status of the leg. If set to false, all controls are greyed out.
        /// </summary>
        public bool IsEnabled {
            set {
                QtyControl.Enabled = value;
                SideControl.Enabled = value;
                ContractControl.Enabled = value;
            }
        }
        /// <summary>
        ///     Constructor for the ICompoundLeg
        /// </summary>
        /// <param name="legIndex">Leg index for reference from UI controls and other code</param>
        /// <param name="controls">Control to which to try binding</param>
        internal CompoundLeg(int legIndex, IEnumerable controls) {
            Index = legIndex;
            // Control names carry the 1-based leg number: leg index 0 binds controls whose names
            // end in "1".
            string index = (Index + 1).ToString();

            // A null list binds nothing; for each control type the first matching control wins,
            // and a type with no match stays null.
            foreach (Control control in (controls ?? new Control[0])) {
                if (control.Name.EndsWith(index)) {
                    if (this.QtyControl == null)
                        this.QtyControl = control as NumericUpDown;

                    if (this.SideControl == null)
                        this.SideControl = control as OrderSideCombo;

                    if (this.ContractControl == null)
                        this.ContractControl = control as ContractLookup;
                }
            }
        }

        /// <summary>
        ///     Set Value for all draft's controls from a draft 
        /// </summary>
        public void SetDraftValues(CustomCompoundLegSerializable draftLeg) {
            QtyControl.Value = draftLeg.Quantity;
            SideControl.SelectedValue = draftLeg.Side;
            ContractControl.SelectedValue = draftLeg.ResolvedContract;
        }

        /// <summary>
        ///     Get Value for all draft's controls as draft 
        /// </summary>
        public CustomCompoundLegSerializable GetDraftValues() {
            // Quantity is truncated the same way as Weight.
            return new CustomCompoundLegSerializable {
                Quantity = (int)QtyControl.Value,
                Side = SideControl.SelectedValue,
                ResolvedContract = ContractControl.SelectedValue
            };
        }

        /// <summary>
        ///     Clears user selection
        /// </summary>
        public void ClearValues(bool contractOnly = false) {
            // With contractOnly the quantity and side are kept and only the contract is cleared.
            if (!contractOnly) {
                Weight = 0;
                Side = OrderSide.Undefined;
            }
            APIContract = null;
        }

        /// <summary>
        /// Each call must be matched by ResumeLayout on the same leg.
        /// </summary>
        internal void SuspendLayout() {
            QtyControl.SuspendLayout();
            SideControl.SuspendLayout();
            ContractControl.SuspendLayout();
        }
        internal void ResumeLayout() {
            QtyControl.ResumeLayout();
            SideControl.ResumeLayout();
            ContractControl.ResumeLayout();
        }
    }
}

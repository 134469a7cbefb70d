/*
 * Hosts a ContractLookup control inside a ToolStrip so a contract can be picked from a toolbar.
 * The parameterless constructor builds the lookup with its option chain button hidden. Value reads
 * and writes the lookup's SelectedValue directly. Once the host subscribes to the control's
 * events, the lookup's SelectedValueChanged is re-raised as this item's ValueChanged, with the
 * item as sender.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace TORLAFEN.API.UI.Controls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripContractLookup : ToolStripControlHost
    {
        /// <summary>
        /// The lookup is created before the base constructor runs, so each item made this way wraps
        /// its own new control.
        /// </summary>
        public ToolStripContractLookup() : base(CreateControlInstance()) { }

        public ToolStripContractLookup(string name) : this()
        {
            this.Name = name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ToolStripContractLookup(Control c) : base(c)
        {
            // This throws for any control that is passed in, so the item only hosts a lookup it
            // builds itself.
            throw new System.NotSupportedException();
        }

        private static Control CreateControlInstance()
        {
            return new ContractLookup { ShowOptionChainButton = false };
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContractLookup ContractLookup
        {
            // Yields null if the hosted control is not a ContractLookup.
            get { return Control as ContractLookup; }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 21); }
        }

        public TORLAFEN.API.Contract Value
        {
            get { return ContractLookup.SelectedValue; }
            set { ContractLookup.SelectedValue = value; }
        }

        public event System.EventHandler ValueChanged;

        protected override void OnSubscribeControlEvents(Control control)
        {
            var cl = control as ContractLookup;
            if (cl != null)
            {
                cl.SelectedValueChanged += new System.EventHandler(Control_ValueChanged);
            }
            base.OnSubscribeControlEvents(control);
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            ContractLookup cl = control as ContractLookup;
            if (cl != null)
            {
                // Removing a newly made delegate works because delegates compare equal by target
                // and method.
                cl.SelectedValueChanged -= new System.EventHandler(Control_ValueChanged);
            }
            base.OnUnsubscribeControlEvents(control);
        }


        protected override Padding DefaultMargin
        {
            get { return new Padding(1, 2, 0, 0); }
        }

       
        private void Control_ValueChanged(object sender, System.EventArgs e)
        {
            // The sender becomes this item, and the original event arguments are passed on
            // unchanged.
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        public override string ToString()
        {
            // Shows Empty when no contract is selected.
            return "Selected Contract: " + (Value != null ? Value.ToString() : "Empty");
        }
    }
}

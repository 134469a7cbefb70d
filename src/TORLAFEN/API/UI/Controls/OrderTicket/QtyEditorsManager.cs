/*
 * Keeps one order quantity across two editors stacked in the same spot: the given combo editor and
 * a kilo editor that starts hidden. Only one of them is shown at a time. Whenever any of the given
 * contract lookups changes its enabled state, the manager checks again which editor fits. Quantity
 * reads from and writes to whichever editor is visible at that moment.
 */
using System.Collections.Generic;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
    public class QtyEditorsManager
    {
        private readonly List<ContractLookup> contracts;

        public QtyEditorsManager(QuantityEditor comboEditor, params ContractLookup[] contracts)
        {
            СomboEditor = comboEditor;
            // The kilo editor copies the combo editor's size and location so the two overlap
            // exactly, and it steps in blocks of 100000 starting at 100000.
            KiloEditor = new KiloNumberEditor
                             {
                                 Visible = false,
                                 Minimum = 100000,
                                 Increment = 100000,
                                 Size = comboEditor.Size,
                                 Location = comboEditor.Location
                             };
            this.contracts = new List<ContractLookup>(contracts);
            this.contracts.ForEach(contract => contract.EnabledChanged += contract_EnabledChanged);
        }

        public KiloNumberEditor KiloEditor { get; private set; }
        public QuantityEditor СomboEditor { get; private set; }

        public void ResetEditors()
        {
            СomboEditor.Value = 1;
            // The kilo editor resets to its minimum of 100000, not to 1 like the combo editor.
            KiloEditor.Value = KiloEditor.Minimum;
        }

        public void SwitchEditor() { SwitchEditor(KiloEditorRequired()); }
        public void SwitchEditor(bool kiloRequired)
        {
            // The two flags are always opposite, so after any switch exactly one editor is
            // visible.
            СomboEditor.Visible = !kiloRequired;
            KiloEditor.Visible = kiloRequired;
        }

        public int Quantity
        {
            // Visibility picks the source, so after the contract selection changes, SwitchEditor
            // must run before Quantity gives a meaningful value.
            get { return СomboEditor.Visible ? СomboEditor.Value : (int)KiloEditor.Value; }
            set
            {
                if (СomboEditor.Visible)
                    СomboEditor.Value = value;
                else
                    KiloEditor.Value = value;
            }
        }

        private void contract_EnabledChanged(object sender, System.EventArgs e) { SwitchEditor(); }

        /// <summary>
        /// Returns true only if at least one lookup is enabled and every enabled lookup's selected
        /// value needs quantity formatting. For example, with two enabled lookups where only one
        /// needs formatting, it returns false; with none enabled, it also returns false.
        /// </summary>
        private bool KiloEditorRequired()
        {
            var enabled = contracts.FindAll(contract => contract.Enabled);
            if (enabled.Count <= 0)
                return false;
            foreach (var contract in enabled)
                if (!Strings.QuantityFormattingRequired(contract.SelectedValue))
                    return false;
            return true;
        }
    }
}

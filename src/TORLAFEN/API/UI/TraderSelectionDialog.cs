/*
 * Shows a modal trader picker and returns the chosen Trader, or null when cancelled; OK stays
 * enabled only while a trader is selected.
 */
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using System;
using System.Windows.Forms;

namespace TORLAFEN.API.UI
{
    public partial class TraderSelectionDialog : DialogBase
    {
        public TraderSelectionDialog()
        {
            InitializeComponent();
        }

        public static Trader SelectTrader()
        {
            // The using block disposes the dialog after the selection is read.
            using (TraderSelectionDialog dialog = new TraderSelectionDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    return dialog.traderCombo.SelectedValue;
                else
                    return null;
            }
        }

        private void traderCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = (traderCombo.SelectedValue != null);
        }
    }
}

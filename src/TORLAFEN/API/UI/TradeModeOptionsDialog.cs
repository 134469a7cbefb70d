/*
 * Edits a private copy of DomOptions in a modal dialog: ShowOptions clones the caller's options,
 * Load copies them into the controls, each change handler writes back into the copy, and OK or
 * Apply normalizes the nine number-pad values and passes a further clone to the callback.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    public partial class TradeModeOptionsDialog : DialogBase
    {
        /// <summary>
        /// Working copy; the control handlers change it directly.
        /// </summary>
        private DomOptions Options;
        private bool changed = false;
        public delegate void SetOptionsMethod(DomOptions newoptions);
        SetOptionsMethod SetOptions = null;

        public TradeModeOptionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true if OK or Apply was pressed at least once, even after a later Cancel; the
        /// caller's options object itself is never modified.
        /// </summary>
        public static bool ShowOptions(DomOptions options, SetOptionsMethod setOptions)
        {
            TradeModeOptionsDialog dlg = new TradeModeOptionsDialog();
            dlg.SetOptions = setOptions;
            dlg.Options = (DomOptions)options.Clone();
            dlg.ShowDialog();
            return dlg.changed;
        }

        private void DOMOptionsDialog_Load(object sender, EventArgs e)
        {
            cbOpenPL.Checked = Options.OpenPnL;
            cbCurrencyPL.Checked = Options.CurrencyPnL;
            cbCancelWOonExitAll.Checked = Options.CancelWOonExitAll;
            cbCancelWOonReverse.Checked = Options.CancelWOonReverse;

            // Setting Checked fires each button's handler, but only the one that becomes checked
            // updates PnLShowMode.
            rbPLSMCurrency.Checked = (Options.PnLShowMode == PnLShowMode.Currency);
            rbPLSMPoints.Checked = (Options.PnLShowMode == PnLShowMode.Points);
            rbPLSMTicks.Checked = (Options.PnLShowMode == PnLShowMode.Ticks);
            rbPLSMHide.Checked = (Options.PnLShowMode == PnLShowMode.Hide);
            chbAllowEntireBracketModification.Checked = Options.AllowEntireBracketModification;
            RefrechNumPad();
        }

        void RefrechNumPad()
        {
            for (int i = 1; i <= 9; i++)
            {
                // The nested search is needed because the boxes sit inside a tab page, group box
                // and table; box N shows NumPadNumbers[N-1].
                TextBox tb = (TextBox)Controls.Find("tbNumPad" + i.ToString(), true)[0];
                tb.Text = Options.NumPadNumbers[i - 1].ToString();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= 9; i++)
            {
                TextBox tb = (TextBox)Controls.Find("tbNumPad" + i.ToString(), true)[0];
                string strnum = tb.Text;
                int num = 1;
                // A failed parse sets num to 0, which then becomes 1: "" or "abc" gives 1, while "
                // 25 " gives 25.
                int.TryParse(strnum.Trim(), out num);

                if (num == 0)
                    num = 1;

                Options.NumPadNumbers[i - 1] = num;
                tb.Text = num.ToString();
            }
            if (SetOptions != null)
                SetOptions((DomOptions)Options.Clone());
            changed = true;
        }

        private void cbOpenPL_CheckedChanged(object sender, EventArgs e)
        {
            Options.OpenPnL = cbOpenPL.Checked;
        }

        private void btnNumPadSetDefaults_Click(object sender, EventArgs e)
        {
            // Cloned so edits here never alter the shared defaults.
            Options.NumPadNumbers = (int[])Global.GlobalConfig.DefaultDomOptions.NumPadNumbers.Clone();
            RefrechNumPad();
        }

        private void NumPadEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks every typed character except digits and backspace (char 8).
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && !(e.KeyChar == (char)8))
                e.Handled = true;
        }

        private void cbCancelWOonExitAll_CheckedChanged(object sender, EventArgs e)
        {
            Options.CancelWOonExitAll = cbCancelWOonExitAll.Checked;
        }

        private void cbCancelWOonReverse_CheckedChanged(object sender, EventArgs e)
        {
            Options.CancelWOonReverse = cbCancelWOonReverse.Checked;
        }

        private void rbPLSMCurrency_CheckedChanged(object sender, EventArgs e)
        {
            // Each Tag must name a PnLShowMode member, because Enum.Parse reads it.
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
                Options.PnLShowMode = (PnLShowMode)Enum.Parse(typeof(PnLShowMode), rb.Tag.ToString());
        }

        private void cbCurrencyPL_CheckedChanged(object sender, EventArgs e)
        {
            Options.CurrencyPnL = cbCurrencyPL.Checked;
        }

        private void chbAllowEntireBracketModification_CheckedChanged(object sender, EventArgs e)
        {
            Options.AllowEntireBracketModification = chbAllowEntireBracketModification.Checked;
        }

    }
}

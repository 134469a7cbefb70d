using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Asks how the prices of the chosen contracts are shown (decimals and multiplier, or the
    /// contract's own format) and keeps the answer in a custom price format list.
    /// </summary>
    public static class PriceFormatSelector
    {
        /// <summary>
        /// Null positions are skipped. Null contracts are dropped by the other overload.
        /// </summary>
        public static bool SelectCustomPriceFormat(CustomPriceFormat formats, IEnumerable<IPositionWrapper> positions)
        {
            var contracts = new List<Contract>();
            foreach (IPositionWrapper position in positions)
                if (position != null)
                    contracts.Add(position.Contract);
            return SelectCustomPriceFormat(formats, contracts);
        }

        /// <summary>
        /// True when the user confirmed a format, which every chosen contract then takes.
        /// </summary>
        public static bool SelectCustomPriceFormat(CustomPriceFormat formats, IEnumerable<Contract> contracts)
        {
            // Formats are keyed by symbol, so only the first contract of each symbol is kept.
            var symbols = new List<Contract>();
            foreach (Contract contract in contracts)
                if (contract != null && !symbols.Exists(c => c.Symbol == contract.Symbol))
                    symbols.Add(contract);
            // Nothing to format: no dialog is shown.
            if (symbols.Count == 0)
                return false;

            // The dialog starts from the first symbol's stored format. With none stored, it starts
            // from the contract's own values with the checkbox ticked.
            ContractPriceFormat first = formats[symbols[0].Symbol];
            using (var dialog = new PriceFormatDialog(
                first != null ? first.Format : symbols[0].PriceFormat,
                first != null ? first.Multiplier : symbols[0].PriceMultiplier,
                first == null))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                foreach (Contract contract in symbols)
                {
                    ContractPriceFormat cpf = formats[contract.Symbol];
                    bool added = cpf == null;
                    if (added)
                        cpf = new ContractPriceFormat(contract.Symbol);
                    // Choosing the contract's format stores DefaultValue in both fields, not the
                    // contract's numbers.
                    cpf.CustomFormat = dialog.UseContractFormat ? ContractPriceFormat.DefaultValue : dialog.Format;
                    cpf.CustomMultiplier = dialog.UseContractFormat ? ContractPriceFormat.DefaultValue : dialog.Multiplier;
                    // New entries are added. Existing ones are changed in place and must be
                    // announced.
                    if (added)
                        formats.Add(cpf);
                    else
                        formats.OnChanged(cpf);
                }
                return true;
            }
        }

        private class PriceFormatDialog : DialogBase
        {
            private readonly CheckBox chkContract = new CheckBox();
            private readonly NumericUpDown numFormat = new NumericUpDown();
            private readonly NumericUpDown numMultiplier = new NumericUpDown();

            public PriceFormatDialog(int format, int multiplier, bool useContractFormat)
            {
                StoreParameters = false;
                Text = Resources.Localize("Price Format");
                chkContract.Text = Resources.Localize("The contract's own format");
                chkContract.AutoSize = true;
                chkContract.Location = new Point(8, 8);
                chkContract.Checked = useContractFormat;
                chkContract.CheckedChanged += (s, e) => numFormat.Enabled = numMultiplier.Enabled = !chkContract.Checked;
                var lbFormat = new Label { Text = Resources.Localize("Decimals:"), AutoSize = true, Location = new Point(8, 38) };
                numFormat.Minimum = -10;
                numFormat.Maximum = 10;
                numFormat.Location = new Point(120, 36);
                numFormat.Width = 60;
                // NumericUpDown.Value throws outside Minimum..Maximum, so the value is clamped
                // first. For example, 12 becomes 10.
                numFormat.Value = System.Math.Max(numFormat.Minimum, System.Math.Min(numFormat.Maximum, format));
                var lbMultiplier = new Label { Text = Resources.Localize("Multiplier:"), AutoSize = true, Location = new Point(8, 66) };
                numMultiplier.Minimum = -100000;
                numMultiplier.Maximum = 100000;
                numMultiplier.Location = new Point(120, 64);
                numMultiplier.Width = 60;
                // Clamped to -100000..100000 the same way.
                numMultiplier.Value = System.Math.Max(numMultiplier.Minimum, System.Math.Min(numMultiplier.Maximum, multiplier));
                // Kept in step with the checkbox by its CheckedChanged handler.
                numFormat.Enabled = numMultiplier.Enabled = !useContractFormat;
                var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(24, 96) };
                var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(104, 96) };
                AcceptButton = btnOK;
                CancelButton = btnCancel;
                ClientSize = new Size(192, 128);
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = false;
                ShowIcon = false;
                Controls.AddRange(new Control[] { chkContract, lbFormat, numFormat, lbMultiplier, numMultiplier, btnOK, btnCancel });
            }

            public bool UseContractFormat => chkContract.Checked;
            /// <summary>
            /// No decimal places are set, so Value holds whole numbers.
            /// </summary>
            public int Format => (int)numFormat.Value;
            public int Multiplier => (int)numMultiplier.Value;
        }
    }
}

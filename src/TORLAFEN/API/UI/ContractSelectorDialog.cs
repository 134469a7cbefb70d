using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.Filters;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Looks a contract up among those the client knows: the contracts the filter passes, narrowed
    /// by the text typed (symbol or name), the given one chosen at first.
    /// </summary>
    public class ContractSelectorDialog : DialogBase
    {
        private readonly Filter<Contract> _filter;
        private readonly TextBox tbFind = new TextBox();
        private readonly ListBox lbContracts = new ListBox();

        private ContractSelectorDialog(Contract defaultContract, Filter<Contract> filter)
        {
            _filter = filter ?? new NoFilter<Contract>();
            StoreParameters = false;
            InitializeComponent();
            Fill();
            if (defaultContract != null)
                lbContracts.SelectedItem = defaultContract;
        }

        /// <summary>
        /// The contract chosen, or null when the lookup is cancelled.
        /// </summary>
        public static Contract SelectContract(Contract defaultContract, Filter<Contract> filter)
        {
            using (var dialog = new ContractSelectorDialog(defaultContract, filter))
                return dialog.ShowDialog() == DialogResult.OK ? dialog.lbContracts.SelectedItem as Contract : null;
        }

        private void Fill()
        {
            string text = tbFind.Text.Trim();
            object selected = lbContracts.SelectedItem;
            lbContracts.BeginUpdate();
            lbContracts.Items.Clear();
            if (TORLAFENClient.Global != null)
                foreach (Contract contract in TORLAFENClient.Global.Contracts)
                    if (_filter.Test(contract) && (text.Length == 0
                        || contract.Symbol.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                        || contract.Name != null && contract.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                        lbContracts.Items.Add(contract);
            lbContracts.EndUpdate();
            if (selected != null && lbContracts.Items.Contains(selected))
                lbContracts.SelectedItem = selected;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Controls.Add(new Label { Text = Resources.Localize("Find:"), AutoSize = true, Location = new Point(10, 13) });
            tbFind.Location = new Point(60, 10);
            tbFind.Width = 250;
            tbFind.TextChanged += (s, e) => Fill();
            lbContracts.Location = new Point(10, 38);
            lbContracts.Size = new Size(300, 220);
            lbContracts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbContracts.Format += (s, e) =>
            {
                var contract = e.ListItem as Contract;
                if (contract != null)
                    e.Value = contract.Symbol + " - " + contract.Name;
            };
            lbContracts.FormattingEnabled = true;
            lbContracts.DoubleClick += (s, e) => { if (lbContracts.SelectedItem != null) DialogResult = DialogResult.OK; };
            var btnOK = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(154, 266), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var btnCancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 266), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { tbFind, lbContracts, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(320, 298);
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowIcon = false;
            Text = Resources.Localize("Contract Lookup");
            ResumeLayout(false);
        }
    }
}

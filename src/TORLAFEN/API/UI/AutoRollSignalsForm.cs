using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.OrderStrategies;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Strategy;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Lists the positions that are about to expire with the contract each rolls into (the next
    /// month's by default, editable in the "New Contract" column); on OK each position whose new
    /// contract differs is rolled.
    /// </summary>
    class AutoRollSignalsForm : DialogBase
    {
        // "New Contract" is inserted as the fourth column by AutoRollPositionView.
        private const int NewContractColumn = 3;

        private AutoRollSignalsExtListView lvPositions;
        private BrotherContractCombo cmbContract;
        private Button btnOK;
        private Button btnCancel;

        public AutoRollSignalsForm()
        {
            InitializeComponent();
            StoreParameters = false;
        }

        /// <summary>
        /// Shows the positions; with roll set, the rolls chosen are carried out on OK. Returns the
        /// rows chosen, or null when cancelled.
        /// </summary>
        public static List<AutoRollPosition> Execute(List<IPositionWrapper> list, bool roll)
        {
            using (AutoRollSignalsForm form = new AutoRollSignalsForm())
            {
                // Defaults to the next month's contract. With none, the position keeps its own
                // contract, which is then not rolled.
                List<AutoRollPosition> rows = list.ConvertAll(pos => new AutoRollPosition(pos) { NewContract = APITools.GetNextMonthContract(pos.Contract) ?? pos.Contract });
                form.lvPositions.List.Load(rows);
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                // Without roll, the rows are only returned, with the contracts the user chose.
                if (roll)
                    foreach (AutoRollPosition row in rows)
                        if (row.NewContract != null && row.NewContract != row.Position.Contract)
                            new RollExitStrategy(row.NewContract).Execute(new StrategyContext(), row.Position);
                return rows;
            }
        }

        private void AutoRollSignalsForm_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, where the editor has nothing to attach to.
            if (DesignMode)
                return;
            lvPositions.ClearEditors();
            lvPositions.AssignEditor(NewContractColumn, cmbContract);
        }

        private void lvPositions_OnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            Contract contract = lvPositions.List[ListItem.Index].Position.Contract;
            // Set before SelectedValue so the combo lists contracts of the position's base
            // contract.
            cmbContract.Contract = contract;
            // The contracts arrive later through OnContractsChanged. The combo may show only known
            // ones at first.
            TORLAFENClient.Global.RequestContracts(contract.BaseContract);
            cmbContract.SelectedValue = lvPositions.List[ListItem.Index].NewContract;
        }

        private void lvPositions_OnHideEditor(ListViewItem ListItem, int ColumnIndex, Control Editor)
        {
            // The editor can be hidden with no row, or with one no longer in the list.
            if (ListItem != null && ListItem.Index >= 0 && ListItem.Index < lvPositions.List.Count)
                lvPositions.List[ListItem.Index].NewContract = cmbContract.SelectedValue;
        }

        private void InitializeComponent()
        {
            lvPositions = new AutoRollSignalsExtListView();
            cmbContract = new BrotherContractCombo();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            lvPositions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvPositions.Location = new Point(8, 8);
            lvPositions.Size = new Size(576, 240);
            lvPositions.FullRowSelect = true;
            lvPositions.View = View.Details;
            lvPositions.VirtualMode = true;
            lvPositions.OnShowEditor += lvPositions_OnShowEditor;
            lvPositions.OnHideEditor += lvPositions_OnHideEditor;
            cmbContract.DrawMode = DrawMode.OwnerDrawFixed;
            cmbContract.Visible = false;
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(428, 256);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = Resources.Localize("Roll");
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(509, 256);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = Resources.Localize("Cancel");
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(592, 287);
            Controls.Add(cmbContract);
            Controls.Add(lvPositions);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.Sizable;
            ShowIcon = false;
            Text = Resources.Localize("Roll Expiring Positions");
            Load += AutoRollSignalsForm_Load;
            ResumeLayout(false);
        }
    }
}

/*
 * Shows a modal dialog that lists positions, each paired with a replacement contract that defaults
 * to the next month's contract, and lets the user change that choice in an inline combo editor
 * before confirming. Execute wraps each position in a PositionRoll, loads the rows into the list
 * view, and returns them on OK or null otherwise. Opening the editor points the combo at the row's
 * contract, requests related contracts and preselects the stored choice; closing the editor writes
 * the selection back. A global contracts-changed subscription refreshes the combo and is removed
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using TORLAFEN.API;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

using BRIRETO;

namespace TORLAFEN.API.UI
{
    class RollContractsDialog : DialogBase
    {
        #region Initialize

        public RollContractsDialog()
        {
            InitializeComponent();
            StoreParameters = false;
            // The global event holds a reference to this dialog until Dispose unsubscribes, so a
            // dialog that is never disposed stays reachable and keeps receiving notifications.
            TORLAFENClient.Global.OnContractsChanged += new OnContractsChangedEvent(this.Global_OnContractsChanged);
        }

        protected void Global_OnContractsChanged(BaseContract bc)
        {
            // The combo's Contract stays null until an editor is first shown, so the null check
            // comes first; only changes to the combo's current base contract trigger a refresh.
            if (cmbContract.Contract != null && bc.ID == cmbContract.Contract.BaseContract.ID)
            {
                cmbContract.Refresh();
            }
        }

        #endregion

        private void RollContractsDialog_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, where the list's editors must not be wired.
            if (DesignMode == true)
                return;

            lvPositions.ClearEditors();
            // Column index 4 is the "New contract" column, the fifth one added in
            // PositionRollView; reordering those columns moves the editor to another column.
            lvPositions.AssignEditor(4, cmbContract);
        }

        public static List<PositionRoll> Execute(List<IPositionWrapper> list)
        {
            using (RollContractsDialog dlg = new RollContractsDialog())
            {
                List<PositionRoll> newList = list.ConvertAll(pos => new PositionRoll(pos));

                dlg.lvPositions.List.Load(newList);
                // Cancel or closing the dialog yields null, so callers must treat null as "do not
                // roll".
                if (dlg.ShowDialog() == DialogResult.OK)
                    return newList;
            }

            return null;
        }

        private void lvPositions_OnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            Contract Contract = lvPositions.List[ListItem.Index].Position.Contract;

            // The combo is pointed at the row's contract, and contracts for its base are
            // requested, before the row's stored NewContract is selected.
            cmbContract.Contract = Contract;
            TORLAFENClient.Global.RequestContracts(Contract.BaseContract);
            cmbContract.SelectedValue = lvPositions.List[ListItem.Index].NewContract;
        }

        private void lvPositions_OnHideEditor(ListViewItem ListItem, int ColumnIndex, Control Editor)
        {
            // Guards against a null item or an index outside the current list, in which case the
            // combo's value is discarded.
            if (ListItem != null 
                    && ListItem.Index >= 0 && ListItem.Index < lvPositions.List.Count)
                lvPositions.List[ListItem.Index].NewContract = cmbContract.SelectedValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // A new delegate can remove the handler because delegates compare equal by target and
            // method.
            TORLAFENClient.Global.OnContractsChanged -= new OnContractsChangedEvent(this.Global_OnContractsChanged);

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RollContractsDialog));
            button1 = new System.Windows.Forms.Button();
            button2 = new System.Windows.Forms.Button();
            cmbContract = new TORLAFEN.API.UI.Controls.BrotherContractCombo();
            lvPositions = new PositionRollListView();
            SuspendLayout();
            resources.ApplyResources(button1, "button1");
            button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            resources.ApplyResources(button2, "button2");
            button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            cmbContract.Contract = null;
            cmbContract.DisabledBackColor = SystemColors.ButtonFace;
            cmbContract.DisabledForeColor = SystemColors.GrayText;
            cmbContract.DrawMode = DrawMode.OwnerDrawFixed;
            cmbContract.DropDownHeight = 150;
            cmbContract.FormattingEnabled = true;
            resources.ApplyResources(cmbContract, "cmbContract");
            cmbContract.Name = "cmbContract";
            cmbContract.SelectedValue = null;
            lvPositions.AllowColumnReorder = true;
            resources.ApplyResources(lvPositions, "lvPositions");
            lvPositions.CustomColor = TORLAFEN.UI.View.CustomColor.AlwaysGrey;
            lvPositions.FullRowSelect = true;
            lvPositions.Name = "lvPositions";
            lvPositions.SelectedObject = null;
            lvPositions.SortColumn = "PositionRoll";
            lvPositions.SortReverse = false;
            lvPositions.UseCompatibleStateImageBehavior = false;
            lvPositions.View = View.Details;
            lvPositions.VirtualMode = true;
            lvPositions.OnShowEditor += new TORLAFEN.UI.View.EditableListView<PositionRoll, PositionRollList>.OnShowEditorEvent(lvPositions_OnShowEditor);
            lvPositions.OnHideEditor += new TORLAFEN.UI.View.EditableListView<PositionRoll, PositionRollList>.OnHideEditorEvent(lvPositions_OnHideEditor);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(cmbContract);
            Controls.Add(lvPositions);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            Name = "RollContractsDialog";
            ShowIcon = false;
            Load += new System.EventHandler(RollContractsDialog_Load);
            ResumeLayout(false);
        }

        #region Fields

        private System.ComponentModel.IContainer components;
        private PositionRollListView lvPositions;
        private BrotherContractCombo cmbContract;
        private Button button1;
        private Button button2;

        #endregion
    }

    #region PositionRoll classes

    public class PositionRoll : IComparable
    {
        private IPositionWrapper _Position;
        public Contract NewContract;

        public PositionRoll(IPositionWrapper pos)
        {
            _Position = pos;
            // The local variable shadows the field. When no next-month contract exists, the
            // current contract is used, so the row starts with "no change".
            Contract NewContract = APITools.GetNextMonthContract(pos.Contract);
            this.NewContract = (NewContract == null) ? pos.Contract : NewContract;
        }

        public IPositionWrapper Position { get { return _Position; } }

        public int CompareTo(object obj)
        {
            // Every pair compares equal, so this gives no ordering.
            return 0;
        }
    }

    public class PositionRollListView : EditableListView<PositionRoll, PositionRollList, PositionRollView>
    {
        public PositionRollListView()
        { }
    }

    public class PositionRollList : BaseExtList<PositionRoll>
    {
        public PositionRollList()
        {
            Load(new List<PositionRoll>());
        }
    }

    public class PositionRollView : ExtView<PositionRoll>
    {
        public PositionRollView()
            : base(Singleton<PositionRollColorer>.Instance)
        {
            // Column order defines editor indexes: "New contract" sits at index 4.
            AddColumns(new TORLAFEN.UI.View.IColumn<PositionRoll>[] {
                    new Column<String>("Account",
                            delegate(PositionRoll p) { return p.Position.Account.DisplayName; }),
                    new Column<String>("contract", 
                            delegate(PositionRoll p) { return p.Position.Contract.Symbol; }),
                    new Column<String>("Expiration",
                            delegate(PositionRoll p) { return p.Position.Contract.ExpirationDate.ToShortDateString(); }),
                    new Column<double>("Net",
                            delegate(PositionRoll p) { return p.Position.Net.Volume; }),
                    new Column<String>("New contract",
                            delegate(PositionRoll p) { return p.NewContract == null ? p.Position.Contract.Symbol : p.NewContract.ToString(); }),
                });
        }
    }

    public class PositionRollColorer : Colorer<PositionRoll>
    {
        public override System.Drawing.Color Get(PositionRoll item)
        {
            // The row turns blue only when the chosen contract's text differs from the current
            // one. For example, a row that falls back to its own contract keeps the default text
            // color.
            if (item.NewContract != null && item.Position.Contract.ToString() != item.NewContract.ToString())
                return Color.Blue;

            return SystemColors.WindowText;
        }
    }

    #endregion

    #region LookupSymbol classes

    public class LookupSymbolListView : ExtListView<Contract, LookupSymbolList, LookupSymbolView>
    {
    }

    public class LookupSymbolList : BaseExtList<Contract>
    {
    }

    public class LookupSymbolView : ExtView<Contract>
    {
        public LookupSymbolView()
        {
            AddColumns(new TORLAFEN.UI.View.IColumn<Contract>[]
                {
                    new API.UI.Views.BaseQuotesView.SymbolColumn(),
                    new Column<string>("Description", "Name"),
                    new Column<string>("Class", delegate(Contract c) { return Enum<TORLAFEN.Data.ContractKind>.GetName(c.BaseContract.ContractKind); }),
                    new Column<string>("Exchange", delegate(Contract c) { return (c.Exchange != null) ? c.Exchange.Name : ""; })
                });

            // Sorts the default column by symbol instead of by displayed text.
            DefaultColumn.Style.Comparer = new ContractBySymbolComparer();
        }

        class ContractBySymbolComparer : IComparer<Contract>
        {
            public int Compare(Contract x, Contract y)
            {
                // A null contract is treated as an empty symbol, so it sorts before any contract
                // that has a symbol.
                return ((x != null) ? x.Symbol : "").CompareTo((y != null) ? y.Symbol : "");
            }
        }
    }

    #endregion
}

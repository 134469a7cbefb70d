/*
 * Lets the user edit one ExtendedMapLine in a modal dialog. Execute builds the form, the
 * constructor copies the line's fields into the controls, and Save writes them back when OK is
 * clicked. Workspace, AutoX symbol and interval each have a value radio and an Any radio, and Any
 * is stored as an empty string. Typing an AutoX symbol looks it up in the default symbol mappings
 * to pre-fill the contract combos and the price multiplier. The signal/order-type list is edited
 * in place through two hidden combos used as cell editors. Their order-type names come from
 * Config.OrderMap plus the fixed entries Standard, Ignore and New....
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.DalraTor.UI
{
    public partial class ExtendedMappingForm : DialogBase
    {
        /// <summary>
        /// The line being edited; Save and cmbDefaultOrderTypeMapping_SelectedIndexChanged write
        /// into this object directly.
        /// </summary>
        ExtendedMapLine ExtendedMapLine;

        /// <summary>
        /// Supplies SignalHistory for signal suggestions and OrderMap for the named order-type
        /// mappings.
        /// </summary>
        TSConfig Config;

        /// <summary>
        /// May be null, which FindDefaultSymbolMapping treats as having no default mappings.
        /// </summary>
        readonly List<SymbolMapping> DefaultMapping;

        public ExtendedMappingForm(ExtendedMapLine line, List<SymbolMapping> DefaultMapping, TSConfig Config)
        {
            // Must run first, because every control used below is created here and its
            // CheckedChanged and TextChanged handlers are wired here.
            InitializeComponent();
            this.Config = Config;
            this.ExtendedMapLine = line;
            this.DefaultMapping = DefaultMapping;
            // Setting these radios raises their CheckedChanged handlers, which enable or disable
            // the matching text box, so the controls match the loaded line.
            tbWorkspace.Text = line.Workspace;
            rbWorkspace.Checked = !string.IsNullOrEmpty(line.Workspace);
            rbWorkspaceAny.Checked = !rbWorkspace.Checked;
            // A non-empty symbol raises tbTSSymbol_TextChanged here, which may fill both contract
            // combos and the price multiplier from the default mapping. The stored values applied
            // further down then override that.
            tbTSSymbol.Text = line.TSSymbol;
            rbTSSymbol.Checked = !string.IsNullOrEmpty(line.TSSymbol);
            rbTSSymbolAny.Checked = !rbTSSymbol.Checked;
            tbInterval.Text = line.Interval;
            rbInterval.Checked = !string.IsNullOrEmpty(line.Interval);
            rbIntervalAny.Checked = !rbInterval.Checked;
            chkDuplicates.Checked = line.CheckDuplicateSignals;
            rbSessionHours.Checked = line.DuplicatesBySessionHours;
            rbNaturalHours.Checked = !line.DuplicatesBySessionHours;
            // Called directly because Checked does not change when the stored flag is false, so no
            // event would fire to set the hour radios' enabled state.
            chkDuplicates_CheckedChanged(chkDuplicates, null);

            if (!string.IsNullOrEmpty(line.Account))
            {
                var account = Hub.Instance.FindAccount(line.Account);
                // The account is selected only when the lookup returns one whose Spec equals the
                // stored string exactly; otherwise the combo stays empty and Save will demand a
                // choice.
                if (account != null && account.Spec == line.Account)
                {
                    cmbAccount.SelectedValue = account;
                }
            }
            // The stored symbol is tried as a base contract first and only then as a contract. The
            // flag records which kind matched so the right radio is chosen below.
            bool storedBaseContract = false;
            if (!string.IsNullOrEmpty(line.TORLAFENSymbol))
            {
                BaseContract baseContract = TORLAFENClient.Global.BaseContracts[line.TORLAFENSymbol];
                if (baseContract != null)
                {
                    cmbBaseContract.SelectedValue = baseContract;
                    storedBaseContract = true;
                }
                else
                {
                    Contract contract = TORLAFENClient.Global.Contracts[line.TORLAFENSymbol];
                    if (contract != null)
                    {
                        cmbContract.SelectedValue = contract;
                    }
                }
            }
            // The contract radio is chosen only when a contract ended up selected and the stored
            // symbol is not a base contract.
            rbContract.Checked = !storedBaseContract && cmbContract.SelectedValue != null;
            rbBaseContract.Checked = !rbContract.Checked;
            // Values of zero or below are reset to 1.0 on the line itself. This keeps Log10 below
            // defined and holds even if the dialog is cancelled.
            if (line.PriceMultiplier <= 0.0)
            {
                line.PriceMultiplier = 1.0;
            }
            // NumericUpDown throws if Value lies outside its Minimum/Maximum, so the stored
            // multiplier must fit the range set in InitializeComponent.
            nudPriceMultiplier.Value = (decimal)line.PriceMultiplier;
            if (line.QtyMultiplier <= 1)
            {
                // Any quantity multiplier below 1 becomes 1, matching the control's Minimum of 1.
                line.QtyMultiplier = 1;
            }
            nudQtyMultiplier.Value = line.QtyMultiplier;
            // Shows as many decimals as the multiplier's leading digit needs. For 0.025, Log10 is
            // about -1.6, floor gives -2, so 2 places. For 5 or 100 the result is negative or
            // zero, so 0 places.
            nudPriceMultiplier.DecimalPlaces =
                (int)Math.Max(0, -Math.Floor(Math.Log10(line.PriceMultiplier)));

            // The list view works on its own list, loaded from the line; the line's map is only
            // replaced in Save.
            lvOrderTypeMapping.List.Load(line.SignalOrderMap);
            // The two hidden combos become in-cell editors for the Signal and NamedMapping
            // columns; OnShowEditor and OnHideEditor move values between them and the row.
            lvOrderTypeMapping.AssignEditor(
                (int)SignalOrderMappingExtList.Column.Signal, cmbOTMSignal);
            lvOrderTypeMapping.AssignEditor(
                (int)SignalOrderMappingExtList.Column.NamedMapping, cmbOTMMapping);
            FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
            // Items are filled first so this stored name can be matched. Selecting it raises
            // cmbDefaultOrderTypeMapping_SelectedIndexChanged, which writes the same name back.
            cmbDefaultOrderTypeMapping.SelectedItem = line.DefaultSignalOrderMap;
        }

        /// <summary>
        /// Returns the first default mapping whose TS equals the given text exactly, or null when
        /// there is none or no list.
        /// </summary>
        SymbolMapping FindDefaultSymbolMapping(string TS)
        {
            if (DefaultMapping != null)
                return DefaultMapping.Find(delegate(SymbolMapping sm) { return sm.TS == TS; });
            return null;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK. The line is updated in place by Save,
        /// and partly during editing, as noted at the constructor and the default-mapping handler.
        /// </summary>
        public static bool Execute(ExtendedMapLine line, List<SymbolMapping> list, TSConfig Config)
        {
            using (ExtendedMappingForm dlg = new ExtendedMappingForm(line, list, Config))
            {
                return dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Runs from the OK click before the dialog closes. Setting DialogResult to None on a
        /// validation failure keeps the dialog open. Fields assigned before that point stay written
        /// to the line.
        /// </summary>
        private void Save()
        {
            if (rbWorkspace.Checked)
            {
                ExtendedMapLine.Workspace = tbWorkspace.Text.Trim();
            }
            else
            {
                ExtendedMapLine.Workspace = string.Empty;
            }
            if (rbTSSymbol.Checked)
            {
                ExtendedMapLine.TSSymbol = tbTSSymbol.Text.Trim();
            }
            else
            {
                ExtendedMapLine.TSSymbol = string.Empty;
            }
            if (rbInterval.Checked)
            {
                ExtendedMapLine.Interval = tbInterval.Text.Trim();
            }
            else
            {
                ExtendedMapLine.Interval = string.Empty;
            }
            // An account is mandatory: without one, focus moves to the combo and the save stops.
            if (cmbAccount.SelectedValue != null)
            {
                ExtendedMapLine.Account = cmbAccount.SelectedValue.Spec;
            }
            else
            {
                cmbAccount.Select();
                MessageDialog.Alert("Please select Account");
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
            // A TORLAFEN symbol is required only when a specific AutoX symbol is given; with Any,
            // both symbols are cleared together.
            if (rbTSSymbol.Checked)
            {
                if (rbBaseContract.Checked)
                {
                    if (cmbBaseContract.SelectedValue != null)
                    {
                        ExtendedMapLine.TORLAFENSymbol = cmbBaseContract.SelectedValue.Symbol;
                    }
                    else
                    {
                        cmbBaseContract.Select();
                        MessageDialog.Alert("Please select base contract");
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        return;
                    }
                }
                else if (cmbContract.SelectedValue != null)
                {
                    ExtendedMapLine.TORLAFENSymbol = cmbContract.SelectedValue.Symbol;
                }
                else
                {
                    cmbContract.Select();
                    MessageDialog.Alert("Please select contract");
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
            }
            else
            {
                ExtendedMapLine.TSSymbol =
                    ExtendedMapLine.TORLAFENSymbol = string.Empty;
            }

            // The decimal-to-int cast truncates, but the control's default DecimalPlaces of 0
            // already keeps whole numbers.
            ExtendedMapLine.PriceMultiplier = (double)nudPriceMultiplier.Value;
            ExtendedMapLine.QtyMultiplier = (int)nudQtyMultiplier.Value;
            ExtendedMapLine.CheckDuplicateSignals = chkDuplicates.Checked;
            ExtendedMapLine.DuplicatesBySessionHours = rbSessionHours.Checked;
            // With nothing selected, the line keeps its previous default mapping name.
            if (cmbDefaultOrderTypeMapping.SelectedItem != null)
                ExtendedMapLine.DefaultSignalOrderMap = cmbDefaultOrderTypeMapping.SelectedItem.ToString();
            // Replaces the line's mappings wholesale with the list view's rows, so removals and
            // edits take effect only on OK.
            ExtendedMapLine.SignalOrderMap.Clear();
            ExtendedMapLine.SignalOrderMap.AddRange(lvOrderTypeMapping.List);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void rbWorkspace_CheckedChanged(object sender, EventArgs e)
        {
            tbWorkspace.Enabled = btnBrowse.Enabled = rbWorkspace.Checked;
        }

        private void rbTSSymbol_CheckedChanged(object sender, EventArgs e)
        {
            // The TORLAFEN symbol panel and symbol box follow the AutoX symbol radio. A symbol
            // starting with @ forces the contract choice and locks out the base-contract radio.
            pnlTORLAFENSymbol.Enabled = tbTSSymbol.Enabled = rbTSSymbol.Checked;
            if (tbTSSymbol.Enabled)
            {
                if (tbTSSymbol.Text.StartsWith("@"))
                {
                    rbContract.Checked = true;
                    rbBaseContract.Enabled = false;
                }
                else
                {
                    rbBaseContract.Enabled = true;
                }
            }
        }

        private void rbInterval_CheckedChanged(object sender, EventArgs e)
        {
            tbInterval.Enabled = rbInterval.Checked;
        }

        private void rbBaseContract_CheckedChanged(object sender, EventArgs e)
        {
            cmbBaseContract.Enabled = rbBaseContract.Checked;
            cmbContract.Enabled = rbContract.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (ofdWorkspace.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbWorkspace.Text = ofdWorkspace.FileName;
            }
        }

        /// <summary>
        /// Looks the typed symbol up in the default symbol mappings. On a hit it sets the base
        /// contract, the continuous contract and the price multiplier from that entry. On a miss it
        /// tries the symbol as a base contract, if none is selected yet.
        /// </summary>
        private void tbTSSymbol_TextChanged(object sender, EventArgs e)
        {
            string TS = tbTSSymbol.Text;
            if (string.IsNullOrEmpty(TS) == false)
            {
                SymbolMapping sm = FindDefaultSymbolMapping(TS);
                if (sm != null)
                {
                    cmbBaseContract.SelectedValue = TORLAFENClient.Global.BaseContracts[sm.TORLAFEN];
                    cmbContract.SelectedValue = TORLAFENClient.Global.Contracts[sm.Continuous];
                    nudPriceMultiplier.Value = (decimal)sm.Multiplier;
                }
                else
                {
                    if (cmbBaseContract.SelectedValue == null)
                    {
                        cmbBaseContract.SelectedValue = TORLAFENClient.Global.BaseContracts[TS];
                    }
                    // When a contract is already selected and the symbol is longer than 4
                    // characters, the third-from-last character is dropped and the rest is looked
                    // up as a contract. For example, ESZ24 becomes ES + 24 = ES24.
                    if (TS.Length > 4 && cmbContract.SelectedValue != null)
                    {
                        TS = TS.Substring(0, TS.Length - 3) + TS.Substring(TS.Length - 2, 2);
                        cmbContract.SelectedValue = TORLAFENClient.Global.Contracts[TS];
                    }
                }
            }
            // Re-applies the @ rule for the new text; the handler does not use its arguments.
            rbTSSymbol_CheckedChanged(null, null);
        }

        /// <summary>
        /// Runs when the action list refreshes enabled states. Editing the default mapping is
        /// allowed only for a real named mapping, not for the fixed entries Standard and Ignore.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            actClear.Enabled = lvOrderTypeMapping.List.Count > 0;
            actRemove.Enabled = lvOrderTypeMapping.SelectedObject != null;
            object selected = cmbDefaultOrderTypeMapping.SelectedItem;
            string mapping = selected != null ? selected.ToString() : null;
            actEditDefaultOTM.Enabled = mapping != null && mapping != "Standard" && mapping != "Ignore";
        }

        /// <summary>
        /// Gives the new row the first signal from SignalHistory that no row uses yet. If history
        /// is [A, B] and A is taken, the row gets B. If every signal is used or the history is
        /// empty, it gets the placeholder &lt;Signal&gt;.
        /// </summary>
        private void actAdd_Click(object sender, EventArgs e)
        {
            lvOrderTypeMapping.SelectedIndices.Clear();
            ExtendedMapLine.SignalOrderMapping sm = new ExtendedMapLine.SignalOrderMapping();
            sm.Signal = "<Signal>";
            sm.NamedMapping = "Standard";
            foreach (string signal in Config.SignalHistory)
            {
                sm.Signal = signal;
                foreach (ExtendedMapLine.SignalOrderMapping map in lvOrderTypeMapping.List)
                {
                    if (map.Signal == signal)
                    {
                        sm.Signal = "<Signal>";
                        break;
                    }
                }
                if (sm.Signal == signal)
                {
                    break;
                }
            }
            lvOrderTypeMapping.List.Add(sm);
            lvOrderTypeMapping.Focus();
            // Selecting the new row after focusing the list makes it the SelectedObject that
            // Remove acts on.
            lvOrderTypeMapping.SelectedObject = sm;
        }

        private void actRemove_Click(object sender, EventArgs e)
        {
            lvOrderTypeMapping.List.Remove(lvOrderTypeMapping.SelectedObject);
        }

        private void actClear_Click(object sender, EventArgs e)
        {
            lvOrderTypeMapping.List.Clear();
        }

        /// <summary>
        /// Prepares the editor combo before a cell is edited. A signal found in the history is
        /// selected; any other signal is shown as free text so custom names survive.
        /// </summary>
        private void lvOrderTypeMapping_OnShowEditor(System.Windows.Forms.ListViewItem ListItem, int SubItemIndex, System.Windows.Forms.Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            ExtendedMapLine.SignalOrderMapping sm = lvOrderTypeMapping.List[ListItem.Index];
            switch ((SignalOrderMappingExtList.Column)SubItemIndex)
            {
                case SignalOrderMappingExtList.Column.Signal:
                    cmbOTMSignal.Items.Clear();
                    foreach (string signal in Config.SignalHistory)
                    {
                        cmbOTMSignal.Items.Add(signal);
                    }
                    if (Config.SignalHistory.Contains(sm.Signal))
                    {
                        cmbOTMSignal.SelectedItem = sm.Signal;
                    }
                    else
                    {
                        cmbOTMSignal.Text = sm.Signal;
                    }
                    break;
                case SignalOrderMappingExtList.Column.NamedMapping:
                    FillOrderTypeMappings(cmbOTMMapping);
                    // The mapping list is refilled first, so names created meanwhile appear before
                    // the row's current mapping is selected.
                    cmbOTMMapping.SelectedItem = sm.NamedMapping;
                    break;
            }
        }

        void FillOrderTypeMappings(ComboBox cmbOTMMapping)
        {
            FillOrderTypeMappings(Config.OrderMap.List, cmbOTMMapping);
        }

        /// <summary>
        /// Rebuilds the combo as Standard, Ignore, the named mappings, then New..., and keeps the
        /// old selection where it can. A previous New... is not restored, and a name no longer
        /// listed falls back to Standard.
        /// </summary>
        internal static void FillOrderTypeMappings(IEnumerable<NamedOrderMapping> List, ComboBox cmbOTMMapping)
        {
            object o = cmbOTMMapping.SelectedItem;
            cmbOTMMapping.Items.Clear();
            cmbOTMMapping.Items.Add("Standard");
            cmbOTMMapping.Items.Add("Ignore");
            foreach (NamedOrderMapping map in List)
            {
                cmbOTMMapping.Items.Add(map.Name);
            }
            cmbOTMMapping.Items.Add("New...");
            if (o != null && o.ToString() != "New...")
            {
                cmbOTMMapping.SelectedItem = o;
                if (cmbOTMMapping.SelectedItem == null)
                {
                    cmbOTMMapping.SelectedItem = "Standard";
                }
            }
        }

        /// <summary>
        /// Copies the editor's value back into the row. When the signal combo reports no
        /// SelectedValue, its text is used, which also allows signals not in the history.
        /// </summary>
        private void lvOrderTypeMapping_OnHideEditor(System.Windows.Forms.ListViewItem ListItem, int SubItemIndex, System.Windows.Forms.Control Editor)
        {
            ExtendedMapLine.SignalOrderMapping sm = lvOrderTypeMapping.List[ListItem.Index];
            switch ((SignalOrderMappingExtList.Column)SubItemIndex)
            {
                case SignalOrderMappingExtList.Column.Signal:
                    if (cmbOTMSignal.SelectedValue != null)
                    {
                        sm.Signal = cmbOTMSignal.SelectedValue.ToString();
                    }
                    else
                    {
                        sm.Signal = cmbOTMSignal.Text;
                    }
                    break;
                case SignalOrderMappingExtList.Column.NamedMapping:
                    if (cmbOTMMapping.SelectedItem != null)
                    {
                        string o = cmbOTMMapping.SelectedItem.ToString();
                        // Choosing New... opens the create dialog. On success the row takes the
                        // new name and the default combo is refilled to list it; on cancel the row
                        // keeps its old mapping.
                        if (o != "New...")
                        {
                            sm.NamedMapping = o;
                        }
                        else
                        {
                            NamedOrderMapping map = OrderTypeMappingForm.CreateNew(Config);
                            if (map != null)
                            {
                                sm.NamedMapping = map.Name;
                                FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the chosen default name straight to the line. New... creates a mapping and
        /// selects it, or falls back to Standard when cancelled. Each of those reselections
        /// re-enters this handler and writes that name.
        /// </summary>
        private void cmbDefaultOrderTypeMapping_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbDefaultOrderTypeMapping.SelectedItem != null)
            {
                string m = cmbDefaultOrderTypeMapping.SelectedItem.ToString();
                switch (m)
                {
                    case "New...":
                        NamedOrderMapping map = OrderTypeMappingForm.CreateNew(Config);
                        if (map != null)
                        {
                            ExtendedMapLine.DefaultSignalOrderMap = map.Name;
                            FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
                            cmbDefaultOrderTypeMapping.SelectedItem = map.Name;
                        }
                        else
                        {
                            cmbDefaultOrderTypeMapping.SelectedItem = "Standard";
                        }
                        break;
                    default:
                        ExtendedMapLine.DefaultSignalOrderMap = m;
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by both editor combos: Return moves focus back to the list view, off the editor.
        /// </summary>
        private void cmbOTMSignal_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                lvOrderTypeMapping.Focus();
            }
        }

        /// <summary>
        /// Picking New... moves focus back to the list at once, the same as pressing Return.
        /// </summary>
        private void cmbOTMMapping_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbOTMMapping.SelectedItem.ToString() == "New...")
            {
                lvOrderTypeMapping.Focus();
            }
        }

        private void actManageMappings_Click(object sender, EventArgs e)
        {
            // The mappings dialog may add, rename or remove named mappings, so the default combo
            // is rebuilt; a selection no longer listed becomes Standard.
            OrderMappingsForm.Execute(Config);
            FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
        }

        /// <summary>
        /// actionList_Update enables this only for a selected name other than Standard or Ignore,
        /// and that name is used to look up the mapping in Config.OrderMap.
        /// </summary>
        private void actEditDefaultOTM_Click(object sender, EventArgs e)
        {
            OrderTypeMappingForm.Edit(Config.OrderMap[cmbDefaultOrderTypeMapping.SelectedItem.ToString()], Config);
        }

        /// <summary>
        /// The session/natural hour choice applies only while duplicate checking is on.
        /// </summary>
        private void chkDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            rbSessionHours.Enabled = rbNaturalHours.Enabled = chkDuplicates.Checked;
        }
    }
}

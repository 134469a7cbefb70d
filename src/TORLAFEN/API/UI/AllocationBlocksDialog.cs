/*
 * Provides a dialog for editing allocation blocks, each a named list of accounts with a lot count
 * per account and an allocation rule. On load it works out which clearing houses and account types
 * may be used. Every global block is copied into the block combo box, and the selected block's
 * items and the accounts that may still be added are shown in two list views. Add, remove, rename
 * and rule changes all go through RefreshPanels/RefreshItems, which re-sort the items and rebuild
 * the available accounts with IsAvailable. OK checks every block and submits the whole list in one
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using SplitContainer = System.Windows.Forms.SplitContainer;
using Edit = TORLAFEN.UI.View.EditableListView<TORLAFEN.API.AllocationBlockItem, TORLAFEN.API.UI.AllocBlockItemsList>;

namespace TORLAFEN.API.UI
{
    public class AllocationBlocksDialog : DialogBase
    {
        /// <summary>
        /// Block being edited, or null when the combo is empty. IsAvailable, the scope helpers and
        /// the add/remove handlers use it without a null check; RefreshItemButtonsPanel disables
        /// their buttons while it is null.
        /// </summary>
        TORLAFEN.API.AllocationBlock SelectedAB;

        /// <summary>
        /// Account types that may be added, filled once in the Load handler; GiveUp is never stored
        /// here, and IsAvailable exempts it from this check instead.
        /// </summary>
        readonly List<AccountType> 
            AvailableAccountTypes = new List<AccountType>();
        /// <summary>
        /// Clearing houses that have both a wash account and at least one regular account, filled
        /// once in the Load handler.
        /// </summary>
        readonly List<ClearingHouse> AvailableClearers = new List<ClearingHouse>();

        AllocationBlockComparer _allocationBlockComparer;

        /// <summary>
        /// New items start at zero lots; btnAdd_Click opens the lots editor straight away so the
        /// user can set a real value.
        /// </summary>
        const int DefaultLots = 0;
        private const AllocationRule DefaultAllocationRule = AllocationRule.Block;

        public AllocationBlocksDialog()
        {
            InitializeComponent();
            _allocationBlockComparer = new AllocationBlockComparer();

            // Every change to the item list re-checks whether the GiveUpTrading rule may still be
            // offered.
            lvItems.List.ListChanged += List_ListChanged;
        }

        private void List_ListChanged(TORLAFEN.UI.View.BaseExtList<AllocationBlockItem> sender, TORLAFEN.UI.View.ListEventAction<AllocationBlockItem> args)
        {
            CheckGiveUpAccount();
        }

        /// <summary>
        /// Keeps GiveUpTrading and GiveUp accounts apart. If any item's account is GiveUp, the rule
        /// is removed from cbRule, after first switching the selection to Block if it was chosen.
        /// If no item is GiveUp, the rule is added back. IsAvailable covers the other side by
        /// hiding GiveUp accounts while the rule is GiveUpTrading.
        /// </summary>
        private void CheckGiveUpAccount()
        {
            bool enableGiveUp = (lvItems.List.Find(
                delegate(AllocationBlockItem abi) { return abi.Account.Type == AccountType.GiveUp; })!= null);
            if(enableGiveUp && cbRule.Items.Contains(AllocationRule.GiveUpTrading))
            {
                if (cbRule.SelectedItem != null && (AllocationRule)cbRule.SelectedItem ==  AllocationRule.GiveUpTrading)
                {
                    cbRule.SelectedItem = DefaultAllocationRule;
                }
                cbRule.Items.Remove(AllocationRule.GiveUpTrading);
            }
            if (!enableGiveUp && !(cbRule.Items.Contains(AllocationRule.GiveUpTrading)))
            {
                cbRule.Items.Add(AllocationRule.GiveUpTrading);
            }
        }

        /// <summary>
        /// Opens the dialog on a given block, first giving it a name that no existing account uses.
        /// For example, if an account with Spec "ALPHA" exists, the block becomes "ALPHA #1"; if
        /// that is also taken, it becomes "ALPHA #2", and so on, until FindAccount finds nothing or
        /// finds an account whose Spec differs.
        /// </summary>
        public static new void Execute(AllocationBlock ab)
        {
            using (AllocationBlocksDialog dlg = new AllocationBlocksDialog())
            {
                dlg.SelectedAB = ab;
                string name = dlg.SelectedAB.Name;
                for (int i = 1; ; i++)
                {
                    var account = Hub.Instance.FindAccount(name);
                    if (account == null || account.Spec != name)
                        break;
                    name = dlg.SelectedAB.Name + " #" + i;
                }
                dlg.SelectedAB.Set(name, dlg.SelectedAB.Rule);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the selected block's rule in cbRule, then rebuilds both lists.
        /// </summary>
        private void RefreshBlock()
        {
            if (SelectedAB != null)
                cbRule.SelectedItem = SelectedAB.Rule;
            btnDeleteItem.Enabled = (SelectedAB != null);

            RefreshItems();
        }

        /// <summary>
        /// Sorts the block's items with the comparer, loads them into lvItems and selects the first
        /// one. It then rebuilds lvAccounts from every global account that is not already in the
        /// block (found by name) and passes IsAvailable, so the available list always reflects the
        /// block's current scope.
        /// </summary>
        private void RefreshItems()
        {
            lvItems.HideEditor(false);

            if (SelectedAB != null)
            {
                SelectedAB.Items.Sort(_allocationBlockComparer);

                cbBlocks.Enabled = true;
                lvItems.List.Load(SelectedAB.Items);
                lvItems.SelectedIndices.Clear();
                if (lvItems.List.Count > 0)
                    lvItems.SelectedIndices.Add(0);
            }
            else
            {
                cbBlocks.Enabled = false;
                lvItems.List.Clear();
            }

            lvAccounts.List.Clear();
            if (SelectedAB != null)
            {
                if(lvItems.List.Count > 0)
                {
                    ClearingHouse reqCH = lvItems.List[0].Account.CH;
                }

                if(lvItems.List.Count > 0)
                {
                    AccountType accType = lvItems.List[0].Account.Type;
                }

                foreach (var a in TORLAFENClient.Global.Accounts)
                {
                    if(SelectedAB == null || (SelectedAB.Items)[a.Name] == null)
                        if(IsAvailable(a))
                            lvAccounts.List.Add(a);
                }
            }

            lvItems.Enabled = lvAccounts.Enabled = (SelectedAB != null);

            RefreshItemButtonsPanel();
        }

        /// <summary>
        /// Selects one row by index, clamped to the last row; for example, index 5 in a 3-row list
        /// selects row 2. It does nothing for a negative index or an empty list.
        /// </summary>
        void SelectAt<T, ListT>(BaseExtListView<T, ListT> lvAccounts, int ind) where T : class where ListT : BaseExtList<T>, new()
        {
            if (ind > -1 && lvAccounts.List.Count > 0)
            {
                lvAccounts.SelectedIndices.Clear();
                int newI = Math.Min(ind, lvAccounts.List.Count - 1);
                lvAccounts.SelectedIndices.Add(newI);
                lvAccounts.EnsureVisible(newI);
            }
        }

        /// <summary>
        /// Each button needs a block; Add also needs selected accounts, Add All needs a non-empty
        /// available list, and Remove/Remove All need selected or existing items.
        /// </summary>
        private void RefreshItemButtonsPanel()
        {
            btnDeleteItem.Enabled = SelectedAB != null && lvItems.SelectedObject != null;
            btnAddAll.Enabled = SelectedAB != null && (lvAccounts.List.Count > 0);
            btnAddItem.Enabled = SelectedAB != null && lvAccounts.SelectedObjects.Count > 0;
            
            btnRemoveAll.Enabled = SelectedAB != null  && lvItems.List.Count > 0;
            bool removeItemEnabled = SelectedAB != null && lvItems.SelectedObjects.Count > 0;
            btnDeleteItem.Enabled = removeItemEnabled;
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the dialog closes unless this handler sets
        /// DialogResult.None. The first pass asks about each block with fewer than two accounts;
        /// answering yes keeps the dialog open on that block.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (AllocationBlock ab in cbBlocks.Items)
            {
                if(ab.Items.Count < 2)
                {
                    if(MessageDialog.Confirm(FindForm(), TORLAFEN.UI.Resources.Localize("Allocation block {0} contains {1} account(s). Revise?",
                                                                                     ab.Name, ab.Items.Count),
                                              TORLAFEN.UI.Resources.Localize(Global.Labeling.AppTitle), true))
                    {
                        DialogResult = DialogResult.None;
                        cbBlocks.SelectedItem = ab;
                        return;
                    }
                }
            }
            // All blocks are gathered, and the first one whose Valid is false is remembered.
            // Submission happens only when no block is invalid; otherwise the user is shown that
            // block.
            AllocationBlockList abList = new AllocationBlockList();
            AllocationBlock invalidBlock = null;
            foreach (AllocationBlock ab in cbBlocks.Items)
            {
                abList.Add(ab);
                if(invalidBlock == null && !ab.Valid)
                    invalidBlock = ab;
            }

            // The callback clears the config flag when the user picks "Don't show this again".
            if (Global.GlobalConfig.ShowAllocBlockExternalTradesWarning)
                MessageDialog.Alert(FindForm(), Resources.Localize("If trading into a block account and using Trading Strategy Manager or AutoX, the order quantity must match the block's total quantity, otherwise unexpected allocation may occur."),
                    "Information", () => Global.GlobalConfig.ShowAllocBlockExternalTradesWarning = false, "Don't show this again", null, false, false);

            if (invalidBlock == null)
                TORLAFENClient.Global.SubmitAllocationBlocks(abList);                    
            else
            {
                MessageDialog.AlertLocalized(FindForm(), "One of the allocation blocks is not valid. Please check {0}", invalidBlock.Name);
                cbBlocks.SelectedItem = invalidBlock;
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// The rule options must exist before RefreshBlocks, since selecting a block sets
        /// cbRule.SelectedItem.
        /// </summary>
        private void AllocationBlocksDialog_Load(object sender, EventArgs e)
        {
            cbRule.Items.Add(AllocationRule.Block);
            cbRule.Items.Add(AllocationRule.Account);
            cbRule.Items.Add(AllocationRule.GiveUpTrading);

            RefreshBlocks();

            // Column 2 of lvItems (lots) is edited with nudLots; this is skipped in the designer.
            if (!DesignMode)
            {
                lvItems.ClearEditors();
                lvItems.AssignEditor(2, nudLots);
            }

            bool hasFD = false;
            bool hasOUT = false;
            bool hasGU = false;
            // A wash account's clearing house is accepted only if some regular account also clears
            // through it.
            foreach (var acc in TORLAFENClient.Global.WashAccounts)
            {
                if (acc.CH != null)
                {
                    if (!AvailableClearers.Contains(acc.CH))
                    {
                        foreach (var a in TORLAFENClient.Global.Accounts)
                            if (a.CH == acc.CH)
                            {
                                AvailableClearers.Add(acc.CH);
                                break;
                            }
                    }
                }
            }
            // Scans accounts on accepted clearing houses to find the types they cover. Inventory
            // and GiveUp accounts both enable the Inventory type, FA enables FA, and Customer
            // enables Customer.
            foreach (var acc in TORLAFENClient.Global.Accounts)
            {
                if (!AvailableClearers.Contains(acc.CH))
                    continue;
                switch (acc.Type)
                {
                    case AccountType.FA:
                        hasFD = true;
                        break;
                    case AccountType.Inventory:
                        hasGU = true;
                        break;
                    case AccountType.Customer:
                        hasOUT = true;
                        break;
                    case AccountType.GiveUp:
                        hasGU = true;
                        break;
                }
            }
            if (hasGU)
                AvailableAccountTypes.Add(AccountType.Inventory);
            if (hasFD)
                AvailableAccountTypes.Add(AccountType.FA);
            if (hasOUT)
                AvailableAccountTypes.Add(AccountType.Customer);

            // With no usable type, no account could ever be added, so the dialog reports the setup
            // and closes.
            if (AvailableAccountTypes.Count == 0)
            {
                MessageDialog.AlertLocalized(FindForm(), "Your account settings are configured incorrectly. Please call support.");
                Close();
                return;
            }
            if (cbBlocks.Items.Count > 0 && cbBlocks.SelectedIndex < 0)
                cbBlocks.SelectedIndex = 0;

            // Runs again after the clearer and type lists are filled. An earlier selection made
            // inside RefreshBlocks would have built the available list while both were still
            // empty.
            RefreshBlock();

            SelectAt(lvAccounts, 0);
            SelectAt(lvItems, 0);
            // Unsubscribed in Dispose.
            TORLAFENClient.Global.OnAllocationBlocksChanged += Global_OnAllocationBlocksChanged;
        }

        void Global_OnAllocationBlocksChanged(AllocationBlockList allocationBlocks)
        {
            RefreshBlocks();
        }

        /// <summary>
        /// Refills the combo with copies of the global blocks, so edits in the dialog change the
        /// copies and reach the global list only through SubmitAllocationBlocks. If SelectedAB is
        /// not found among the global blocks, it is appended and selected so it stays editable.
        /// </summary>
        private void RefreshBlocks()
        {
            cbBlocks.Items.Clear();
            foreach (var ab in TORLAFENClient.Global.AllocationBlocks)
            {
                var newAB = new AllocationBlock(ab.Name, ab.Rule);
                foreach (var item in ab.Items)
                    newAB.Add(item.Account, item.Lots);
                cbBlocks.Items.Add(newAB);
            }
            if (SelectedAB != null && !TORLAFENClient.Global.AllocationBlocks.Values.Contains(SelectedAB))
            {
                cbBlocks.Items.Add(SelectedAB);
                cbBlocks.SelectedIndex = cbBlocks.Items.Count - 1;
            }
        }

        private void RefreshSumLots()
        {
            if (SelectedAB != null)
            {
                lblSumLots.Text = Resources.Localize("Total Lots: {0}", SelectedAB.TotalLots.ToString());
                lblSumLots.Visible = true;
            }
            else
                lblSumLots.Visible = false;
        }

        /// <summary>
        /// Placeholder name that marks a new block the user has not named yet. Both the
        /// selection-change and Leave handlers discard a block still carrying it.
        /// </summary>
        private static string newName
        {
            get { return Resources.Localize("<Enter a name>"); }
        }

        /// <summary>
        /// The new block's name text is selected and focused so typing replaces the placeholder;
        /// cbBlocks_Leave then applies the name.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            SelectedAB = new AllocationBlock(newName, DefaultAllocationRule);
            cbBlocks.Items.Add(SelectedAB);
            cbBlocks.SelectedItem = SelectedAB;
            RefreshBlock();
            cbBlocks.SelectAll();
            cbBlocks.Focus();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedAB();
        }

        /// <summary>
        /// Deleting only removes the block from the combo; the change reaches the global list when
        /// OK submits the remaining blocks. Selecting index 0 raises SelectedIndexChanged, which
        /// refreshes the view; when nothing is left, the lists are cleared here instead.
        /// </summary>
        private void DeleteSelectedAB()
        {
            cbBlocks.Items.Remove(SelectedAB);
            if (cbBlocks.Items.Count > 0)
            {
                cbBlocks.SelectedIndex = 0;
            }
            else
            {
                SelectedAB = null;
                cbBlocks.Text = "";
                RefreshItems();
            }
        }

        /// <summary>
        /// When the lots editor closes, its value is written to the item and the total is updated.
        /// A row index outside the list is ignored.
        /// </summary>
        private void lvItems_OnHideEditor(ListViewItem ListItem, int SubItemIndex, Control Editor)
        {
            if (ListItem == null || ListItem.Index < 0 || ListItem.Index >= lvItems.List.Count)
            {
                return;
            }
            AllocationBlockItem item = lvItems.List[ListItem.Index];
            if(SubItemIndex == 2)
            {
                item.Lots = (int)nudLots.Value;
                RefreshSumLots();
            }
        }

        /// <summary>
        /// Caps lots at the hub's maximum order quantity and selects the digits, so typing replaces
        /// them; for 25 lots, the first 2 characters are selected. UseTextFromSubItem is false so
        /// the editor keeps the value set here.
        /// </summary>
        private void lbItems_OnShowEditor(ListViewItem ListItem, int SubItemIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            var item = lvItems.List[ListItem.Index];
            if (SubItemIndex == 2)
            {
                nudLots.Maximum = Hub.Instance.MaxOrderQty;
                nudLots.Value = (decimal)item.Lots;
                nudLots.Select(0, item.Lots.ToString().Length);
            }
            UseTextFromSubItem = false;
        }

        /// <summary>
        /// IsAvailable is checked again for each account because the first one added sets the
        /// block's clearing-house and type scope. For example, if accounts on clearing houses A and
        /// B are both selected for an empty block, the one on A is added first and the one on B is
        /// then rejected.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lvAccounts.SelectedObjects.Count == 0)
            {
                return;
            }
            AllocationBlockItem last_new_iab = null;
            var ind = 
                (lvAccounts.SelectedIndices.Count > 0) ? lvAccounts.SelectedIndices[0] : -1;

            foreach (var a in lvAccounts.SelectedObjects)
            {
                if (IsAvailable(a))
                {
                    last_new_iab = SelectedAB.Add(a, DefaultLots);
                }
            }
            
            RefreshPanels();
            
            // Selects the last added item and opens its lots editor, since it starts at
            // DefaultLots.
            if (last_new_iab != null)
            {
                int nli = lvItems.List.IndexOf(last_new_iab);
                SelectAt(lvItems, nli);
                lvItems.ShowEditor(lvItems.Items[nli], lvItems.Items[nli].SubItems[2]);
            }

            // Restores the same position in the available list, clamped because added accounts
            // have left it.
            SelectAt(lvAccounts, ind);
        }

        /// <summary>
        /// Removed accounts reappear in the available list after the refresh, and the last one is
        /// selected there. The items list keeps the same row position, clamped by SelectAt.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            Account lastSelected = null;
            var ind = (lvItems.SelectedIndices.Count > 0) ? lvItems.SelectedIndices[0] : -1;

            foreach (var a in lvItems.SelectedObjects)
            {
                SelectedAB.Items.Remove(a);
                lastSelected = a.Account;
            }
            RefreshPanels();

            if (lastSelected != null)
            {
                lvAccounts.SelectedObject = lastSelected;
            }
            SelectAt(lvItems, ind);  
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            SelectedAB.Items.Clear();
            RefreshPanels();
        }

        private void RefreshPanels()
        {
            RefreshItems();
            RefreshSumLots();
        }

        private void lvItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshItemButtonsPanel();
        }

        /// <summary>
        /// Moving away from a block that still has the placeholder name discards it.
        /// </summary>
        private void cbBlocks_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(SelectedAB != null && SelectedAB != cbBlocks.SelectedItem && SelectedAB.Name == newName)
                cbBlocks.Items.Remove(SelectedAB);

            if (cbBlocks.SelectedItem != null)
            {
                SelectedAB = cbBlocks.SelectedItem as AllocationBlock;
                RefreshBlock();
            }
            RefreshSumLots();
        }

        /// <summary>
        /// Commits the name typed into the combo. Empty or placeholder text deletes the block.
        /// Otherwise a new name is refused if it matches another block in the combo (ignoring case)
        /// or an existing account name.
        /// </summary>
        private void cbBlocks_Leave(object sender, EventArgs e)
        {
            if (cbBlocks.Text == newName || cbBlocks.Text == "")
            {
                DeleteSelectedAB();
            }
            else
            {
                if (SelectedAB != null && cbBlocks.Text != SelectedAB.Name)
                {
                    bool found = false;
                    foreach (AllocationBlock ab in cbBlocks.Items)
                    {
                        found |= string.Equals(ab.Name, cbBlocks.Text, StringComparison.OrdinalIgnoreCase);
                    }
                    found |= (TORLAFENClient.Global.Accounts[cbBlocks.Text] != null);
                    if (found)
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Name {0} already in use.", cbBlocks.Text);
                        cbBlocks.SelectedItem = SelectedAB;
                        return;
                    }
                    else
                    {
                        // A placeholder block is renamed without asking; a named block needs
                        // confirmation, and declining restores the old name in the text box.
                        if (SelectedAB.Name == newName
                            || MessageDialog.Confirm(FindForm(),
                                                     Resources.Localize("Do you want to rename {0} to {1}?",
                                                                        SelectedAB.Name, cbBlocks.Text),
                                                     Resources.Localize(Global.Labeling.AppTitle), true))
                        {
                            // The block is renamed, then removed and re-added so the combo shows the new name
                            // (renamed first: under Mono the removal raises SelectedIndexChanged, which drops a placeholder block).
                            SelectedAB.Set(cbBlocks.Text, SelectedAB.Rule);
                            cbBlocks.Items.Remove(SelectedAB);
                            cbBlocks.Items.Add(SelectedAB);
                            cbBlocks.SelectedItem = SelectedAB;
                        }
                        else
                        {
                            cbBlocks.Text = SelectedAB.Name;
                        }
                    }
                }
                RefreshSumLots();
            }
        }

        /// <summary>
        /// The rule affects IsAvailable (GiveUp accounts are hidden under GiveUpTrading), so the
        /// available list is rebuilt.
        /// </summary>
        private void cbRule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(SelectedAB != null)
                SelectedAB.Set(SelectedAB.Name, (AllocationRule) cbRule.SelectedItem);
            RefreshPanels();
        }

        private void nudLots_Enter(object sender, EventArgs e)
        {
            RefreshSumLots();
        }

        /// <summary>
        /// Each account is checked again because every addition can narrow the block's scope.
        /// </summary>
        private void btnAddAll_Click(object sender, EventArgs e)
        {
            foreach (Account a in lvAccounts.List)
            {
                if(IsAvailable(a))
                    SelectedAB.Add(a, DefaultLots);
            }
            RefreshPanels();
        }

        /// <summary>
        /// Decides whether an account may join SelectedAB. It must clear through an accepted
        /// clearing house and be of an accepted type (GiveUp is exempt from the type check). It
        /// must not be GiveUp under GiveUpTrading. It must share the first item's clearing house
        /// and match the block's type scope, where GiveUp and Inventory count as compatible. For
        /// example, if a block's first item is Inventory on X, a GiveUp account on X passes, a
        /// Customer account on X fails, and an Inventory account on Y fails.
        /// </summary>
        bool IsAvailable(Account acc)
        {
            if (!AvailableClearers.Contains(acc.CH))
                return false;
            if (acc.Type != AccountType.GiveUp &&
                !AvailableAccountTypes.Contains(acc.Type))
                return false;
            if (SelectedAB.Rule == AllocationRule.GiveUpTrading && acc.Type == AccountType.GiveUp)
                return false;

            var reqCHMatch = GetAccountClearingScope();
            var reqTypeMatch = GetAccountTypeScope();
            bool sameClearingHouse = (reqCHMatch == null || acc.CH == reqCHMatch);
            bool compatibleType = (acc.Type == reqTypeMatch
                || reqTypeMatch == (AccountType)(-1)
                || IsOfCompatibleTypes(acc.Type, reqTypeMatch));
            return sameClearingHouse && compatibleType;
        }

        /// <summary>
        /// GiveUp and Inventory accounts may share a block, in either direction.
        /// </summary>
        private bool IsOfCompatibleTypes(AccountType accountType, AccountType accTypeScope)
        {
            return
                (accountType == AccountType.GiveUp && accTypeScope == AccountType.Inventory) ||
                (accountType == AccountType.Inventory && accTypeScope == AccountType.GiveUp);
        }

        /// <summary>
        /// The block's clearing house is taken from its first item; null means an empty block,
        /// which accepts any clearing house.
        /// </summary>
        ClearingHouse GetAccountClearingScope()
        {
            if (SelectedAB.Items.Count > 0)
            {
                return SelectedAB.Items.First.Account.CH;
            }

            return null;
        }

        /// <summary>
        /// Returns the first non-GiveUp item's type. If every item is GiveUp, it returns GiveUp;
        /// for an empty block it returns -1, which IsAvailable treats as no restriction.
        /// </summary>
        AccountType GetAccountTypeScope()
        {
            foreach (var iab in SelectedAB.Items)
            {
                if (iab.Account.Type != AccountType.GiveUp)
                    return iab.Account.Type;
            }
            if (SelectedAB.Items.Count > 0)
                return SelectedAB.Items.First.Account.Type;
            return (AccountType)(-1);
        }

        /// <summary>
        /// Each selected item moves up one place, in ascending order so adjacent selected items
        /// keep their order. The indices are copied first because RefreshItems resets the
        /// selection; the same items are then reselected one row higher.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            if (lvItems.SelectedIndices.Count == 0 || lvItems.SelectedIndices[0] == 0)
            {
                return;
            }
            List<int> sel = new List<int>(Tools.Convert<int>(lvItems.SelectedIndices, delegate(object o) { return (int)o; }));
            for (int i = 0; i < lvItems.SelectedIndices.Count; i++)
            {
                SelectedAB.Items.Move(lvItems.SelectedIndices[i], true);
            }
            RefreshItems();
            lvItems.SelectedIndices.Clear();

            foreach (int i in sel)
            {
                lvItems.SelectedIndices.Add(i - 1);
            }
        }

        /// <summary>
        /// Works like btnUp_Click but walks the selection from the bottom, so a lower item moves
        /// before the one above it takes its place.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (lvItems.SelectedIndices.Count == 0 
                || lvItems.SelectedIndices[lvItems.SelectedIndices.Count - 1] == lvItems.List.Count - 1)
            {
                return;
            }
            List<int> sel = new List<int>(Tools.Convert<int>(lvItems.SelectedIndices, delegate(object o) { return (int)o; }));
            for (int i = lvItems.SelectedIndices.Count - 1; i >= 0; i--)
            {
                SelectedAB.Items.Move(lvItems.SelectedIndices[i], false);
            }
            RefreshItems();
            lvItems.SelectedIndices.Clear();

            foreach (int i in sel)
            {
                lvItems.SelectedIndices.Add(i + 1);
            }
        }

        /// <summary>
        /// Escape or Return in the lots editor sends focus back to the items list.
        /// </summary>
        private void cbAccount_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
                lvItems.Select();
        }

        private void lvItems_OnSelectedObjectsChanged(object sender, EventArgs e)
        {
            RefreshItemButtonsPanel();
        }

        private void lbAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshItemButtonsPanel();
        }

        /// <summary>
        /// Detaching from the global event keeps its source from holding a reference to the
        /// disposed dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TORLAFENClient.Global.OnAllocationBlocksChanged -= Global_OnAllocationBlocksChanged;
                lvItems.List.ListChanged -= List_ListChanged;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel panel2;
        private AllocBlockItemsListView lvItems;
        private Panel panel3;
        private Button btnCancel;
        private Button btnOK;
        private Label label2;
        private Label label1;
        private ComboBox cbRule;
        private Button btnNew;
        private Button btnDelete;
        private Panel pnlItemButtons;
        private Button btnAddItem;
        private Button btnDeleteItem;
        private NumericUpDown nudLots;
        private Label label3;
        private ComboBox cbBlocks;
        private Label lblSumLots;
        private Button btnAddAll;
        private SplitContainer splitContainer1;
        private Button btnRemoveAll;
        private TORLAFEN.API.UI.AccountListView lvAccounts;

        /// <summary>
        /// Besides layout, this wires the handlers. btnDeleteItem runs btnRemove_Click, and
        /// lvAccounts' selection change runs lbAvailable_SelectedIndexChanged. nudLots lives beside
        /// lvItems as the lots editor assigned in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllocationBlocksDialog));
            TORLAFEN.API.UI.AllocBlockItemsView allocBlockItemsView1 = new TORLAFEN.API.UI.AllocBlockItemsView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvAccounts = new TORLAFEN.API.UI.AccountListView();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnDeleteItem = new System.Windows.Forms.Button();
            this.btnAddItem = new System.Windows.Forms.Button();
            this.nudLots = new System.Windows.Forms.NumericUpDown();
            this.lvItems = new TORLAFEN.API.UI.AllocBlockItemsListView();
            this.pnlItemButtons = new System.Windows.Forms.Panel();
            this.lblSumLots = new System.Windows.Forms.Label();
            this.cbRule = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.cbBlocks = new System.Windows.Forms.ComboBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLots)).BeginInit();
            this.pnlItemButtons.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Controls.Add(this.pnlItemButtons);
            this.panel2.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvAccounts);
            this.splitContainer1.Panel1.Controls.Add(this.btnRemoveAll);
            this.splitContainer1.Panel1.Controls.Add(this.btnAddAll);
            this.splitContainer1.Panel1.Controls.Add(this.btnDeleteItem);
            this.splitContainer1.Panel1.Controls.Add(this.btnAddItem);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.nudLots);
            this.splitContainer1.Panel2.Controls.Add(this.lvItems);
            // 
            // lvAccounts
            // 
            this.lvAccounts.AllowColumnReorder = true;
            resources.ApplyResources(this.lvAccounts, "lvAccounts");
            this.lvAccounts.CustomColor = TORLAFEN.UI.View.CustomColor.AlternateBackColorOnly;
            this.lvAccounts.FullRowSelect = true;
            this.lvAccounts.HideSelection = false;
            this.lvAccounts.Name = "lvAccounts";
            this.lvAccounts.SelectedObject = null;
            this.lvAccounts.SortColumn = "Account";
            this.lvAccounts.SortReverse = false;
            this.lvAccounts.UseCompatibleStateImageBehavior = false;
            this.lvAccounts.View = System.Windows.Forms.View.Details;
            this.lvAccounts.VirtualMode = true;
            this.lvAccounts.OnSelectedObjectsChanged += new System.EventHandler(this.lbAvailable_SelectedIndexChanged);
            // 
            // btnRemoveAll
            // 
            resources.ApplyResources(this.btnRemoveAll, "btnRemoveAll");
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // btnAddAll
            // 
            resources.ApplyResources(this.btnAddAll, "btnAddAll");
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.UseVisualStyleBackColor = true;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnDeleteItem
            // 
            resources.ApplyResources(this.btnDeleteItem, "btnDeleteItem");
            this.btnDeleteItem.Name = "btnDeleteItem";
            this.btnDeleteItem.UseVisualStyleBackColor = true;
            this.btnDeleteItem.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAddItem
            // 
            resources.ApplyResources(this.btnAddItem, "btnAddItem");
            this.btnAddItem.Name = "btnAddItem";
            this.btnAddItem.UseVisualStyleBackColor = true;
            this.btnAddItem.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // nudLots
            // 
            resources.ApplyResources(this.nudLots, "nudLots");
            this.nudLots.Name = "nudLots";
            this.nudLots.TabStop = false;
            this.nudLots.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbAccount_KeyUp);
            // 
            // lvItems
            // 
            this.lvItems.AllowColumnReorder = true;
            this.lvItems.ColumnView = allocBlockItemsView1;
            this.lvItems.CustomColor = TORLAFEN.UI.View.CustomColor.AlternateBackColorOnly;
            resources.ApplyResources(this.lvItems, "lvItems");
            this.lvItems.FullRowSelect = true;
            this.lvItems.HideSelection = false;
            this.lvItems.Name = "lvItems";
            this.lvItems.SelectedObject = null;
            this.lvItems.SortColumn = "AllocationBlockItem";
            this.lvItems.SortReverse = false;
            this.lvItems.UseCompatibleStateImageBehavior = false;
            this.lvItems.View = System.Windows.Forms.View.Details;
            this.lvItems.VirtualMode = true;
            this.lvItems.OnShowEditor += new TORLAFEN.UI.View.EditableListView<TORLAFEN.API.AllocationBlockItem, TORLAFEN.API.UI.AllocBlockItemsList>.OnShowEditorEvent(this.lbItems_OnShowEditor);
            this.lvItems.OnHideEditor += new TORLAFEN.UI.View.EditableListView<TORLAFEN.API.AllocationBlockItem, TORLAFEN.API.UI.AllocBlockItemsList>.OnHideEditorEvent(this.lvItems_OnHideEditor);
            this.lvItems.OnSelectedObjectsChanged += new System.EventHandler(this.lvItems_OnSelectedObjectsChanged);
            this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
            // 
            // pnlItemButtons
            // 
            this.pnlItemButtons.Controls.Add(this.lblSumLots);
            this.pnlItemButtons.Controls.Add(this.cbRule);
            this.pnlItemButtons.Controls.Add(this.label2);
            resources.ApplyResources(this.pnlItemButtons, "pnlItemButtons");
            this.pnlItemButtons.Name = "pnlItemButtons";
            // 
            // lblSumLots
            // 
            resources.ApplyResources(this.lblSumLots, "lblSumLots");
            this.lblSumLots.Name = "lblSumLots";
            // 
            // cbRule
            // 
            resources.ApplyResources(this.cbRule, "cbRule");
            this.cbRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRule.FormattingEnabled = true;
            this.cbRule.Name = "cbRule";
            this.cbRule.SelectedIndexChanged += new System.EventHandler(this.cbRule_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.cbBlocks);
            this.panel3.Controls.Add(this.btnDelete);
            this.panel3.Controls.Add(this.btnNew);
            this.panel3.Controls.Add(this.label1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbBlocks
            // 
            resources.ApplyResources(this.cbBlocks, "cbBlocks");
            this.cbBlocks.FormattingEnabled = true;
            this.cbBlocks.Name = "cbBlocks";
            this.cbBlocks.SelectedIndexChanged += new System.EventHandler(this.cbBlocks_SelectedIndexChanged);
            this.cbBlocks.Leave += new System.EventHandler(this.cbBlocks_Leave);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AllocationBlocksDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "AllocationBlocksDialog";
            this.Load += new System.EventHandler(this.AllocationBlocksDialog_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLots)).EndInit();
            this.pnlItemButtons.ResumeLayout(false);
            this.pnlItemButtons.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion        
    }
}

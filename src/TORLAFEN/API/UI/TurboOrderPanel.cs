/*
 * Keeps an editable grid of parked orders that are drafted now and sent later, one at a time or in
 * bulk. Each row is a TurboOrder, and its draft is edited through one editor control per column:
 * OnShowEditor copies the draft value into the editor, and OnHideEditor writes the edited value
 * back. Rows live both in the list view and in Global.GlobalConfig.TurboOrders, so each add and
 * remove touches both. Rows that share a chain name are sent together as linked orders. In AB
 * mode, consecutive matching rows for different accounts are merged into one order with an
 * allocation block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TORLAFEN.API.Bases;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// The attribute registers the panel in the parked order category as a single-instance tab.
    /// </summary>
    [BusinessPanel("Parked Order Entry", SuperCategory = "Parked Order", Order = 1, MultipleMode = MultipleMode.AlwaysSingle, TabHeader = "Parked")]
    public class TurboOrderPanel : QvTurboOrderListPanel
    {
        #region Body

        /// <summary>
        /// A chain name is one of these prefixes followed by an integer, as IsValidChain checks.
        /// OCO chains are sent through SendOCOOrders and need exactly two orders; OSO chains are
        /// sent through SendLinkedOrders and need two or three.
        /// </summary>
        private const string OCOPrefix = "OCO";
        private const string OSOPrefix = "OSO";
        /// <summary>
        /// These positions must match the column order of the list view. OnLoad assigns one editor
        /// per index, and both editor event handlers switch on the same values.
        /// </summary>
        private const int AccountColumnIndex = 0;
        private const int SideColumnIndex = 1;
        private const int QtyColumnIndex = 2;
        private const int SymbolColumnIndex = 3;
        private const int TypeColumnIndex = 4;
        private const int DeltaColumnIndex = 5;
        private const int FlagsColumnIndex = 6;
        private const int Price1ColumnIndex = 7;
        private const int Price2ColumnIndex = 8;
        private const int ChainColumnIndex = 9;
        /// <summary>
        /// Start and End are the last two columns. Removing them when timed release is off
        /// therefore leaves every lower index valid.
        /// </summary>
        private const int StartColumnIndex = 10;
        private const int EndColumnIndex = 11;
        /// <summary>
        /// Toggled by actABMode. When true, FindABGroups assigns ABGroupID values and every sending
        /// path merges each group into one allocation-block order.
        /// </summary>
        private bool _sendABOrders = false;
        /// <summary>
        /// Set during bulk loads so that List_ListChanged skips regrouping for every single row;
        /// each bulk load calls AfterListChanged once in its finally block instead.
        /// </summary>
        private bool _loadingOrders = false;
        private readonly IRaiseSnapshotEvent _raiseSnapshotEvent;
        /// <summary>
        /// Passed to the order type combo. UpdateAvailableTypes adds or removes Market in this
        /// shared list depending on the row being edited, so its contents follow the last row
        /// shown.
        /// </summary>
        private readonly List<OrderType> _excludeOrderTypes = new List<OrderType> { OrderType.MarketOnClose, OrderType.CharHalt, OrderType.MarketToLimit };

        private IContainer components = null;
        private ContractLookup contractCombo;
        private PriceEditBox priceEditBox1;
        private PriceEditBox priceEditBox2;
        private QuantityEditor quantityEditor;
        private ActionGroup groupOrders;
        private Action actNewOrder;
        private Action actTransmit;
        private ActionGroup groupManagement;
        private Action actSubmitAll;
        private Action actDelete;
        private Action actClear;
        private Action actBLMT;
        private Action actBMKT;
        private Action actSLMT;
        private Action actSMKT;
        private AccountOrBlockCombo accountCombo;
        private OrderSideCombo orderSideCombo;
        private OrderTypeCombo orderTypeCombo;
        private ActionGroup groupFile;
        private Action actLoad;
        private Action actSave;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private OrderFlagsCombo orderFlagsCombo;
        private TimePicker tpStart;
        private TimePicker tpEnd;
        private Action actABMode;
        private Action actCreateAB;
        private ActionGroup groupAB;
        private Action actDefaultRule;
        private PriceEditBox priceEditBox3;
        private ComboBox cbChain;

        /// <summary>
        /// Hooks list changes for regrouping and sets up the default allocation rule action. The
        /// case-click handler is called directly so that the action's text shows the initial rule.
        /// </summary>
        public TurboOrderPanel()
            : base()
        {
            InitializeComponent();
            actColumnSetup.Visible = false;
            _raiseSnapshotEvent = ApiUiStaticAccess.RaiseSnapshotEvent;
            // Removed again in Dispose with an equal delegate.
            ListView.List.ListChanged += new ListEvent<TurboOrder>(List_ListChanged);
            actDefaultRule.Cases = new AllocationRule[] { AllocationRule.Parent, AllocationRule.Client };
            actDefaultRule.SelectedCase = AllocationRule.Parent;
            actDefaultRule_CaseClick(actDefaultRule, actDefaultRule.SelectedCase);
            // CloseOnly is never offered as a flag on parked orders.
            orderFlagsCombo.ExcludeItems = new OrderFlags[] { OrderFlags.CloseOnly };
        }

        /// <summary>
        /// The persisted list in global configuration. It holds the same TurboOrder objects that
        /// the list view shows, and OnLoginComplete rebuilds the view from it.
        /// </summary>
        private List<TurboOrder> TurboOrders
        {
            get { return Global.GlobalConfig.TurboOrders; }
        }

        private Hub Hub
        {
            get { return Hub.Instance; }
        }

        /// <summary>
        /// Rule used when allocation blocks are built, by GroupABOrders when merging and by
        /// actCreateAB.
        /// </summary>
        private AllocationRule DefaultAllocationRule
        {
            get { return (AllocationRule)actDefaultRule.SelectedCase; }
        }

        #endregion

        #region List Members

        /// <summary>
        /// Runs after every list change except during bulk loads.
        /// </summary>
        private void List_ListChanged(BaseExtList<TurboOrder> sender, ListEventAction<TurboOrder> args)
        {
            if (!_loadingOrders) AfterListChanged();
        }

        /// <summary>
        /// Grouping comes first because chain readiness in AB mode counts merged orders, and
        /// merging depends on ABGroupID.
        /// </summary>
        private void AfterListChanged()
        {
            FindABGroups();
            SetChainStatus();
        }

        #endregion

        #region Initializing

        /// <summary>
        /// Nothing is wired in the designer. At run time each column gets its editor, and the two
        /// time columns are either given pickers or removed.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode) return;
            ListView.ClearEditors();
            ListView.AssignEditor(AccountColumnIndex, accountCombo);
            ListView.AssignEditor(SideColumnIndex, orderSideCombo);
            ListView.AssignEditor(QtyColumnIndex, quantityEditor);
            ListView.AssignEditor(SymbolColumnIndex, contractCombo);
            ListView.AssignEditor(TypeColumnIndex, orderTypeCombo);
            ListView.AssignEditor(DeltaColumnIndex, priceEditBox3);
            ListView.AssignEditor(FlagsColumnIndex, orderFlagsCombo);
            ListView.AssignEditor(Price1ColumnIndex, priceEditBox1);
            ListView.AssignEditor(Price2ColumnIndex, priceEditBox2);
            ListView.AssignEditor(ChainColumnIndex, cbChain);
            if (Global.TimeReleased)
            {
                ListView.AssignEditor(StartColumnIndex, tpStart);
                ListView.AssignEditor(EndColumnIndex, tpEnd);
            }
            else
            {
                tpStart.Visible = tpEnd.Visible = false;

                // End is removed before Start. Removing Start first would shift End down by one,
                // and the second RemoveAt would then point past the last column.
                ListView.Columns.RemoveAt(EndColumnIndex);
                ListView.Columns.RemoveAt(StartColumnIndex);
            }
            orderTypeCombo.ExcludeItems = _excludeOrderTypes;
        }

        /// <summary>
        /// If the client is already fully connected, the login handler runs at once so the rows
        /// load without waiting for the next login event.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            Hub.SelectedContract.OnPropertyChanged += new TrackedProperty<TORLAFEN.API.Contract>.OnPropertyChangedEvent(SelectedContract_Changed);
            TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(OnLoginComplete);
            if (TORLAFEN.API.TORLAFENClient.Global.CompleteConnected)
                OnLoginComplete();
        }

        /// <summary>
        /// The work is queued with BeginInvoke so that it runs on the control's thread, whichever
        /// thread raises the login event.
        /// </summary>
        private void OnLoginComplete()
        {
            BeginInvoke(new SimpleDelegate(delegate
            {
                ListView.BeginUpdate();
                _loadingOrders = true;
                try
                {
                    // Rebuilds each draft from its stored form. Rows whose contract could not yet
                    // be resolved keep their stored data untouched, so that the symbol survives
                    // for Resolve below.
                    TurboOrders.ForEach(delegate(TurboOrder to)
                    {
                        // Each stored order is saved and reloaded after login so its draft is
                        // rebuilt against the connected session; a draft made while its contract
                        // was not yet known to the client keeps the stored symbol for Resolve.
                        if (to.OrderDraft.Contract != null || to.StoredDraft.ResolvedContract != null || string.IsNullOrEmpty(to.StoredDraft.Symbol))
                            to.SaveDraft();
                        to.LoadDraft();
                    });
                    // Loading under _loadingOrders suppresses per-row regrouping; the finally
                    // block restores the flag and regroups once, even if a draft fails to load.
                    ListView.List.Load(TurboOrders);
                }
                finally
                {
                    ListView.EndUpdate();
                    _loadingOrders = false;
                    AfterListChanged();
                }
                // Resolve reports back asynchronously through the callback, which refreshes only
                // that row.
                foreach (TurboOrder to in ListView.List)
                    to.Resolve(delegate(TurboOrder resolved)
                    {
                        ListView.List.Changed(to);
                    });
            }));
        }

        /// <summary>
        /// Delegate removal matches on target and method, so the new delegate instances here remove
        /// the ones added in OnShow.
        /// </summary>
        protected internal override void OnHide()
        {
            Hub.SelectedContract.OnPropertyChanged -= new TrackedProperty<TORLAFEN.API.Contract>.OnPropertyChangedEvent(SelectedContract_Changed);
            TORLAFEN.API.TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(OnLoginComplete);
            // Each row's edits are saved into its stored draft, which OnLoginComplete reloads next
            // time.
            foreach (TurboOrder to in ListView.List)
                to.SaveDraft();
            base.OnHide();
        }

        /// <summary>
        /// The AB actions are shown only when the Equity bit is set in the entitled asset classes
        /// mask.
        /// </summary>
        public override void HideUnaccessible()
        {
            base.HideUnaccessible();
            bool b = (AssetClassConditions.EntitledAssetClasses & AssetClass.Equity) != 0;
            foreach (Action a in groupAB.Actions)
                a.Visible = b;
        }

        #endregion

        #region Actions

        private void actNewOrder_Click(object sender, EventArgs e)
        {
            AddOrder();
        }

        /// <summary>
        /// Creates a row from the order defaults for the selected account's asset class policy. The
        /// row is added to both lists, selected and scrolled into view, and an editor opens on it.
        /// </summary>
        private void AddOrder()
        {
            // Closes any open cell editor before the row set changes.
            ListView.HideEditor(false);            
            TurboOrder o = new TurboOrder();
            var newOrderDraft = TORLAFENClient.Global.CreateDraft();
            var selectedAccountOrBlock = this.Hub.SelectedAccount.Value != null
                ? this.Hub.SelectedAccount.Value.Any
                : null;
            // Defaults are looked up by the policy type of the selected account or block. A null
            // entry means no preset matches, and the else branch only assigns the account.
            var orderDefault = Global.GlobalConfig.OrderDefaults[AssetClassConditions.GetPolicy(selectedAccountOrBlock).Type];
            if (orderDefault != null)
            {
                // OrderDefaults预设下单账户与预设交易类型均成功匹配
                this.Hub.SetAccount(newOrderDraft, selectedAccountOrBlock);
                // A negative Side or Type in the defaults means no preset, and the draft keeps its
                // own value.
                if (orderDefault.Side >= 0) // 预设下单买卖方向
                    newOrderDraft.Side = orderDefault.Side == OrderSide.Buy ? OrderSide.Buy : OrderSide.Sell;
                newOrderDraft.Quantity = orderDefault.GetDefQuantity();
                newOrderDraft.Contract = orderDefault.Contract;
                if (orderDefault.Type >= 0)     // 预设下单类型
                    newOrderDraft.Type = orderDefault.Type;
                // A buy takes the ask and a sell the bid; a zero quote falls back to the last
                // price. For example, a buy with ask 10.5 gets 10.5, and a buy with ask 0 and last
                // 10.4 gets 10.4.
                if (newOrderDraft.Contract != null && newOrderDraft.Contract.CurrentPrice != null)
                {
                    var price = newOrderDraft.Contract.CurrentPrice;
                    if (newOrderDraft.Side == OrderSide.Buy)    // 买单，取卖一价
                        newOrderDraft.Price = Math.Abs(price.AskPrice) > double.Epsilon ? price.AskPrice : price.LastPrice;
                    else // 卖单，取买一价
                        newOrderDraft.Price = Math.Abs(price.BidPrice) > double.Epsilon ? price.BidPrice : price.LastPrice;
                }
            }
            else
            {
                // OrderDefaults预设账户查无选择账号
                // OrderDefaults预设交易类型查无选择交易类型(显示全部交易类型)
                this.Hub.SetAccount(newOrderDraft);
            }
            o.OrderDraft = newOrderDraft;
            
            TurboOrders.Add(o);
            ListView.List.Add(o);
            ListView.Focus();
            ListView.SelectedIndices.Clear();
            //使新行成为选中行且可见
            var item = ListView.Items[ListView.Items.Count - 1];            
            item.Selected = true;
            item.EnsureVisible();
            ListView.UpdateWidths();
            ListView.ShowEditor(item, item.SubItems[ListView.Editors.Keys[1]]);
        }

        /// <summary>
        /// Applies a globally selected contract to the selected row. Both prices are cleared, the
        /// favourite default quantity is set, and prices are filled from the quote only as far as
        /// the order type uses them.
        /// </summary>
        private void SelectedContract_Changed(TORLAFEN.API.Contract value)
        {
            if (ListView.SelectedObject == null || value == null) return;
            ListView.HideEditor(false);            
            //清空默认价格
            var draftNow = ListView.SelectedObject.OrderDraft;
            draftNow.Price = 0;
            draftNow.Price2 = 0;
            //请求默认手数并设置产品
            draftNow.Quantity = Global.GlobalConfig.Favorites.GetDefaultQty(value, Global.DefaultQuantity);
            draftNow.Contract = value;
            if (value.CurrentPrice != null)
            {
                // For a buy with ask 20 on a two-price type, Price becomes 20 and Price2 copies
                // it. A type with no prices keeps both at 0.
                if (draftNow.GetPriceCount() > 0)//1或2
                    draftNow.Price = draftNow.Side == OrderSide.Buy ? (Math.Abs(value.CurrentPrice.AskPrice) > double.Epsilon ? value.CurrentPrice.AskPrice : value.CurrentPrice.LastPrice)
                        : (Math.Abs(value.CurrentPrice.BidPrice) > double.Epsilon ? value.CurrentPrice.BidPrice : value.CurrentPrice.LastPrice);
                if (draftNow.GetPriceCount() > 1)//2
                    draftNow.Price2 = draftNow.Price;
            }
            ListView.List.Changed(ListView.SelectedObject);
        }

        /// <summary>
        /// Sends the selected row. A chained row sends its whole chain. Otherwise the single row is
        /// sent, or in AB mode the merged order for its group.
        /// </summary>
        private void actTransmit_Click(object sender, EventArgs e)
        {
            ListView.HideEditor(false);            
            TurboOrder order = ListView.SelectedObject;
            // SendChain confirms and applies AB grouping, and it returns the original chain rows
            // only on success; they are removed from both lists.
            if (order.Chain != "None")
            {
                var sendOrders = SendChain(order, ListView.List, true, true);
                if (sendOrders != null) RemoveTurboOrders(sendOrders);
                return;
            }
            // lst holds the rows to remove after a successful send. In AB mode it becomes every
            // checked, ready row of this row's group, while only the first merged order is sent.
            List<TurboOrder> lst = new List<TurboOrder> { order };
            if (_sendABOrders)
            {
                lst = GetOrdersToSend(order.ABGroupID);
                if (lst.Count > 0)
                {
                    var groupOrders = GroupABOrders(lst);
                    order = groupOrders.Count > 0 ? groupOrders[0] : null;
                }
                else
                {
                    order = null;
                }
            }
            if (order != null)
            {
                order.OrderDraft.Comments = "Turbo";
                // Rows are removed only when SendOrder returns a non-null result.
                if (Hub.SendOrder(order.OrderDraft) != null) RemoveTurboOrders(lst);
            }
        }

        private void RemoveTurboOrders(IEnumerable<TurboOrder> lstRemove)
        {
            foreach (TurboOrder to in lstRemove)
            {
                TurboOrders.Remove(to);
                ListView.List.Remove(to);
            }
        }

        /// <summary>
        /// Returns the original, unmerged chain rows when the chain was sent. It returns null when
        /// any row is not ready, when the merged count does not fit the chain kind, when the user
        /// declines, or when sending returns null. isConfirm false skips the dialog; the bulk
        /// submit path uses this because it has already confirmed.
        /// </summary>
        private List<TurboOrder> SendChain(TurboOrder order, IEnumerable<TurboOrder> searchList, bool isConfirm, bool isGroupAB)
        {
            bool isAllReady;
            List<TurboOrder> lst = GetChainOrders(order, searchList, out isAllReady);
            if (!isAllReady) return null;
            List<TurboOrder> lstPost = lst;
            bool sent = false;
            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&.
            if (_sendABOrders & isGroupAB)  //合并对敲单
                lstPost = GroupABOrders(lst);
            lstPost.ForEach(to => to.OrderDraft.Comments = "Turbo");
            if (IsInOCOChain(order))
            {
                // An OCO chain is sent only as exactly two orders. Any other count leaves sent
                // false.
                if (lstPost.Count == 2)
                {
                    if (!isConfirm || Hub.ConfirmOrders(OCOPrefix, lstPost[0].OrderDraft, lstPost[1].OrderDraft))
                    {
                        sent = TORLAFENClient.Global.SendOCOOrders(lstPost[0].OrderDraft, lstPost[1].OrderDraft) != null;
                    }
                }
            }
            else if (IsInOSOChain(order))
            {
                if (lstPost.Count == 2)
                {
                    if (!isConfirm || Hub.ConfirmOrders("Bracket", lstPost[0].OrderDraft, lstPost[1].OrderDraft))
                        sent = TORLAFENClient.Global.SendLinkedOrders(lstPost[0].OrderDraft, lstPost[1].OrderDraft) != null;
                }
                // An OSO chain is sent as two or three linked orders, in list order.
                if (lstPost.Count == 3)
                {
                    if (!isConfirm || Hub.ConfirmOrders("Bracket", lstPost[0].OrderDraft, lstPost[1].OrderDraft, lstPost[2].OrderDraft))
                        sent = TORLAFENClient.Global.SendLinkedOrders(lstPost[0].OrderDraft, lstPost[1].OrderDraft, lstPost[2].OrderDraft) != null;
                }
            }
            return sent ? lst : null;
        }

        /// <summary>
        /// Collects, in search order, every row whose chain name equals the given row's, the row
        /// itself included. A "None" row yields an empty list with isAllReady true.
        /// </summary>
        private List<TurboOrder> GetChainOrders(TurboOrder order, IEnumerable<TurboOrder> searchList, out bool isAllReady)
        {
            var lst = new List<TurboOrder>();
            isAllReady = true;
            if (order.Chain != "None")
            {
                foreach (TurboOrder to in searchList)
                {
                    if (to.Chain == order.Chain)
                    {
                        // Once a row is not ready, isAllReady stays false for the rest of the
                        // loop.
                        if (isAllReady) isAllReady = to.IsReady;
                        lst.Add(to);
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Recomputes enabled and checked states whenever the action list updates. Transmit needs a
        /// connected client and a selected row that is ready and has a complete chain.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            bool connected = TORLAFENClient.Global.CompleteConnected;
            actLoad.Enabled = actNewOrder.Enabled = connected;
            actTransmit.Enabled = connected && ListView.SelectedObject != null && ListView.SelectedObject.IsReady &&
                ListView.SelectedObject.IsChainStatusOK;
            actSave.Enabled = actSubmitAll.Enabled = connected && ListView.List.Count > 0;
            actDelete.Enabled = ListView.SelectedObject != null;
            actClear.Enabled = ListView.List.Count > 0 & connected;
            actBLMT.Enabled = actBMKT.Enabled = actSLMT.Enabled = actSMKT.Enabled = ListView.SelectedObject != null;
            ListView.Enabled = connected;
            // This second assignment overrides the earlier one, so New Order also needs a selected
            // account.
            actNewOrder.Enabled = connected && Hub.Instance.SelectedAccount.Value != null;
            actCreateAB.Enabled = actDefaultRule.Enabled = actABMode.Enabled = connected && TORLAFENClient.Global.WashAccounts.Count > 0;
            actABMode.Checked = _sendABOrders;
        }

        /// <summary>
        /// Caches chain completeness on each row; transmit enabling and GetOrdersToSend read
        /// IsChainStatusOK.
        /// </summary>
        private void SetChainStatus()
        {
            foreach (TurboOrder to in ListView.List)
                to.IsChainStatusOK = IsChainReady(to);
            ListView.RefreshList();
        }

        /// <summary>
        /// Counts a chain after AB merging. For example, in AB mode a three-row OSO1 whose two rows
        /// merge counts as 2 and is ready. A three-row OCO1 counts as 3 and is not ready.
        /// </summary>
        public bool IsChainReady(TurboOrder turboOrder)
        {
            if (turboOrder.Chain == "None") return true;
            bool isAllReady;
            var lst = GetChainOrders(turboOrder, ListView.List, out isAllReady);
            if (!isAllReady) return false;
            if (_sendABOrders)
                lst = GroupABOrders(lst);
            int count = lst.Count;
            return (IsInOCOChain(turboOrder) && count == 2) || (IsInOSOChain(turboOrder) && (count == 2 || count == 3));
        }

        /// <summary>
        /// "None" matches neither prefix.
        /// </summary>
        private bool IsInOCOChain(TurboOrder turboOrder)
        {
            return turboOrder != null && turboOrder.Chain.StartsWith(OCOPrefix);
        }

        private bool IsInOSOChain(TurboOrder turboOrder)
        {
            return turboOrder != null && turboOrder.Chain.StartsWith(OSOPrefix);
        }

        /// <summary>
        /// Writes the editor's value back into the row's draft for the column being left. The index
        /// guard skips rows that no longer exist in the list.
        /// </summary>
        private void _ListView_OnHideEditor(ListViewItem listItem, int subItemIndex, Control editor)
        {
            if (listItem == null || listItem.Index < 0 || listItem.Index >= ListView.List.Count) return;                        
            TurboOrder to = ListView.List[listItem.Index];
            switch (subItemIndex)
            {
                case AccountColumnIndex:
                    // 下单账户或账户分组(包含账户)改变时
                    var selectAccount = accountCombo.SelectedValue;
                    if (selectAccount != null)
                    {
                        // 暂将账户分组存储至下单模板，方便后续资金分配使用
                        to.OrderDraft.AllocationBlock = selectAccount.AllocationBlock;
                        // 因账户分组按分类完整显示，而多账户下单仅只能针对单个交易账户
                        // 所以此处需要针对账户分组进行分类判断，优先取分类可用账号，再取账户分组内账号
                        if (selectAccount.Account != null)
                        {
                            to.OrderDraft.Account = selectAccount.Account;
                            // 因切换账户时，交易类型与产品可能相应做限制，此处无需相应修改，等待更改产品时统一处理
                        }
                    }
                    break;
                case SideColumnIndex:
                    to.OrderDraft.Side = orderSideCombo.SelectedValue;
                    break;
                case QtyColumnIndex:
                    to.OrderDraft.Quantity = quantityEditor.Value;
                    break;
                // Work is done only when the contract really changed. Prices reset to the last
                // price, extra data is cleared, a zero quantity gets the favourite default, and
                // flags are refreshed.
                case SymbolColumnIndex:
                    if (to.OrderDraft.Contract != contractCombo.SelectedValue)
                    {
                        to.OrderDraft.Contract = contractCombo.SelectedValue;
                        SetPriceFromContract(to);
                        to.OrderDraft.ClearExtData();
                        if (to.OrderDraft.Quantity == 0) to.OrderDraft.Quantity = Global.GlobalConfig.Favorites.GetDefaultQty(to.OrderDraft.Contract, Global.DefaultQuantity);
                        UpdateOrderFlag(to);
                        //检测产品对应交易账号是否发生更改
                        AssetClass assetClass;
                        // The break in the else branch leaves the case when the draft has neither
                        // an account nor a block, so no asset class check is made.
                        if (to.OrderDraft.Account != null)
                            assetClass = AssetClassConditions.GetAssetClass(to.OrderDraft.Account);
                        else if (to.OrderDraft.AllocationBlock != null)
                            assetClass = AssetClassConditions.GetAssetClass(new AccountOrBlock(to.OrderDraft.AllocationBlock));
                        else
                            break;
                        if (assetClass != AssetClassConditions.GetAssetClass(to.OrderDraft.Contract))
                        {   //如果发生更改，清空选择
                            this.Hub.SetAccount(to.OrderDraft);
                        }

                    }
                    break;
                // Extra data is kept only for Iceberg and the trailing stop types, which read it.
                // Flags are then re-filtered for the new type.
                case TypeColumnIndex:
                    to.OrderDraft.Type = orderTypeCombo.SelectedValue;
                    if (to.OrderDraft.Type != OrderType.Iceberg && to.OrderDraft.Type != OrderType.TrailingStopLimit
                        && to.OrderDraft.Type != OrderType.TrailingStop)
                        to.OrderDraft.ExtData = null;
                    UpdateOrderFlag(to);
                    break;
                // The delta column holds the trailing stop delta, or the iceberg show volume. The
                // show volume is cast to int, so 3.9 becomes 3.
                case DeltaColumnIndex:
                    switch (to.OrderDraft.Type)
                    {
                        case OrderType.TrailingStop:
                        case OrderType.TrailingStopLimit:
                            this.Hub.SetTSData(to.OrderDraft, to.OrderDraft.Contract, priceEditBox3.Price);
                            break;
                        case OrderType.Iceberg:
                            to.OrderDraft.SetIcebergData((int)priceEditBox3.Price);
                            break;
                    }
                    break;
                case FlagsColumnIndex:
                    to.OrderDraft.Flags = orderFlagsCombo.SelectedValue;
                    break;
                case Price1ColumnIndex:
                    to.OrderDraft.Price = priceEditBox1.Price;
                    break;
                case Price2ColumnIndex:
                    to.OrderDraft.Price2 = priceEditBox2.Price;
                    break;
                case ChainColumnIndex:
                    SetOrderChain(to);
                    break;
                case StartColumnIndex:
                    to.OrderDraft.Start = tpStart.UTCValue;
                    break;
                case EndColumnIndex:
                    to.OrderDraft.End = tpEnd.UTCValue;
                    break;
            }
        }

        /// <summary>
        /// Refreshes the flag choices for the contract and type. If the current flag is no longer
        /// offered, the first item is taken; with no items, the flag is left unchanged.
        /// </summary>
        private void UpdateOrderFlag(TurboOrder order)
        {
            orderFlagsCombo.UpdateAssetClass(order.OrderDraft.Contract, order.OrderDraft.Type);
            if (orderFlagsCombo.Items.Count > 0 && !orderFlagsCombo.Items.Contains(order.OrderDraft.Flags))
                order.OrderDraft.Flags = (OrderFlags)orderFlagsCombo.Items[0];
        }

        /// <summary>
        /// Market is excluded while the row's chain starts with the OCO prefix, and allowed again
        /// for any other row. This runs before the type combo is filled.
        /// </summary>
        private void UpdateAvailableTypes(TurboOrder order)
        {
            if (order.Chain.StartsWith(OCOPrefix))
            {
                if (!_excludeOrderTypes.Contains(OrderType.Market))
                    _excludeOrderTypes.Add(OrderType.Market);
            }
            else if (_excludeOrderTypes.Contains(OrderType.Market))
                _excludeOrderTypes.Remove(OrderType.Market);
        }

        /// <summary>
        /// Input is upper-cased, so "oso2" becomes "OSO2". Chained Market orders become Limit.
        /// Invalid text sets both the combo and the row back to "None".
        /// </summary>
        private void SetOrderChain(TurboOrder order)
        {
            string text = cbChain.Text.ToUpper();
            if (IsValidChain(text))
            {
                order.Chain = text;
                if (order.OrderDraft.Type == OrderType.Market)
                    order.OrderDraft.Type = OrderType.Limit;
            }
            else cbChain.Text = order.Chain = "None";
        }

        /// <summary>
        /// "OCO7" passes. "OCO" alone fails, because an empty suffix does not parse. "OSO-1"
        /// passes, because int.TryParse accepts a leading sign.
        /// </summary>
        private bool IsValidChain(string chain)
        {
            int id;
            if (chain.StartsWith(OCOPrefix) && int.TryParse(chain.Substring(OCOPrefix.Length), out id)) return true;
            if (chain.StartsWith(OSOPrefix) && int.TryParse(chain.Substring(OSOPrefix.Length), out id)) return true;
            return false;
        }

        /// <summary>
        /// Without a contract or quote, both prices become 0. Otherwise both take the last price.
        /// </summary>
        private void SetPriceFromContract(TurboOrder order)
        {
            if (order.OrderDraft.Contract == null || order.OrderDraft.Contract.CurrentPrice == null)
                order.OrderDraft.Price = order.OrderDraft.Price2 = 0;
            else order.OrderDraft.Price = order.OrderDraft.Price2 = order.OrderDraft.Contract.CurrentPrice.LastPrice;
        }

        /// <summary>
        /// Loads the row's draft into the column's editor. Setting showEditor false keeps the cell
        /// closed, for example when a column does not apply to the order type. useTextFromSubItem
        /// is cleared at the end, so the values set here are what the editor shows.
        /// </summary>
        private void _ListView_OnShowEditor(ListViewItem listItem, int subItemIndex, Control editor, ref bool showEditor,
            ref bool useTextFromSubItem)
        {
            TurboOrder to = ListView.List[listItem.Index];
            if (to.OrderDraft == null)
            {
                showEditor = false;
                return;
            }
            switch (subItemIndex)
            {
                case AccountColumnIndex:
                    // An allocation block takes precedence over a single account when the combo is
                    // preselected.
                    if (to.OrderDraft.AllocationBlock != null)
                        accountCombo.SelectedValue = new AccountOrBlock(to.OrderDraft.AllocationBlock);
                    else if (to.OrderDraft.Account != null)
                        accountCombo.SelectedValue = new AccountOrBlock(to.OrderDraft.Account);
                    break;
                case SideColumnIndex:
                    orderSideCombo.UpdateAssetClass(AssetClassConditions.GetPolicy(to == null || to.OrderDraft == null ? null : to.OrderDraft.Contract));
                    orderSideCombo.SelectedValue = to.OrderDraft.Side;
                    break;
                case QtyColumnIndex:
                    // The quantity choices come from the globally selected account's minimum
                    // quantity for this draft.
                    quantityEditor.Fill(Hub.Instance.SelectedAccount.Value.GetMinQty(to.OrderDraft));
                    quantityEditor.Value = to.OrderDraft.Quantity;
                    quantityEditor.CheckItems();
                    break;
                case SymbolColumnIndex:
                    contractCombo.SelectedValue = to.OrderDraft.Contract;
                    break;
                case TypeColumnIndex:
                    UpdateAvailableTypes(to);
                    orderTypeCombo.UpdateAssetClass(to.OrderDraft.Contract, _excludeOrderTypes.ToArray());
                    orderTypeCombo.SelectedValue = to.OrderDraft.Type;
                    break;
                case DeltaColumnIndex:
                    // The type test also fails for a null contract, so the delta cell stays closed
                    // without one.
                    if (to.OrderDraft.Contract is Contract)
                    {
                        switch (to.OrderDraft.Type)
                        {
                            case OrderType.TrailingStop:
                            case OrderType.TrailingStopLimit:
                                {
                                    // The shown delta is the stored delta plus one tick. With
                                    // delta 0.5 and tick 0.25, the editor starts at 0.75 and
                                    // cannot go below 0.25.
                                    var delta = to.OrderDraft.ExtData is TrailingStopData ? (to.OrderDraft.ExtData as TrailingStopData).Delta : 0;
                                    delta += to.OrderDraft.Contract.TickSize;
                                    priceEditBox3.setParameters(to.OrderDraft.Contract.PriceFormat, to.OrderDraft.Contract.PriceMultiplier, to.OrderDraft.Contract.TickSize, delta);
                                    priceEditBox3.MinValue = to.OrderDraft.Contract.TickSize;
                                }
                                break;
                            case OrderType.Iceberg:
                                {
                                    // The show volume defaults to 1 when no iceberg data exists.
                                    // The editor is set up with step 1 and minimum 1.
                                    var showVolume = to.OrderDraft.ExtData is IcebergData ? (to.OrderDraft.ExtData as IcebergData).ShowVolume : 1;
                                    priceEditBox3.setParameters(0, 0, 1, showVolume);
                                    priceEditBox3.MinValue = 1;
                                }
                                break;
                            default:
                                showEditor = false;
                                break;
                        }
                    }
                    else
                    {
                        showEditor = false;
                    }
                    break;
                case FlagsColumnIndex:
                    orderFlagsCombo.UpdateAssetClass(to.OrderDraft.Contract, to.OrderDraft.Type);
                    orderFlagsCombo.SelectedValue = to.OrderDraft.Flags;
                    break;
                case Price1ColumnIndex:
                    // The price cells open only when the contract is set and the type uses at
                    // least one price, or two prices for the second cell.
                    if (to.OrderDraft.Contract != null && OrderDraft.GetPriceCount(to.OrderDraft.Type) > 0)
                        priceEditBox1.setParameters(to.OrderDraft.Contract.PriceFormat, to.OrderDraft.Contract.PriceMultiplier,
                            to.OrderDraft.Contract.TickSize,
                            to.OrderDraft.Price);
                    else showEditor = false;
                    break;
                case Price2ColumnIndex:
                    if (to.OrderDraft.Contract != null && OrderDraft.GetPriceCount(to.OrderDraft.Type) > 1)
                        priceEditBox2.setParameters(to.OrderDraft.Contract.PriceFormat, to.OrderDraft.Contract.PriceMultiplier,
                            to.OrderDraft.Contract.TickSize,
                            to.OrderDraft.Price2);
                    else showEditor = false;
                    break;
                case ChainColumnIndex:
                    cbChain.Text = to.Chain;
                    break;
                case StartColumnIndex:
                    tpStart.UTCValue = to.OrderDraft.Start;
                    break;
                case EndColumnIndex:
                    tpEnd.UTCValue = to.OrderDraft.End;
                    // The end picker cannot be set before the row's start.
                    tpEnd.UTCMinimumTime = to.OrderDraft.Start;
                    break;
            }
            useTextFromSubItem = false;
        }

        /// <summary>
        /// Closes the editor and removes the selected row from both lists.
        /// </summary>
        private void actDelete_Click(object sender, EventArgs e)
        {
            ListView.HideEditor(false);
            RemoveOrder(ListView.SelectedObject);
        }

        private void actClear_Click(object sender, EventArgs e)
        {
            // The prompt appears only when the confirmation alert is enabled; answering No leaves
            // the rows unchanged.
            if (Global.GlobalConfig.Alerts.ConfirmationClearTurbo)
                if (MessageBox.Show("Are you sure you want to clear all orders?", "Warning!", MessageBoxButtons.YesNo) ==
                    DialogResult.No) return;
            ListView.HideEditor(false);
            ListView.List.Clear();
            TurboOrders.Clear();
        }

        /// <summary>
        /// Sends every checked, ready row whose chain is complete, after one confirmation. In AB
        /// mode, rows are merged first, and the count in the confirmation is the number of merged
        /// orders.
        /// </summary>
        private void actSubmitAll_Click(object sender, EventArgs e)
        {
            ListView.HideEditor(false);
            List<TurboOrder> lst = GetOrdersToSend(-1);
            List<TurboOrder> lstPost = lst;
            if (lst.Count == 0)
            {
                MessageDialog.AlertLocalized(FindForm(), "Please check orders to submit"); return;
            }
            if (_sendABOrders)
                lstPost = GroupABOrders(lst);
            if (!MessageDialog.Confirm(FindForm(), ref Global.GlobalConfig.Alerts.ConfirmationOrder, Resources.Localize("Submit {0} orders?", lstPost.Count.ToString()), Resources.Localize("Confirmation"), true)) return;
            //发送操作
            List<string> chainSent = new List<string>();
            List<TurboOrder> sentOrders = new List<TurboOrder>();
            // Unchained orders are sent one by one. Each chain is sent once, on its first member,
            // using the already merged list with no further confirmation or grouping.
            foreach (TurboOrder to in lstPost)
            {
                if (to.Chain == "None")
                {
                    to.OrderDraft.Comments = "Turbo";
                    if (Hub.SendOrder(to.OrderDraft, false) != null) sentOrders.Add(to);
                }
                else
                {
                    if (!chainSent.Contains(to.Chain))
                    {
                        var sentChain = SendChain(to, lstPost, false, false);
                        if (sentChain != null) sentOrders.AddRange(sentChain);
                        chainSent.Add(to.Chain);
                    }
                }
            }
            //从列表删除       
            foreach (TurboOrder to in lst)
                if (_sendABOrders ? sentOrders.Exists(s => s.ABGroupID == to.ABGroupID) : sentOrders.Contains(to))
                    RemoveOrder(to);
        }

        /// <summary>
        /// Walks the rows in order and starts a new merged order at each change of ABGroupID, so
        /// only consecutive rows merge. For example, A qty 10, B qty 5 and C qty 5 in group 0
        /// become one order of 20 with block A 10, B 5, C 5.
        /// </summary>
        private List<TurboOrder> GroupABOrders(IEnumerable<TurboOrder> lst)
        {
            FindABGroups();
            var returnList = new List<TurboOrder>();
            TurboOrder lastOrder = null;
            TurboOrder lastCompositeOrder = null;
            foreach (TurboOrder o in lst)
            {
                if (lastCompositeOrder == null || lastOrder.ABGroupID != o.ABGroupID)
                {
                    lastCompositeOrder = new TurboOrder();
                    // The source draft is saved to its stored form, then rebuilt into the merged
                    // order's draft.
                    o.SaveDraft();
                    o.StoredDraft.ToDraft(lastCompositeOrder.OrderDraft);
                    lastCompositeOrder.Chain = o.Chain;
                    lastCompositeOrder.ABGroupID = o.ABGroupID;
                    returnList.Add(lastCompositeOrder);
                }
                else
                {
                    // On the second row of a group, the single-account order becomes a block
                    // holding the first account and its quantity. Later rows add their own.
                    if (lastCompositeOrder.OrderDraft.AllocationBlock == null)
                    {
                        Account firstAccount = lastCompositeOrder.OrderDraft.Account;
                        var ab = new AllocationBlock(GetABName(lastCompositeOrder.OrderDraft), DefaultAllocationRule);
                        ab.Add(firstAccount, lastCompositeOrder.OrderDraft.Quantity);
                        Hub.SetAccount(lastCompositeOrder.OrderDraft, ab);
                    }
                    lastCompositeOrder.OrderDraft.AllocationBlock.Add(o.OrderDraft.Account, o.OrderDraft.Quantity);
                    lastCompositeOrder.OrderDraft.Quantity += o.OrderDraft.Quantity;
                }
                lastOrder = o;
            }
            return returnList;
        }

        /// <summary>
        /// Builds a block name such as "Turbo Sell" followed by the contract and type as strings.
        /// The flags are appended only when they are not None.
        /// </summary>
        private string GetABName(NewOrderDraft newOrderDraft)
        {
            return string.Format("Turbo {0} {1} {2} {3}", newOrderDraft.Side == OrderSide.Buy ? "Buy" : "Sell",
                newOrderDraft.Contract, newOrderDraft.Type,
                newOrderDraft.Flags == OrderFlags.None ? string.Empty : newOrderDraft.Flags.ToString());
        }

        /// <summary>
        /// Assigns ABGroupID in list order and does nothing while AB mode is off. A new group
        /// starts when a row differs from the previous one in symbol, times, flags, prices, side,
        /// type, account CH or account type. It also starts when either row is not ready, the row
        /// has a block, its account is already in the group, or its CH has no wash account.
        /// </summary>
        private void FindABGroups()
        {
            if (!_sendABOrders) return;
            TurboOrder lastOrder = null;
            int abid = 0;
            var usedAccounts = new List<Account>();
            foreach (TurboOrder to in ListView.List)
            {
                if (lastOrder == null ||
                    !to.IsReady ||
                    !lastOrder.IsReady ||
                    to.OrderDraft.Contract.Symbol != lastOrder.OrderDraft.Contract.Symbol ||
                    to.OrderDraft.End != lastOrder.OrderDraft.End ||
                    to.OrderDraft.Flags != lastOrder.OrderDraft.Flags ||
                    Math.Abs(to.OrderDraft.Price - lastOrder.OrderDraft.Price) > double.Epsilon ||
                    Math.Abs(to.OrderDraft.Price2 - lastOrder.OrderDraft.Price2) > double.Epsilon ||
                    to.OrderDraft.Side != lastOrder.OrderDraft.Side ||
                    to.OrderDraft.Start != lastOrder.OrderDraft.Start ||
                    to.OrderDraft.Type != lastOrder.OrderDraft.Type ||
                    to.OrderDraft.Account.CH != lastOrder.OrderDraft.Account.CH ||
                    to.OrderDraft.Account.Type != lastOrder.OrderDraft.Account.Type ||
                    to.OrderDraft.AllocationBlock != null ||
                    usedAccounts.IndexOf(to.OrderDraft.Account) > -1 ||
                    !HasCorrespondingWashAccount(to.OrderDraft.Account))
                {
                    // abid is raised before use and the ID is abid minus 1, so groups number from
                    // 0. Rows A, B, then C with another symbol get 0, 0, 1.
                    abid++;
                    usedAccounts.Clear();
                }
                usedAccounts.Add(to.OrderDraft.Account);
                to.ABGroupID = abid - 1;
                lastOrder = to;
            }
        }

        /// <summary>
        /// Accounts are matched to wash accounts by CH.ID. A null account never matches.
        /// </summary>
        private static bool HasCorrespondingWashAccount(Account account)
        {
            if (account == null) return false;
            foreach (var washAccount in TORLAFENClient.Global.WashAccounts)
                if (washAccount.CH.ID == account.CH.ID) return true;
            return false;
        }

        /// <summary>
        /// An abid of -1 takes every qualifying row; any other value restricts the result to that
        /// group.
        /// </summary>
        private List<TurboOrder> GetOrdersToSend(int abid)
        {
            var lst = new List<TurboOrder>();
            foreach (TurboOrder to in ListView.List)
                if (to.Checked && to.IsReady) //存在选中行
                    if (abid == -1 || to.ABGroupID == abid) //参与对敲
                        if (to.IsChainStatusOK) //链完整性检查
                            lst.Add(to);//加入未发送组
            return lst;
        }

        private void RemoveOrder(TurboOrder order)
        {
            TurboOrders.Remove(order);
            ListView.List.Remove(order);
        }

        /// <summary>
        /// Shared by the four quick actions, which are told apart by sender. actSMKT gives Sell and
        /// Market and leaves the price as it is. The limit actions take ask for buys and bid for
        /// sells, fall back to the last price, and raise a snapshot.
        /// </summary>
        private void actBLMT_Click(object sender, EventArgs e)
        {
            ListView.HideEditor(false);
            var newOrderDraft = ListView.SelectedObject.OrderDraft;
            newOrderDraft.Side = (sender == actBLMT || sender == actBMKT) ? OrderSide.Buy : OrderSide.Sell;
            newOrderDraft.Type = (sender == actBLMT || sender == actSLMT) ? OrderType.Limit : OrderType.Market;
            if (newOrderDraft.Type == OrderType.Limit && newOrderDraft.Contract != null && newOrderDraft.Contract.CurrentPrice != null)
            {
                if (newOrderDraft.Side == OrderSide.Buy) //价格设置为卖1价
                    newOrderDraft.Price = Math.Abs(newOrderDraft.Contract.CurrentPrice.AskPrice) > double.Epsilon ?
                        newOrderDraft.Contract.CurrentPrice.AskPrice : newOrderDraft.Contract.CurrentPrice.LastPrice;
                else //价格设置为买1价
                    newOrderDraft.Price = Math.Abs(newOrderDraft.Contract.CurrentPrice.BidPrice) > double.Epsilon ?
                        newOrderDraft.Contract.CurrentPrice.BidPrice : newOrderDraft.Contract.CurrentPrice.LastPrice;
                RaiseSnapshot(newOrderDraft.Contract);
            }
            ListView.List.Changed(ListView.SelectedObject);
        }

        private void RaiseSnapshot(Contract contract)
        {
            _raiseSnapshotEvent.Raise(contract);
        }

        /// <summary>
        /// Reads one order per line in the form checked;draft CSV;chain. It clears existing rows
        /// first and stops if any remain, for example when the clear confirmation was declined.
        /// </summary>
        private void actLoad_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                try
                {
                    actClear.Execute();//先清空已有记录
                    if (ListView.List.Count > 0) return;
                    ListView.BeginUpdate();
                    _loadingOrders = true;
                    try
                    {
                        using (StreamReader sr = new StreamReader(openFileDialog.FileName, false))
                        {
                            string fileContent = sr.ReadToEnd();
                            sr.Close();
                            // Carriage returns are dropped and blank lines skipped. Lines not
                            // starting with "true;" or "false;", in any case, are ignored.
                            string[] lines = fileContent.Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string line in lines)
                            {
                                // for each valid record
                                string strChecked = null;
                                if (line.Trim().ToLower().StartsWith("true;"))
                                    strChecked = "true";
                                if (line.Trim().ToLower().StartsWith("false;"))
                                    strChecked = "false";
                                if (strChecked != null)
                                {
                                    string lineInfo = line;
                                    // The text after the last semicolon is taken as the chain. If
                                    // it is not a valid chain or "NONE", it stays part of the CSV
                                    // and the chain becomes "None".
                                    string chain = lineInfo.Substring(lineInfo.LastIndexOf(';')).TrimStart(';').ToUpper();
                                    bool noneChain = chain == "None".ToUpper();
                                    if (IsValidChain(chain) || noneChain)  //校验链是否合法
                                    {
                                        lineInfo = lineInfo.Substring(0, lineInfo.LastIndexOf(';'));
                                        if (noneChain) chain = "None";
                                    }
                                    else chain = "None";
                                    TurboOrder to = new TurboOrder();
                                    to.StoredDraft = OrderDraftSerializable.DeserializeFromCSV(lineInfo.Substring(strChecked.Length + 1));
                                    to.Chain = chain;
                                    // Rows are kept only with a draft of at most 100 lots and an
                                    // account or block. 100 is also the quantity editor's maximum.
                                    if (to.OrderDraft != null && to.OrderDraft.Quantity <= 100)
                                    {
                                        if (to.OrderDraft.Account != null || to.OrderDraft.AllocationBlock != null)
                                        {
                                            to.Checked = bool.Parse(strChecked);
                                            TurboOrders.Add(to);
                                            ListView.List.Add(to);
                                            to.Resolve(delegate(TurboOrder thisTO)
                                            {
                                                ListView.List.Changed(thisTO);
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        ListView.EndUpdate();
                        _loadingOrders = false;
                        AfterListChanged();
                    }
                }
                catch
                {
                    MessageDialog.AlertLocalized(FindForm(), "Action failed. Cannot access file: {0}.", openFileDialog.FileName);
                }
        }

        /// <summary>
        /// Refreshes each stored draft, then writes one line per row in the order of the list view.
        /// bool writes "True" or "False", which the loader accepts because it lower-cases the line.
        /// </summary>
        private void actSave_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                try
                {
                    using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false))
                    {
                        foreach (TurboOrder to in ListView.List)
                        {
                            to.SaveDraft();
                            sw.WriteLine("{0};{1};{2}", to.Checked, OrderDraftSerializable.SerializeToCSV(to.StoredDraft), to.Chain);
                        }
                        sw.Close();
                    }
                }
                catch
                {
                    MessageDialog.AlertLocalized(FindForm(), "Action failed. Cannot access file: {0}.", saveFileDialog.FileName);
                }
        }

        void _ListView_OnAddNewRow()
        {
            AddOrder();
        }

        /// <summary>
        /// Switching mode regroups the rows, updates the row colorer, and recomputes chain status,
        /// since chain counts depend on merging.
        /// </summary>
        private void actABMode_Click(object sender, EventArgs e)
        {
            _sendABOrders = !_sendABOrders;
            FindABGroups();
            var colorer = ListView.ColumnView.DefaultColumn.Style.Colorer as TurboOrderColorer;
            if (colorer != null) colorer.ABMode = _sendABOrders;
            SetChainStatus();
            ListView.RefreshList();
        }

        /// <summary>
        /// Builds a block from two or more selected rows, named after the first row. Later rows
        /// join only with the first account's CH name and type and an unused Spec. Rows on accounts
        /// A and B of the same CH and type give a block of both; a row with another CH is left out.
        /// </summary>
        private void actCreateAB_Click(object sender, EventArgs e)
        {
            if (ListView.SelectedIndices.Count > 1)
            {
                AllocationBlock ab = null;
                foreach (int pos in ListView.SelectedIndices)
                {
                    var currentOrder = ListView.List[pos];
                    if (ab == null) ab = new AllocationBlock(GetABName(currentOrder.OrderDraft), DefaultAllocationRule);
                    Account account = currentOrder.OrderDraft.Account;
                    if (ab.Items.Count == 0 ||
                        (account.CH.Name == ab.Items.First.Account.CH.Name && account.Type == ab.Items.First.Account.Type && ab.Items[account.Spec] == null))
                        ab.Add(account, currentOrder.OrderDraft.Quantity);
                }
                AllocationBlocksDialog.Execute(ab);
            }
            else
            {
                MessageDialog.AlertLocalized(FindForm(), "Please select two or more orders");
            }
        }

        /// <summary>
        /// Shows the chosen rule's localized name as the action's text.
        /// </summary>
        private void actDefaultRule_CaseClick(Action sender, object Case)
        {
            actDefaultRule.Text = Resources.Localize(Case);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Detaches this panel's handlers from the list and the action list as well as disposing
        /// components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                ListView.List.ListChanged -= new ListEvent<TurboOrder>(List_ListChanged);
                actionList.Update -= new EventHandler(actionList_Update);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates the editors and actions and wires their events. The four quick-order actions all
        /// use actBLMT_Click, and the editors are added as child controls above the list view.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TurboOrderPanel));
            this.contractCombo = new ContractLookup();
            this.priceEditBox1 = new PriceEditBox();
            this.priceEditBox2 = new PriceEditBox();
            this.quantityEditor = new QuantityEditor();
            this.groupOrders = new ActionGroup();
            this.actNewOrder = new Action();
            this.actTransmit = new Action();
            this.actBLMT = new Action();
            this.actBMKT = new Action();
            this.actSLMT = new Action();
            this.actSMKT = new Action();
            this.groupManagement = new ActionGroup();
            this.actSubmitAll = new Action();
            this.actDelete = new Action();
            this.actClear = new Action();
            this.actABMode = new Action();
            this.actCreateAB = new Action();
            this.accountCombo = new AccountOrBlockCombo();
            this.orderSideCombo = new OrderSideCombo();
            this.orderTypeCombo = new OrderTypeCombo();
            this.groupFile = new ActionGroup();
            this.actLoad = new Action();
            this.actSave = new Action();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.orderFlagsCombo = new OrderFlagsCombo();
            this.tpStart = new TimePicker();
            this.tpEnd = new TimePicker();
            this.groupAB = new ActionGroup();
            this.actDefaultRule = new Action();
            this.priceEditBox3 = new PriceEditBox();
            this.cbChain = new ComboBox();
            ((ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.Activation = ItemActivation.OneClick;
            this.ListView.AllowColumnReorder = false;
            this.ListView.CheckBoxes = true;
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.TabStop = false;
            this.ListView.OnShowEditor += new EditableListView<TurboOrder, TurboOrderList>.OnShowEditorEvent(this._ListView_OnShowEditor);
            this.ListView.OnHideEditor += new EditableListView<TurboOrder, TurboOrderList>.OnHideEditorEvent(this._ListView_OnHideEditor);
            this.ListView.OnAddNewRow += new EditableListView<TurboOrder, TurboOrderList>.OnAddNewRowEvent(this._ListView_OnAddNewRow);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupOrders);
            this.actionList.ActionGroups.Add(this.groupManagement);
            this.actionList.ActionGroups.Add(this.groupFile);
            this.actionList.ActionGroups.Add(this.groupAB);
            this.actionList.Update += new EventHandler(this.actionList_Update);
            // 
            // contractCombo
            // 
            this.contractCombo.BackColor = Color.Transparent;
            resources.ApplyResources(this.contractCombo, "contractCombo");
            this.contractCombo.Name = "contractCombo";
            // 
            // priceEditBox1
            // 
            this.priceEditBox1.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(this.priceEditBox1, "priceEditBox1");
            this.priceEditBox1.MaxValue = 1000000000D;
            this.priceEditBox1.MinValue = -1000000D;
            this.priceEditBox1.Name = "priceEditBox1";
            this.priceEditBox1.Price = 0D;
            // 
            // priceEditBox2
            // 
            this.priceEditBox2.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(this.priceEditBox2, "priceEditBox2");
            this.priceEditBox2.MaxValue = 1000000000D;
            this.priceEditBox2.MinValue = -1000000D;
            this.priceEditBox2.Name = "priceEditBox2";
            this.priceEditBox2.Price = 0D;
            // 
            // quantityEditor
            // 
            this.quantityEditor.FormattingEnabled = true;
            resources.ApplyResources(this.quantityEditor, "quantityEditor");
            this.quantityEditor.MaxValue = 100;
            this.quantityEditor.Name = "quantityEditor";
            this.quantityEditor.Value = 0;
            // 
            // groupOrders
            // 
            this.groupOrders.Actions.AddRange(new Action[] {
            this.actNewOrder,
            this.actTransmit,
            this.actBLMT,
            this.actBMKT,
            this.actSLMT,
            this.actSMKT});
            this.groupOrders.Name = "groupOrders";
            resources.ApplyResources(this.groupOrders, "groupOrders");
            // 
            // actNewOrder
            // 
            this.actNewOrder.Name = "actNewOrder";
            resources.ApplyResources(this.actNewOrder, "actNewOrder");
            this.actNewOrder.Click += new EventHandler(this.actNewOrder_Click);
            // 
            // actTransmit
            // 
            this.actTransmit.Name = "actTransmit";
            resources.ApplyResources(this.actTransmit, "actTransmit");
            this.actTransmit.Click += new EventHandler(this.actTransmit_Click);
            // 
            // actBLMT
            // 
            this.actBLMT.Name = "actBLMT";
            resources.ApplyResources(this.actBLMT, "actBLMT");
            this.actBLMT.Click += new EventHandler(this.actBLMT_Click);
            // 
            // actBMKT
            // 
            this.actBMKT.Name = "actBMKT";
            resources.ApplyResources(this.actBMKT, "actBMKT");
            this.actBMKT.Click += new EventHandler(this.actBLMT_Click);
            // 
            // actSLMT
            // 
            this.actSLMT.Name = "actSLMT";
            resources.ApplyResources(this.actSLMT, "actSLMT");
            this.actSLMT.Click += new EventHandler(this.actBLMT_Click);
            // 
            // actSMKT
            // 
            this.actSMKT.Name = "actSMKT";
            resources.ApplyResources(this.actSMKT, "actSMKT");
            this.actSMKT.Click += new EventHandler(this.actBLMT_Click);
            // 
            // groupManagement
            // 
            this.groupManagement.Actions.AddRange(new Action[] {
            this.actSubmitAll,
            this.actDelete,
            this.actClear});
            this.groupManagement.Name = "groupManagement";
            resources.ApplyResources(this.groupManagement, "groupManagement");
            // 
            // actSubmitAll
            // 
            this.actSubmitAll.Name = "actSubmitAll";
            resources.ApplyResources(this.actSubmitAll, "actSubmitAll");
            this.actSubmitAll.Click += new EventHandler(this.actSubmitAll_Click);
            // 
            // actDelete
            // 
            this.actDelete.Name = "actDelete";
            resources.ApplyResources(this.actDelete, "actDelete");
            this.actDelete.Click += new EventHandler(this.actDelete_Click);
            // 
            // actClear
            // 
            this.actClear.Name = "actClear";
            resources.ApplyResources(this.actClear, "actClear");
            this.actClear.Click += new EventHandler(this.actClear_Click);
            // 
            // actABMode
            // 
            this.actABMode.Name = "actABMode";
            resources.ApplyResources(this.actABMode, "actABMode");
            this.actABMode.Click += new EventHandler(this.actABMode_Click);
            // 
            // actCreateAB
            // 
            this.actCreateAB.Name = "actCreateAB";
            resources.ApplyResources(this.actCreateAB, "actCreateAB");
            this.actCreateAB.Click += new EventHandler(this.actCreateAB_Click);
            // 
            // accountCombo
            // 
            this.accountCombo.DisabledBackColor = SystemColors.ButtonFace;
            this.accountCombo.DisabledForeColor = SystemColors.GrayText;
            this.accountCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.accountCombo.DropDownHeight = 150;
            this.accountCombo.FormattingEnabled = true;
            resources.ApplyResources(this.accountCombo, "accountCombo");
            this.accountCombo.Name = "accountCombo";
            this.accountCombo.SelectedValue = null;
            // 
            // orderSideCombo
            // 
            this.orderSideCombo.DisabledBackColor = SystemColors.ButtonFace;
            this.orderSideCombo.DisabledForeColor = SystemColors.GrayText;
            this.orderSideCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.orderSideCombo.DropDownHeight = 150;
            this.orderSideCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.orderSideCombo.FormattingEnabled = true;
            resources.ApplyResources(this.orderSideCombo, "orderSideCombo");
            this.orderSideCombo.Name = "orderSideCombo";
            this.orderSideCombo.SelectedValue = OrderSide.Buy;
            // 
            // orderTypeCombo
            // 
            this.orderTypeCombo.DisabledBackColor = SystemColors.ButtonFace;
            this.orderTypeCombo.DisabledForeColor = SystemColors.GrayText;
            this.orderTypeCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.orderTypeCombo.DropDownHeight = 150;
            this.orderTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.orderTypeCombo.FormattingEnabled = true;
            resources.ApplyResources(this.orderTypeCombo, "orderTypeCombo");
            this.orderTypeCombo.Name = "orderTypeCombo";
            this.orderTypeCombo.SelectedValue = OrderType.Market;
            // 
            // groupFile
            // 
            this.groupFile.Actions.AddRange(new Action[] {
            this.actLoad,
            this.actSave});
            this.groupFile.Name = "groupFile";
            resources.ApplyResources(this.groupFile, "groupFile");
            // 
            // actLoad
            // 
            this.actLoad.Image = ((Image)(resources.GetObject("actLoad.Image")));
            this.actLoad.Name = "actLoad";
            resources.ApplyResources(this.actLoad, "actLoad");
            this.actLoad.Click += new EventHandler(this.actLoad_Click);
            // 
            // actSave
            // 
            this.actSave.Image = ((Image)(resources.GetObject("actSave.Image")));
            this.actSave.Name = "actSave";
            resources.ApplyResources(this.actSave, "actSave");
            this.actSave.Click += new EventHandler(this.actSave_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "csv";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "csv";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // orderFlagsCombo
            // 
            this.orderFlagsCombo.DisabledBackColor = SystemColors.ButtonFace;
            this.orderFlagsCombo.DisabledForeColor = SystemColors.GrayText;
            this.orderFlagsCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.orderFlagsCombo.DropDownHeight = 150;
            this.orderFlagsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.orderFlagsCombo.FormattingEnabled = true;
            resources.ApplyResources(this.orderFlagsCombo, "orderFlagsCombo");
            this.orderFlagsCombo.Name = "orderFlagsCombo";
            this.orderFlagsCombo.SelectedValue = OrderFlags.None;
            // 
            // tpStart
            // 
            this.tpStart.CancelMode = false;
            resources.ApplyResources(this.tpStart, "tpStart");
            this.tpStart.MaximumSize = new Size(284, 20);
            this.tpStart.MinimumSize = new Size(135, 20);
            this.tpStart.MinimumTime = new DateTime(1753, 1, 1, 12, 0, 0, 0);
            this.tpStart.Name = "tpStart";
            this.tpStart.RelatedValue = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.ShowDate = false;
            this.tpStart.UTCMinimumTime = new DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpStart.UTCValue = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.Value = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            // 
            // tpEnd
            // 
            this.tpEnd.CancelMode = true;
            resources.ApplyResources(this.tpEnd, "tpEnd");
            this.tpEnd.MaximumSize = new Size(284, 20);
            this.tpEnd.MinimumSize = new Size(135, 20);
            this.tpEnd.MinimumTime = new DateTime(1753, 1, 1, 12, 0, 0, 0);
            this.tpEnd.Name = "tpEnd";
            this.tpEnd.RelatedValue = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.ShowDate = false;
            this.tpEnd.UTCMinimumTime = new DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpEnd.UTCValue = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.Value = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            // 
            // groupAB
            // 
            this.groupAB.Actions.AddRange(new Action[] {
            this.actABMode,
            this.actDefaultRule,
            this.actCreateAB});
            this.groupAB.Name = "groupAB";
            resources.ApplyResources(this.groupAB, "groupAB");
            // 
            // actDefaultRule
            // 
            this.actDefaultRule.HasCases = true;
            this.actDefaultRule.Name = "actDefaultRule";
            resources.ApplyResources(this.actDefaultRule, "actDefaultRule");
            this.actDefaultRule.CaseClick += new CaseEventHandler(this.actDefaultRule_CaseClick);
            // 
            // priceEditBox3
            // 
            this.priceEditBox3.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(this.priceEditBox3, "priceEditBox3");
            this.priceEditBox3.MaxValue = 1000000000D;
            this.priceEditBox3.MinValue = -1000000D;
            this.priceEditBox3.Name = "priceEditBox3";
            this.priceEditBox3.Price = 0D;
            // 
            // cbChain
            // 
            this.cbChain.FormattingEnabled = true;
            this.cbChain.Items.AddRange(new object[] {
            resources.GetString("cbChain.Items"),
            resources.GetString("cbChain.Items1"),
            resources.GetString("cbChain.Items2"),
            resources.GetString("cbChain.Items3"),
            resources.GetString("cbChain.Items4"),
            resources.GetString("cbChain.Items5"),
            resources.GetString("cbChain.Items6"),
            resources.GetString("cbChain.Items7"),
            resources.GetString("cbChain.Items8"),
            resources.GetString("cbChain.Items9"),
            resources.GetString("cbChain.Items10")});
            resources.ApplyResources(this.cbChain, "cbChain");
            this.cbChain.Name = "cbChain";
            // 
            // TurboOrderPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cbChain);
            this.Controls.Add(this.priceEditBox3);
            this.Controls.Add(this.tpEnd);
            this.Controls.Add(this.tpStart);
            this.Controls.Add(this.orderFlagsCombo);
            this.Controls.Add(this.orderTypeCombo);
            this.Controls.Add(this.orderSideCombo);
            this.Controls.Add(this.accountCombo);
            this.Controls.Add(this.quantityEditor);
            this.Controls.Add(this.priceEditBox2);
            this.Controls.Add(this.priceEditBox1);
            this.Controls.Add(this.contractCombo);
            this.Name = "TurboOrderPanel";
            this.Controls.SetChildIndex(this.ListView, 0);
            this.Controls.SetChildIndex(this.contractCombo, 0);
            this.Controls.SetChildIndex(this.priceEditBox1, 0);
            this.Controls.SetChildIndex(this.priceEditBox2, 0);
            this.Controls.SetChildIndex(this.quantityEditor, 0);
            this.Controls.SetChildIndex(this.accountCombo, 0);
            this.Controls.SetChildIndex(this.orderSideCombo, 0);
            this.Controls.SetChildIndex(this.orderTypeCombo, 0);
            this.Controls.SetChildIndex(this.orderFlagsCombo, 0);
            this.Controls.SetChildIndex(this.tpStart, 0);
            this.Controls.SetChildIndex(this.tpEnd, 0);
            this.Controls.SetChildIndex(this.priceEditBox3, 0);
            this.Controls.SetChildIndex(this.cbChain, 0);
            ((ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

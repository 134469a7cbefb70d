using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.Strategy;

namespace TORLAFEN.API.UI {

        [BusinessPanel("Trade Console", MultipleMode = MultipleMode.Yes)]
    public class TradeConsolePanel : qvTradeConsolePanel {
                readonly PriceEditBox _priceEditor   = new TORLAFEN.API.UI.Controls.PriceEditBox(); 
                readonly KiloNumberEditor _quantityEditor = new KiloNumberEditor();
        readonly StrategyUIHost _strategyHost = new StrategyUIHost();
        public TradeConsolePanel() {
            InitializeComponent();
            AssignActionImages();
            this.ListView.MouseClick += OnClick;
            _strategyHost.AssignAction(actStrategy);
            ListView.OnHideEditor += ListView_OnHideEditor;
            ListView.OnShowEditor += ListView_OnShowEditor;
            this.ListView.AssignEditor("Net Pos", _quantityEditor);
            this.ListView.AssignEditor("TakeProfit", _priceEditor);
            this.ListView.AssignEditor("StopLoss", _priceEditor);
        }

        [XmlSerializable]
        public List<String> StoredContracts {
            get { return ListView.List.Symbols; }
            set { }
        }

        [XmlSerializable]
        public TradeConsoleOptions Options {
            get { return ListView.List.Options; }
            set { ListView.List.Options = value; }
        }

        private bool InStrategy {
            get {
                bool stratBtnIsChecked = actStrategy.Checked && actStrategy.Enabled;
                IOrderStrategy strategy = _strategyHost.CustomStrategy;
                bool productsSelected = strategy != null && strategy.Quantity > 0;
                return stratBtnIsChecked && productsSelected;
            }
        }

        private void AssignActionImages() {
            actAdd.Image = TORLAFEN.API.UI.Properties.Resources.Add;
            actRemove.Image = TORLAFEN.API.UI.Properties.Resources.Remove;
            actRollBackward.Image = TORLAFEN.API.UI.Properties.Resources.RollBackward;
            actRollForward.Image = TORLAFEN.API.UI.Properties.Resources.RollForward;            
            actSettings.Image = TORLAFEN.API.UI.Properties.Resources.Config;
            actDOM.Image = TORLAFEN.API.UI.Properties.Resources.DOM;
            actChart.Image = TORLAFEN.API.UI.Properties.Resources.Chart_Dot;
            actStrategy.Image = TORLAFEN.API.UI.Properties.Resources.Thumbs_Up;
        }

        protected override void OnShow() {
            base.OnShow();
            this._strategyHost.ReloadStrategies();
            TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
            if (TORLAFENClient.Global.CompleteConnected) {
                ListView.List.EnsureLoaded();
            }
        }

        protected override void OnHide() {
            TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            
            base.OnHide();
        }

        private void Global_OnLoginComplete() {
            this._strategyHost.ReloadStrategies();
        }

        struct EditExitLevel 
		{
        	public readonly double? OriginalPrice;
        	public readonly PositionState PositionState;
        	public readonly bool TakeProfit;
        	
        	public EditExitLevel(PositionState PositionState, bool TakeProfit)
        	{
        		this.PositionState = PositionState;
        		this.TakeProfit = TakeProfit;
        		this.OriginalPrice = null;
        	}
        	
        	public EditExitLevel(PositionState PositionState, bool TakeProfit, double OriginalPrice) 
        		: this(PositionState, TakeProfit)
        	{
        		this.OriginalPrice = OriginalPrice;
        	}
        }
        
        private void ModifyPosition(PositionState state, Point editorLocation, bool inPlace) {
            int totalMaxQty = Hub.Instance.MaxOrderQty;
            int totalMinQty = -Hub.Instance.MaxOrderQty;
            IPositionWrapper position = state.Position;
            if (AssetClassConditions.GetAssetClass(position) == AssetClass.Forex) {
                if (position.Net.Volume < 0) {
                    totalMaxQty = 0;
                } else if (position.Net.Volume > 0) {
                    totalMinQty = 0;
                }
            }
  

            int minQty = position.Account.MinQty;
            if (InStrategy) {
                minQty = _strategyHost.StrategyQty;
            }

            if (inPlace) {
                _quantityEditor.Minimum = totalMinQty;
                _quantityEditor.Maximum = totalMaxQty;
                _quantityEditor.Value = position.Net.Volume;
                _quantityEditor.Increment = minQty;
                this.ListView.ShowEditor();
            } 
            else {
                DOMQty domEditor = new TORLAFEN.UI.DOMQty(position.Net.Volume, state, minQty, totalMaxQty, totalMinQty);
                domEditor.Finished += QuantityEditor_Finished;
                AdjustEditor(domEditor, editorLocation);
                domEditor.Run();
            }   
        }
        
        private void ModifyPrice(PositionState state, Point editorLocation, bool takeProfit, bool inPlace) {
            var pos = state.Position;
            if (APITools.IsFlat(pos)) {
                return;
            }

            double price = takeProfit ? state.TakeProfit.Price : state.StopLoss.Price;
            if (double.IsInfinity(price) || double.IsNaN(price)) {
                price = 0.0;
            }
            
            var tickSize = pos.Contract.TickSize;

            switch (Options.ExitLevel) {
                case ExitLevelDisplayStyle.Price: {
                    price += pos.Contract.CurrentPrice.LastPrice;
                    break;
                }
                case ExitLevelDisplayStyle.Ticks: {
                    price /= tickSize;
                    tickSize = 1.0;
                    break;
                }
                case ExitLevelDisplayStyle.PnL: {
                    price *= pos.ContractSize * pos.Net.Volume;
                    tickSize *= Math.Abs(pos.ContractSize * pos.Net.Volume);
                    break;
                }
            }

            double minValue = double.MinValue;
            double maxValue = double.MaxValue;
            if (Options.ExitLevel != ExitLevelDisplayStyle.Price) {
                if (takeProfit) {
                    minValue = 0;
                } else {
                    maxValue = 0;
                }
            }

            if (inPlace) {
                _priceEditor.MinValue = minValue;
                _priceEditor.MaxValue = maxValue;
                _priceEditor.setParameters(pos.Contract.PriceFormat, pos.Contract.PriceMultiplier, tickSize, price);
                _priceEditor.Tag = new EditExitLevel(state, takeProfit, price);
                this.ListView.ShowEditor();
            } 
            else {
                PriceEditor priceEditor = new PriceEditor(price, 0, false, new EditExitLevel(state, takeProfit), tickSize, pos.Contract);
                priceEditor.MinValue = minValue;
                priceEditor.MaxValue = maxValue;
                priceEditor.OnFinished += PriceEditor_OnFinished;
                AdjustEditor(priceEditor, editorLocation);
                priceEditor.Run();
            }
        }
        
        private void OnClick(object sender, MouseEventArgs e) {
            PositionState state = ListView.SelectedObject;
            string column = this.ListView.GetEditableColumnAt(e.Location);
            if (state == null || column == null) {
                return;
            }
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
                bool inPlace = e.Button == MouseButtons.Left;
                if (column == "Net Pos") {
                    ModifyPosition(state, e.Location, inPlace);
                } 
                else if (column == "StopLoss" || column == "TakeProfit") {
                    ModifyPrice(state, e.Location, column == "TakeProfit", inPlace);
                }
            }
        }

        private void AdjustEditor(Form editorForm, Point location) {
            editorForm.TopMost = FindForm().TopMost;
            Point point = PointToScreen(location);
            editorForm.SetDesktopLocation(point.X, point.Y - editorForm.Height/2);
            editorForm.Bounds = TORLAFEN.UI.Tools.FitToScreen(editorForm.Bounds);
        }

        private NewOrderDraft CreateBracketMainOrder(PositionState state, int delta) {
            NewOrderDraft main = CreateDraft(state.Position, delta);
            main.Side = APITools.GetSide(state.Position, delta > 0);
            main.Type = OrderType.Market;
            return main;
        }

        private NewOrderDraft CreateBracketLimitOrder(PositionState state, int delta, double cur_price) {
            if (Tools.EqualDouble(cur_price, 0)) {
                return null;
            }
            NewOrderDraft limit = CreateDraft(state.Position, -delta);
            SetLimitOrderType(limit);
            double price = state.TakeProfit.Price;
            if (double.IsNaN(price) || double.IsInfinity(price) || !state.TakeProfit.Full) {
                price = Options.DefaultTakeProfit * state.Position.Contract.TickSize;
            }
            limit.Price = cur_price + ((limit.Side == OrderSide.Sell) ? 1 : -1) * price;
            return limit;
        }

        private NewOrderDraft CreateBracketStopOrder(PositionState state, int delta, double cur_price) {
            if (Tools.EqualDouble(cur_price, 0)) {
                return null;
            }
            
            NewOrderDraft stop = CreateDraft(state.Position, -delta);
            SetStopOrderType(stop, cur_price);
            double price = state.StopLoss.Price;
            if (double.IsNaN(price) || double.IsInfinity(price) || !state.StopLoss.Full) {
                price = -Options.DefaultStopLoss * state.Position.Contract.TickSize;
            }
            stop.Price = cur_price + ((stop.Side == OrderSide.Sell) ? 1 : -1) * price;
            return stop;
        }

        private void AssignBracketLegs(PositionState state, int delta, double cur_price, List<NewOrderDraft> linked) {
            if ((Options.AutoBracketLegs & AutoBracketLegs.Limit) != 0) {
                NewOrderDraft limit = CreateBracketLimitOrder(state, delta, cur_price);
                if (limit != null) {
                    linked.Add(limit);
                }
            }

            if ((Options.AutoBracketLegs & AutoBracketLegs.Stop) != 0) {
                NewOrderDraft stop = CreateBracketStopOrder(state, delta, cur_price);
                if (stop != null) {
                    linked.Add(stop);
                }
            }
        }
        
        private void ListView_OnShowEditor(ListViewItem listItem, int columnIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem) {
            string column = ListView.ColumnView.Columns[columnIndex].Title;
            if (TradeConsoleExtListView.EditableColumns.Contains(column)) {
                useTextFromSubItem = false;
            }
        }

        private void ListView_OnHideEditor(ListViewItem listItem, int columnIndex, Control editor) {
            PositionState state = ListView.List[listItem.Index];
            string column = ListView.ColumnView.Columns[columnIndex].Title;
            if (column == "Net Pos") {
                QuantityEditor_Finished((int?)this._quantityEditor.Value, state.Position.Net.Volume, state);
            } else if (column == "TakeProfit" || column == "StopLoss") {
                EditExitLevel props = (EditExitLevel)_priceEditor.Tag;
                PriceEditor_OnFinished(this._priceEditor.Price, props.OriginalPrice.Value, null, 0, _priceEditor.Tag);
                _priceEditor.Tag = null;
            }            
        }
           
		private void QuantityEditor_Finished(int? Qty, int OriginalQty, object Tag) {
            var state = Tag as PositionState;
            var pos = state.Position;
            if (pos != null && Qty != null && Qty != OriginalQty) {
                int delta = Qty.Value - OriginalQty;
                NewOrderDraft main = CreateBracketMainOrder(state, delta);
                if (InStrategy) {
                    if (Hub.Instance.ConfirmOrders("Strategy " + _strategyHost.CustomStrategy, main)) {
                        _strategyHost.CustomStrategy.Execute(main);
                    }
                    return;
                } 
                double curPrice = 0;
                if (pos.Contract.CurrentPrice != null) {
                    curPrice = pos.Contract.CurrentPrice.LastPrice;
                }
                var linked = new List<NewOrderDraft>();
                AssignBracketLegs(state, delta, curPrice, linked);
                if (linked.Count == 0) {
                    Hub.Instance.SendOrder(main);
                } else {
                    Hub.Instance.SendLinkedOrders(main, linked.ToArray());
                }
            }
        }

        private void SetStopOrderType(NewOrderDraft stop_order, double cur_price) {
            switch (Options.StopLevelOrderType) {
                case StopLevelOrderType.Stop: {
                    stop_order.Type = OrderType.Stop;
                    break;
                }
                case StopLevelOrderType.TrailingStop: {
                    stop_order.Type = OrderType.TrailingStopMarket;
                    stop_order.SetTSData(cur_price, Options.TrailingStopFactor);
                    break;
                }
            }
        }

        private void SetLimitOrderType(NewOrderDraft limit_order) {
            switch (Options.LimitLevelOrderType) {
                default: {
                    return;
                }
                case LimitLevelOrderType.Iceberg: {
                    limit_order.Type = OrderType.Iceberg;
                    limit_order.SetIcebergData(Options.IcebergVolume);
                    break;
                }
                case LimitLevelOrderType.Limit: {
                    limit_order.Type = OrderType.Limit;
                    break;
                }
                case LimitLevelOrderType.MIT: {
                    limit_order.Type = OrderType.MarketIfTouched;
                    break;
                }
            }
        }

        private NewOrderDraft CreateDraft(IPositionWrapper pos, int delta) {
            NewOrderDraft order = TORLAFENClient.Global.CreateDraft();
            order.Account = pos.Account.Account;
            order.Contract = pos.Contract;
            order.Quantity = Math.Abs(delta);
            order.Side = (delta > 0) ? OrderSide.Buy : OrderSide.Sell;
            order.Flags = Options.OrderFlags;
            order.Comments = "TC";
            return order;
        }

        private void PriceEditor_OnFinished(double? Price, double OriginalPrice, double? Price2, double OriginalPrice2, object Tag) {
            if (Price == null) {
                return;
            }
            EditExitLevel editor = (EditExitLevel)Tag;
            double currentPrice = editor.PositionState.Position.Contract.CurrentPrice.LastPrice;

            List<Order> workingOrders = new List<Order>(editor.TakeProfit ? editor.PositionState.TakeProfit.ExitOrders : editor.PositionState.StopLoss.ExitOrders);
            var delta = Price.Value - OriginalPrice; 
            switch (Options.ExitLevel) {
                case ExitLevelDisplayStyle.Ticks: {
                    delta *= editor.PositionState.Position.Contract.TickSize;
                    break;
                }
                case ExitLevelDisplayStyle.PnL: {
                    delta /= Math.Abs(editor.PositionState.Position.ContractSize * editor.PositionState.Position.Net.Volume);
                    break;
                }
            }
            delta = Math.Round(delta / editor.PositionState.Position.Contract.TickSize) * editor.PositionState.Position.Contract.TickSize;
                    
            int netVolume = editor.PositionState.Position.Net.Volume;
            int qtyNeeded = Math.Abs(netVolume);

            foreach (Order order in workingOrders) {
                bool isIncreasingOrder = (netVolume > 0) == order.IsBuySide;
                
                if (order.IsFinalState || order.IsMarketOrder) {
                    continue;
                }
            
                if (isIncreasingOrder) {
                    qtyNeeded += order.Quantity;
                    continue;
                }

                ModifyOrderDraft draft = TORLAFENClient.Global.CreateDraft(order);
                draft.Price += delta;
                Hub.Instance.SendOrder(draft);
                Hub.Instance.ModifyOrder(order, draft);
                
                qtyNeeded -= order.Quantity;
                if (qtyNeeded <= 0) {
                    break;
                }
            }
            
            if (qtyNeeded > 0) {
                NewOrderDraft draft = CreateDraft(editor.PositionState.Position, -netVolume);
                draft.Quantity = qtyNeeded;
                if (editor.TakeProfit) {
                    SetLimitOrderType(draft);
                } else {
                    SetStopOrderType(draft, currentPrice);
                }
                var calculatedPrice = draft.Side.IsBuySide() ? (currentPrice - delta) : (currentPrice + delta);
                draft.Price = Options.ExitLevel == ExitLevelDisplayStyle.Price ? Price.Value : calculatedPrice;
                Hub.Instance.SendOrder(draft);
            }
        }

        private void actSettings_Click(object sender, EventArgs e) {
            PropertyDialog.EditLocalized(Options, "Trade Console Settings");
        }

        private void actActiveOrders_Click(object sender, EventArgs e) {
            IPositionWrapper pos = ListView.SelectedObject.Position;
            var panel = new TORLAFEN.Trader.OpenedOrderListPanel();
            ViewManager.Manager.CreateContainer(panel).Popup(true);
            var filter = new TORLAFEN.UI.View.FilterDescription<AbstractOrderListItem>(pos.Account.Spec + " + " + pos.Contract.Symbol, "Symbol", null, pos.Contract.Symbol);
            filter.Add("Account", null, pos.Account.Spec);
            panel.FilterDescription = filter;
        }

        private void actCompletedOrders_Click(object sender, EventArgs e) {
            IPositionWrapper pos = ListView.SelectedObject.Position;
            var panel = new TORLAFEN.Trader.CompletedOrderListPanel();
            ViewManager.Manager.CreateContainer(panel).Popup(true);
            var filter = new TORLAFEN.UI.View.FilterDescription<AbstractOrderListItem>(pos.Account.Spec + " + " + pos.Contract.Symbol, "Symbol", null, pos.Contract.Symbol);
            filter.Add("Account", null, pos.Account.Spec);
            panel.FilterDescription = filter;
        }

        private void actDOM_Click(object sender, EventArgs e) {
            IPositionWrapper pos = ListView.SelectedObject.Position;
            var options = DomOptions.Get(pos.Contract.Symbol, false);
            var account = pos.Account;
            if (account != null) {
                options.StartupAccount = account.Spec;
            }
            options.StartupContract = pos.Contract.Symbol;
            DOMPanel.CreatePopup(options, false, false);
        }

        private void actChart_Click(object sender, EventArgs e) {
            var chart = ChartStub.CreateChart(ListView.SelectedObject.Position.Contract);
            if (chart != null) {
                chart.MenuBar = true;
            }
        }

        private void actionList_Update(object sender, EventArgs e) {
            var state = ListView.SelectedObject;
            bool isInstalled = state != null;
            bool isFutures = isInstalled && AssetClassConditions.GetAssetClass(state.Position.Contract) == AssetClass.Futures;
            bool isForex = isInstalled && AssetClassConditions.GetAssetClass(state.Position.Contract) == AssetClass.Forex;
            bool hasPosition = isInstalled && !APITools.IsFlat(state.Position);
            List<Order> workingOrders = GetWorkingOrders(state);
            bool isTradingEnabled = isInstalled && AssetClassConditions.IsTradingEnabledFor(state.Position.Contract);
            bool isConnected = TORLAFENClient.Global.CompleteConnected;

            actActiveOrders.Enabled = isInstalled;
            actCompletedOrders.Enabled = isInstalled;
            actDOM.Enabled = isInstalled;
            actChart.Enabled = isInstalled;
            actRemove.Enabled = isInstalled;
            actStrategy.Enabled = _strategyHost.StrategyEnabled && isInstalled && !isForex;
            actRollForward.Enabled = isFutures;
            actRollBackward.Enabled = isFutures;
            actExit.Enabled = isConnected && isTradingEnabled && (hasPosition || workingOrders.Count > 0);
            actCancelAll.Enabled = isConnected && workingOrders.Count > 0;
            actReverse.Enabled = isConnected && isTradingEnabled && hasPosition;
            actCancelStopLoss.Enabled = isInstalled && state.StopLoss.ExitOrders.Count > 0;
            actCancelTakeProfit.Enabled = isInstalled && state.TakeProfit.ExitOrders.Count > 0;
            actMoveDown.Enabled = isInstalled && this.ListView.SelectedIndices[this.ListView.SelectedIndices.Count - 1] < this.ListView.List.Count - 1;
            actMoveUp.Enabled = isInstalled && this.ListView.SelectedIndices[0] > 0;
        }

        private void _ListView_OnSelectedObjectChanged(PositionState value) {
            if (value != null) {
                Hub.Instance.SelectedContract.Value = value.Position.Contract;
                _strategyHost.Contract = value.Position.Contract;
            }
        }

        private void actAdd_Click(object sender, EventArgs e) {
            var contracts = new List<Contract>(ListView.List.Convert(item => item.Position.Contract));
            Contract c = MarketSelectionDialog.SelectContract(new SymbolLookupCriteria {ContractKinds = new List<ContractKind>(Enum<ContractKind>.GetValues().Filter(x => x < ContractKind.SpecifiedProductMarkers))}, contracts);
            if (c == null) {
                return;
            }
            ListView.List.AddContract(c);
        }

        private void actRemove_Click(object sender, EventArgs e) {
            if (ListView.SelectedObject.Position.Net.Volume == 0) {
                StoredContracts.Remove(ListView.SelectedObject.Position.Contract.Symbol);
                ListView.List.Remove(ListView.SelectedObject);
            }
        }

        private void actRollForward_Click(object sender, EventArgs e) {
            Roll(true, ListView.SelectedObject);
        }

        private void actRollBackward_Click(object sender, EventArgs e) {
            Roll(false, ListView.SelectedObject);
        }

        private void Roll(bool isForward, PositionState state) {
            if (state == null) {
                return;
            }

            int index = ListView.List.IndexOf(state);
            if (index < 0) {
                return;
            }

            RollContractTask.Roll(state.Position.Contract, isForward, delegate (RollContractTask task) {
                ReplaceRolledPosition(index, task);
            });
        }

        private void ReplaceRolledPosition(int index, RollContractTask task) {
            if (index < 0 || index >= ListView.List.Count) {
                return;
            }

            if (ListView.List[index].Position.Contract != (Contract)task.Contract || task.RolledContract == null) {
                return;
            }

            if (ListView.List.Find(state => state.Position.Contract == task.RolledContract) != null) {
                return;
            }

            ListView.List.RemoveAt(index);
            ListView.List.InsertContract(index, task.RolledContract);
            ListView.SelectItemFor(task.RolledContract);
        }

        private void actExit_Click(object sender, EventArgs e) {
            ExitAndCancel(ListView.SelectedObject);
        }

        private List<Order> GetWorkingOrders(PositionState state) {
            var result = new List<Order>();
            if (state != null) {
                result.AddRange(state.StopLoss.ExitOrders);
                result.AddRange(state.TakeProfit.ExitOrders);
            }
            return result;
        }

        private void ExitAndCancel(PositionState state) {
            if (state == null) {
                return;
            }

            List<Order> orders = GetWorkingOrders(state);
            if (APITools.IsFlat(state.Position) && orders.Count == 0) {
                return;
            }

            if (!DOMPanel.ConfirmExitAtMktandCxl(FindForm(), true)) {
                return;
            }
            
            new BasicExitStrategyEx(true).Execute(new StrategyContext(), state.Position);
        }

        private void actCancelAll_Click(object sender, EventArgs e) {
            CancelAll(ListView.SelectedObject);
        }

        private void actCancelTakeProfit_Click(object sender, EventArgs e) {
            PositionState state = ListView.SelectedObject;
            if (state != null) {
                CancelOrders(state.TakeProfit.ExitOrders, true);
            }
        }

        private void actCancelStopLoss_Click(object sender, EventArgs e) {
            PositionState state = ListView.SelectedObject;
            if (state != null) {
                CancelOrders(state.StopLoss.ExitOrders, true);
            }
        }

        private void CancelAll(PositionState state) {
            if (state != null) {
                CancelOrders(GetWorkingOrders(state), true);
            }
        }

        private void CancelOrders(List<Order> orders, bool usingStrategy) {
            if (orders == null || orders.Count == 0) {
                return;
            }

            if (!DOMPanel.Confirm(FindForm(), orders.Count)) {
                return;
            }
            
            foreach (var order in orders) {
                if (order.ReadOnly) {
                    continue;
                }

                if (usingStrategy) {
                    new CancelOrder("root").Execute(new StrategyContext(order));
                } else {
                    TORLAFENClient.Global.CancelOrder(order);
                }
            }
        }

        private void actReverse_Click(object sender, EventArgs e) {
            ReverseAndCancel(ListView.SelectedObject);
        }

        private void ReverseAndCancel(PositionState state) {
            if (state == null) {
                return;
            }

            if (APITools.IsFlat(state.Position)) {
                return;
            }

            List<Order> working = GetWorkingOrders(state);
            if (working.Count > 0 && !DOMPanel.Confirm(FindForm(), working.Count)) {
                return;
            }

            NewOrderDraft draft = CreateDraft(state.Position, -state.Position.Net.Volume);
            draft.Flags = OrderFlags.None;
            draft.Side = APITools.GetOpenSide(AssetClassConditions.GetPolicy(state.Position.Contract).Type, state.Position.Net.Volume < 0);
            new BasicExitStrategyEx(true).Execute(new StrategyContext(), state.Position, new SendNewOrder("reverse", draft));
        }

        private void actPositionTasks_Click(object sender, EventArgs e) {
            TaskManager.ShowManager();
        }

        private void actMoveUp_Click(object sender, EventArgs e) {
            var indices = new int[this.ListView.SelectedIndices.Count];
            int count = 0;
            foreach (int index in ListView.SelectedIndices)
            {
                ListView.List.MoveUp(index);
                indices[count++] = index - 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (var index in indices)
                ListView.SelectedIndices.Add(index);
        }

        private void actMoveDown_Click(object sender, EventArgs e) {
            var indices = new int[this.ListView.SelectedIndices.Count];
            for (int i = ListView.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int selected = ListView.SelectedIndices[i];
                ListView.List.MoveDown(selected);
                indices[i] = selected + 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (int index in indices)
                ListView.SelectedIndices.Add(index);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private ActionGroup groupSettings;
        private TORLAFEN.UI.Actions.Action actSettings;
        private ActionGroup groupRelatedViews;
        private TORLAFEN.UI.Actions.Action actActiveOrders;
        private TORLAFEN.UI.Actions.Action actCompletedOrders;
        private TORLAFEN.UI.Actions.Action actDOM;
        private TORLAFEN.UI.Actions.Action actChart;
        private ActionGroup groupItems;
        private TORLAFEN.UI.Actions.Action actAdd;
        private TORLAFEN.UI.Actions.Action actRemove;
        private ActionGroup groupOperations;
        private TORLAFEN.UI.Actions.Action actExit;
        private TORLAFEN.UI.Actions.Action actCancelAll;
        private TORLAFEN.UI.Actions.Action actReverse;
        private TORLAFEN.UI.Actions.Action actStrategy;
        private TORLAFEN.UI.Actions.Action actRollForward;
        private TORLAFEN.UI.Actions.Action actRollBackward;
        private ActionGroup groupRolling;
        private TORLAFEN.UI.Actions.Action actPositionTasks;
		private TORLAFEN.UI.Actions.Action actCancelTakeProfit;
        private TORLAFEN.UI.Actions.Action actCancelStopLoss;
        private TORLAFEN.UI.Actions.Action actMoveUp;
        private TORLAFEN.UI.Actions.Action actMoveDown;

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORLAFEN.API.UI.TradeConsolePanel));
            this.groupRolling = new TORLAFEN.UI.Actions.ActionGroup();
            this.actRollForward = new TORLAFEN.UI.Actions.Action();
            this.actRollBackward = new TORLAFEN.UI.Actions.Action();
            this.groupSettings = new TORLAFEN.UI.Actions.ActionGroup();
            this.actSettings = new TORLAFEN.UI.Actions.Action();
            this.groupRelatedViews = new TORLAFEN.UI.Actions.ActionGroup();
            this.actPositionTasks = new TORLAFEN.UI.Actions.Action();
            this.actActiveOrders = new TORLAFEN.UI.Actions.Action();
            this.actCompletedOrders = new TORLAFEN.UI.Actions.Action();
            this.actDOM = new TORLAFEN.UI.Actions.Action();
            this.actChart = new TORLAFEN.UI.Actions.Action();
            this.groupItems = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAdd = new TORLAFEN.UI.Actions.Action();
            this.actRemove = new TORLAFEN.UI.Actions.Action();
            this.actMoveUp = new TORLAFEN.UI.Actions.Action();
            this.actMoveDown = new TORLAFEN.UI.Actions.Action();
            this.groupOperations = new TORLAFEN.UI.Actions.ActionGroup();
            this.actExit = new TORLAFEN.UI.Actions.Action();
            this.actCancelAll = new TORLAFEN.UI.Actions.Action();
            this.actCancelTakeProfit = new TORLAFEN.UI.Actions.Action();
            this.actCancelStopLoss = new TORLAFEN.UI.Actions.Action();
            this.actReverse = new TORLAFEN.UI.Actions.Action();
            this.actStrategy = new TORLAFEN.UI.Actions.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.MultiSelect = false;
            this.ListView.OnSelectedObjectChanged += new TORLAFEN.UI.View.BaseExtListView<TORLAFEN.API.UI.PositionState, TORLAFEN.API.UI.TradeConsoleExtList>.OnSelectedObjectChangedEvent(this._ListView_OnSelectedObjectChanged);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupSettings);
            this.actionList.ActionGroups.Add(this.groupItems);
            this.actionList.ActionGroups.Add(this.groupRolling);
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.ActionGroups.Add(this.groupRelatedViews);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Add.png");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "Remove.png");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "");
            this.imageList.Images.SetKeyName(13, "");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "");
            this.imageList.Images.SetKeyName(18, "SymbolsAsColumns.png");
            // 
            // groupRolling
            // 
            this.groupRolling.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actRollForward,
            this.actRollBackward});
            this.groupRolling.Name = "groupRolling";
            resources.ApplyResources(this.groupRolling, "groupRolling");
            // 
            // actRollForward
            // 
            this.actRollForward.IntroductionDate = new System.DateTime(2011, 10, 4, 17, 38, 30, 12);
            this.actRollForward.Name = "actRollForward";
            resources.ApplyResources(this.actRollForward, "actRollForward");
            this.actRollForward.Click += new System.EventHandler(this.actRollForward_Click);
            // 
            // actRollBackward
            // 
            this.actRollBackward.IntroductionDate = new System.DateTime(2011, 10, 4, 17, 42, 30, 57);
            this.actRollBackward.Name = "actRollBackward";
            resources.ApplyResources(this.actRollBackward, "actRollBackward");
            this.actRollBackward.Click += new System.EventHandler(this.actRollBackward_Click);
            // 
            // groupSettings
            // 
            this.groupSettings.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actSettings});
            this.groupSettings.Name = "groupSettings";
            resources.ApplyResources(this.groupSettings, "groupSettings");
            // 
            // actSettings
            // 
            this.actSettings.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 5, 5, 984);
            this.actSettings.Name = "actSettings";
            resources.ApplyResources(this.actSettings, "actSettings");
            this.actSettings.Click += new System.EventHandler(this.actSettings_Click);
            // 
            // groupRelatedViews
            // 
            this.groupRelatedViews.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actPositionTasks,
            this.actActiveOrders,
            this.actCompletedOrders,
            this.actDOM,
            this.actChart});
            this.groupRelatedViews.Name = "groupRelatedViews";
            resources.ApplyResources(this.groupRelatedViews, "groupRelatedViews");
            // 
            // actPositionTasks
            // 
            this.actPositionTasks.IntroductionDate = new System.DateTime(2011, 10, 6, 17, 39, 2, 553);
            this.actPositionTasks.Name = "actPositionTasks";
            resources.ApplyResources(this.actPositionTasks, "actPositionTasks");
            this.actPositionTasks.Click += new System.EventHandler(this.actPositionTasks_Click);
            // 
            // actActiveOrders
            // 
            this.actActiveOrders.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 5, 40, 625);
            this.actActiveOrders.Name = "actActiveOrders";
            resources.ApplyResources(this.actActiveOrders, "actActiveOrders");
            this.actActiveOrders.Click += new System.EventHandler(this.actActiveOrders_Click);
            // 
            // actCompletedOrders
            // 
            this.actCompletedOrders.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 5, 55, 781);
            this.actCompletedOrders.Name = "actCompletedOrders";
            resources.ApplyResources(this.actCompletedOrders, "actCompletedOrders");
            this.actCompletedOrders.Click += new System.EventHandler(this.actCompletedOrders_Click);
            // 
            // actDOM
            // 
            this.actDOM.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 6, 7, 875);
            this.actDOM.Name = "actDOM";
            resources.ApplyResources(this.actDOM, "actDOM");
            this.actDOM.Click += new System.EventHandler(this.actDOM_Click);
            // 
            // actChart
            // 
            this.actChart.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 6, 17, 0);
            this.actChart.Name = "actChart";
            resources.ApplyResources(this.actChart, "actChart");
            this.actChart.Click += new System.EventHandler(this.actChart_Click);
            // 
            // groupItems
            // 
            this.groupItems.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actAdd,
            this.actRemove,
            this.actMoveUp,
            this.actMoveDown});
            this.groupItems.Name = "groupItems";
            resources.ApplyResources(this.groupItems, "groupItems");
            // 
            // actAdd
            // 
            this.actAdd.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 59, 51, 281);
            this.actAdd.Name = "actAdd";
            resources.ApplyResources(this.actAdd, "actAdd");
            this.actAdd.Click += new System.EventHandler(this.actAdd_Click);
            // 
            // actRemove
            // 
            this.actRemove.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 0, 0, 468);
            this.actRemove.Name = "actRemove";
            resources.ApplyResources(this.actRemove, "actRemove");
            this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
            // 
            // actMoveUp
            // 
            this.actMoveUp.ImageIndex = 16;
            this.actMoveUp.IntroductionDate = new System.DateTime(2011, 10, 25, 17, 53, 25, 92);
            this.actMoveUp.Name = "actMoveUp";
            resources.ApplyResources(this.actMoveUp, "actMoveUp");
            this.actMoveUp.Click += new System.EventHandler(this.actMoveUp_Click);
            // 
            // actMoveDown
            // 
            this.actMoveDown.ImageIndex = 17;
            this.actMoveDown.IntroductionDate = new System.DateTime(2011, 10, 25, 17, 54, 8, 8);
            this.actMoveDown.Name = "actMoveDown";
            resources.ApplyResources(this.actMoveDown, "actMoveDown");
            this.actMoveDown.Click += new System.EventHandler(this.actMoveDown_Click);
            // 
            // groupOperations
            // 
            this.groupOperations.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actExit,
            this.actCancelAll,
            this.actCancelTakeProfit,
            this.actCancelStopLoss,
            this.actReverse,
            this.actStrategy});
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // actExit
            // 
            this.actExit.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 50, 40, 937);
            this.actExit.Name = "actExit";
            resources.ApplyResources(this.actExit, "actExit");
            this.actExit.Click += new System.EventHandler(this.actExit_Click);
            // 
            // actCancelAll
            // 
            this.actCancelAll.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 51, 1, 640);
            this.actCancelAll.Name = "actCancelAll";
            resources.ApplyResources(this.actCancelAll, "actCancelAll");
            this.actCancelAll.Click += new System.EventHandler(this.actCancelAll_Click);
            // 
            // actCancelTakeProfit
            // 
            this.actCancelTakeProfit.IntroductionDate = new System.DateTime(2011, 10, 14, 14, 46, 50, 801);
            this.actCancelTakeProfit.Name = "actCancelTakeProfit";
            resources.ApplyResources(this.actCancelTakeProfit, "actCancelTakeProfit");
            this.actCancelTakeProfit.Click += new System.EventHandler(this.actCancelTakeProfit_Click);
            // 
            // actCancelStopLoss
            // 
            this.actCancelStopLoss.IntroductionDate = new System.DateTime(2011, 10, 14, 14, 47, 55, 557);
            this.actCancelStopLoss.Name = "actCancelStopLoss";
            resources.ApplyResources(this.actCancelStopLoss, "actCancelStopLoss");
            this.actCancelStopLoss.Click += new System.EventHandler(this.actCancelStopLoss_Click);
            // 
            // actReverse
            // 
            this.actReverse.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 51, 29, 156);
            this.actReverse.Name = "actReverse";
            resources.ApplyResources(this.actReverse, "actReverse");
            this.actReverse.Click += new System.EventHandler(this.actReverse_Click);
            // 
            // actStrategy
            // 
            this.actStrategy.HasCases = true;
            this.actStrategy.IntroductionDate = new System.DateTime(2008, 12, 10, 13, 6, 30, 500);
            this.actStrategy.Name = "actStrategy";
            this.actStrategy.SplitButton = true;
            resources.ApplyResources(this.actStrategy, "actStrategy");
            // 
            // TradeConsolePanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "TradeConsolePanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

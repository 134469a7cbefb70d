/*
 * A window for keeping a list of timed order tasks. It loads saved tasks, shows them in a list,
 * builds a task from the editors (account, contract, schedule, order type, prices, qty and side),
 * adds, modifies or deletes tasks, and writes the list back to storage when it closes. Static
 * fields hold the loaded storage and the one open dialog, and ShowManager either creates that
 * dialog or brings it to front. A task in the list has its TaskFired handler attached and its
 * timer running; DeleteTask undoes both, and a fired task is deleted and added again. Editor
 * changes call UpdateButtons, whose checks decide which of Add, Modify and Delete are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Storage and m_instance are static, so whatever dialog is open works on the same loaded task
    /// set.
    /// </summary>
    public class TaskManager : DialogBase
    {
        /// <summary>
        /// Built once, when the type initializes, from the culture current at that moment. With the
        /// en-US long time pattern "h:mm:ss tt" this gives "MMM/dd h:mm:ss tt".
        /// </summary>
        public static readonly string DateTimeFormat = "MMM/dd " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        /// <summary>
        /// Stays null until InitializeTasks runs. ReloadManager calls InitializeTasks on every load
        /// and login, so Storage is set by the time FormClosing reads it.
        /// </summary>
        static private TasksStorage Storage = null;
        /// <summary>
        /// The single dialog that ShowManager reuses. Once the form is disposed, the reference is
        /// only a marker that a new one must be built.
        /// </summary>
        private static TaskManager m_instance = null;

        /// <summary>
        /// Replaces Storage with a fresh load and starts the timer of each loaded task. The
        /// TaskFired handler is attached separately, by AddTask.
        /// </summary>
        public static void InitializeTasks()
        {
            Storage = TasksStorage.Load();
            foreach (Task t in Storage.Items)
            {
                t.StartTimer();
            }
        }

        /// <summary>
        /// Only one dialog exists at a time. When it is already open, the account, contract and qty
        /// arguments are ignored and the window is only brought to front.
        /// </summary>
        public static void ShowManager(Account account, Contract contract, int qty)
        {

            // A closed modeless form is disposed, so the IsDisposed test sends a reopen down the
            // create path instead of reusing the dead instance.
            if (m_instance == null || m_instance.IsDisposed)
            {
                m_instance = new TaskManager();
                m_instance.cbAccount.SelectedValue = account;
                m_instance.cbMarket.SelectedValue = contract;
                // NumericUpDown throws ArgumentOutOfRangeException outside its range, which the
                // designer sets to -1000..1000.
                m_instance.edTakePosQty.Value = qty;
                // Show raises Load, and Load runs ReloadManager, so the list fills only after the
                // starting selections above are applied.
                m_instance.Show();
            }
            else
                m_instance.BringToFront();
        }

        /// <summary>
        /// Opens with the hub's selected account, if there is one, no contract and qty 0.
        /// </summary>
        public static void ShowManager()
        {
            Account account = null;
            // With no selected account, null is passed and the account combo starts with nothing
            // selected.
            if (Hub.Instance.SelectedAccount.Value != null)
                account = Hub.Instance.SelectedAccount.Value.Any.Account;
            ShowManager(account, null, 0);
        }

        public TaskManager()
        {
            InitializeComponent();
            // Replaces the designer's monthly initial kind with a daily, run-once schedule, which
            // the scheduler shows until a task is selected.
            Schedule schedule = new Schedule();
            schedule.IsOnceRunSchedule = true;
            schedule.ScheduleKind = ScheduleKind.Daily;
            scheduler.SetSchedule(schedule);

            // Called with nulls so the group boxes, buttons and side colors match the designer
            // defaults before any user event.
            rbOrderKind_CheckedChanged(null, null);
            rbSell_CheckedChanged(null, null);

            // Exclusions are set before refreshing the price controls, so that refresh works on
            // the filtered type list.
            cbOrderType.ExcludeItems = new OrderType[] { OrderType.OnClose, OrderType.OnOpen, OrderType.OnClose2, OrderType.StopOrderM, OrderType.StopLimit, OrderType.StopOrdConM };
            cbOrderFlags.ExcludeItems = new OrderFlags[] { OrderFlags.ManualIceberg };
            orderTypeCombo_SelectedIndexChanged(null, null);

            // This static event would keep the form alive. It is unsubscribed in FormClosing, and
            // the two must stay paired.
            TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent(Global_OnLoginComplete);
        }

        /// <summary>
        /// A login can change what storage holds, so the list is rebuilt from it.
        /// </summary>
        void Global_OnLoginComplete()
        {
            ReloadManager();
        }

        /// <summary>
        /// Fires on the first Show, which makes this the first fill of the list.
        /// </summary>
        private void TaskManager_Load(object sender, EventArgs e)
        {
            ReloadManager();
        }

        /// <summary>
        /// Reloads the list from storage. Each task goes through DeleteTask rather than a plain
        /// clear, so its handler is detached and its timer stopped. The loop ends only because
        /// DeleteTask removes index 0.
        /// </summary>
        private void ReloadManager()
        {
            while (lvTasks.List.Count > 0)
                DeleteTask(lvTasks.List[0]);

            InitializeTasks();
            foreach (Task t in Storage.Items)
                AddTask(t);

            if (lvTasks.List.Count > 0)
                lvTasks.SelectedIndices.Add(0);
            UpdateButtons();
        }

        /// <summary>
        /// Storage is rewritten from the list contents, so tasks deleted in the dialog are dropped
        /// from the saved set.
        /// </summary>
        private void TaskManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            Storage.Items.Clear();
            Storage.Items.AddRange(new List<Task>(lvTasks.List));
            TasksStorage.Save(Storage);
            // A new delegate over the same target and method compares equal, so this removes the
            // one added in the constructor.
            TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent(Global_OnLoginComplete);
        }

        /// <summary>
        /// Clearing the selection leaves the editors showing the last task and only re-evaluates
        /// the buttons.
        /// </summary>
        private void lvTasks_OnSelectedObjectChanged(Task value)
        {
            if (value != null)
            {
                SetUiTask(value);
            }
            UpdateButtons();
        }

        /// <summary>
        /// Copies each task field into its editor. Contract and order type are set before the
        /// prices. Their change handlers can rewrite the price editors, and the later assignments
        /// put the task's own prices back.
        /// </summary>
        private void SetUiTask(Task task)
        {
            scheduler.SetSchedule(task.Schedule);
            cbMarket.SelectedValue = task.Contract;
            cbOrderType.SelectedValue = task.OrderType;
            cbOrderFlags.SelectedValue = task.OrderFlag;
            edPrice.Price = task.Price;
            edPriceAux.Price = task.PriceAux;
            edVolume.Value = task.Volume;
            edDelta.Price = task.Delta;
            rbAskConfirmation.Checked = task.IsConfirm;
            // Setting one radio button to false does not check its sibling, so both buttons of
            // each pair are assigned.
            rbSendAutomatically.Checked = !rbAskConfirmation.Checked;
            cbAccount.SelectedValue = task.Account;
            rbSendOrder.Checked = task.IsAbsolutePos;
            rbTakePos.Checked = !rbSendOrder.Checked;
            chbStopWhenFilled.Checked = task.StopTaskWhenFilled;
            // Qty goes only to the editor for the task's mode. The other editor keeps its previous
            // value.
            if (task.IsAbsolutePos)
                edSendOrderQty.Value = task.Qty;
            else
                edTakePosQty.Value = task.Qty;
            // Both side buttons are set, and the change on rbSell repaints both side colors.
            rbBuy.Checked = task.OrderSide == OrderSide.Buy;
            rbSell.Checked = task.OrderSide == OrderSide.Sell;
        }

        /// <summary>
        /// Starts from a new Task, so the selected task is left as it is. AddTask may still reject
        /// the result and show a message.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            AddTask(GetUITask(new Task()));
            UpdateButtons();
        }

        /// <summary>
        /// Writes into and returns the instance passed in. It does not copy it, so editing the
        /// selected task changes it in place.
        /// </summary>
        private Task GetUITask(Task sourceTask)
        {
            sourceTask.Contract = cbMarket.SelectedValue;
            sourceTask.Account = cbAccount.SelectedValue;
            sourceTask.IsAbsolutePos = rbSendOrder.Checked;
            // In send-order mode the qty comes from the QuantityEditor. In take-position mode it
            // comes from the NumericUpDown, whose decimal value is cast to int and can be
            // negative, down to -1000.
            if (sourceTask.IsAbsolutePos)
                sourceTask.Qty = edSendOrderQty.Value;
            else
                sourceTask.Qty = (int)edTakePosQty.Value;
            sourceTask.IsConfirm = rbAskConfirmation.Checked;
            // GetSchedule returns the scheduler's current settings. CheckTask and IsValidUiTask
            // test them through Schedule.IsValid.
            sourceTask.Schedule = scheduler.GetSchedule();
            sourceTask.IsAbsolutePos = rbSendOrder.Checked;
            sourceTask.OrderType = cbOrderType.SelectedValue;
            sourceTask.Price = edPrice.Price;
            sourceTask.PriceAux = edPriceAux.Price;
            sourceTask.Volume = edVolume.Value;
            sourceTask.Delta = edDelta.Price;
            sourceTask.OrderFlag = cbOrderFlags.SelectedValue;
            sourceTask.OrderSide = rbBuy.Checked ? OrderSide.Buy : OrderSide.Sell;
            sourceTask.StopTaskWhenFilled = chbStopWhenFilled.Checked;
            return sourceTask;
        }

        /// <summary>
        /// A task is subscribed and its timer started only after it passes validation and the
        /// duplicate check.
        /// </summary>
        private void AddTask(Task task)
        {
            // CheckTask shows its own message when it fails, so this only returns.
            if(!CheckTask(task))
                return;

            if (ContainsSuchTask(task))
            {
                MessageBox.Show(this, "List already contains task with this symbol and schedule");
                return;
            }

            // The task goes into the list before its handler and timer are set up, so a fire is
            // always handled with the task already listed.
            lvTasks.List.Add(task);
            task.TaskFired += new TaskEventHandler(task_TaskCompleted);
            task.StartTimer();
        }

        /// <summary>
        /// Removing the handler means a deleted task no longer calls task_TaskCompleted on this
        /// form, even if its timer had already ticked.
        /// </summary>
        private void DeleteTask(Task task)
        {
            lvTasks.List.Remove(task);
            task.TaskFired -= new TaskEventHandler(task_TaskCompleted);
            task.StopTimer();
        }

        /// <summary>
        /// Fired tasks are removed and re-added to refresh their list entry and timer. The
        /// IsDisposed guard covers timer events that arrive after the form is gone.
        /// </summary>
        private void task_TaskCompleted(Task task)
        {
            // With the same task passed twice, ReplaceTask deletes it first, so the duplicate
            // check can only match another listed task.
            if (!IsDisposed)
                ReplaceTask(task, task);
        }

        /// <summary>
        /// Two tasks count as duplicates when account name, schedule text and order string all
        /// match.
        /// </summary>
        private bool ContainsSuchTask(Task task)
        {
            // The test is linear over the list and compares text, so two schedules that render the
            // same string match even when they are separate objects.
            foreach (Task t in lvTasks.List)
            {
                if (task.AccountName == t.AccountName &&
                    task.Schedule.ToString() == t.Schedule.ToString() &&
                    task.OrderString == t.OrderString)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Only btModify uses this check, and it reads the scheduler control directly, not the
        /// built task.
        /// </summary>
        private bool IsValidSchedule()
        {
            return scheduler.IsValid;
        }


        /// <summary>
        /// Both guards return silently. A missing selection or an invalid schedule shows no message
        /// here.
        /// </summary>
        private void btModify_Click(object sender, EventArgs e)
        {
            if (lvTasks.SelectedObject == null)
                return;
            if (!IsValidSchedule())
                return;

            // The editor values go into a new task. ReplaceTask deletes the selected one before
            // adding, so ContainsSuchTask does not match the task against itself.
            Task newtask = GetUITask(new Task());
            if (CheckTask(newtask))
                ReplaceTask(lvTasks.SelectedObject, newtask);
        }

        /// <summary>
        /// With no account or no contract, the task passes without the asset class and schedule
        /// checks.
        /// </summary>
        bool CheckTask(Task newTask)
        {
            // In take-position mode IsUiOrderValid already requires both, so this early pass
            // matters for tasks that come in some other way, such as from storage through
            // ReloadManager.
            if((newTask.Account == null) || (newTask.Contract == null))
                return true;
            // The asset class of the account must equal that of the contract. For example, an
            // account of one class and a contract of another are refused with a localized alert.
            if (AssetClassConditions.GetAssetClass(newTask.Account) != AssetClassConditions.GetAssetClass(newTask.Contract))
            {
                MessageDialog.AlertLocalized(FindForm(), "Contract {0} cannot be executed for {1}", newTask.Contract, newTask.Account);
                return false;
            }
            // The schedule is checked after the asset class, so a task failing both shows only the
            // asset-class alert.
            if (!newTask.Schedule.IsValid)
            {
                MessageBox.Show(Resources.Localize("Schedule is not valid"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Symbol and account name are captured before deletion so a task without a contract or
        /// account keeps its identifiers. When both arguments are the same task, this rewrites the
        /// same values.
        /// </summary>
        private void ReplaceTask(Task oldTask, Task newTask)
        {
            string symbol = oldTask.Symbol;
            string account = oldTask.AccountName;
            DeleteTask(oldTask);
            if (newTask.Contract == null)
                newTask.Symbol = symbol;
            if (newTask.Account == null)
                newTask.AccountName = account;

            // On a duplicate, the old task goes back through AddTask, which validates it again,
            // reattaches its handler and restarts its timer.
            if (ContainsSuchTask(newTask))
            {
                MessageBox.Show(this, "List already contains task with this symbol and schedule");
                AddTask(oldTask);
                return;
            }

            AddTask(newTask);
        }

        /// <summary>
        /// Nothing is deleted without a selection. The buttons are refreshed either way, and Delete
        /// and Modify turn off once the selection is gone.
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            if (lvTasks.SelectedObject != null)
            {
                DeleteTask(lvTasks.SelectedObject);
            }
            UpdateButtons();
        }

        /// <summary>
        /// Called after almost every editor change, so the enabled state always follows the current
        /// editor contents.
        /// </summary>
        private void UpdateButtons()
        {
            btDelete.Enabled = lvTasks.SelectedObject != null;
            btAdd.Enabled = IsValidUiTask();
            // Modify needs both a selection and a task the editors could add.
            btModify.Enabled = btDelete.Enabled && btAdd.Enabled;
        }

        /// <summary>
        /// For example, take-position mode with an account, a contract and a valid schedule enables
        /// Add even when qty is 0.
        /// </summary>
        private bool IsValidUiTask()
        {
            return IsUiOrderValid() && scheduler.GetSchedule().IsValid;
        }

        /// <summary>
        /// Take-position mode needs only an account and a contract, so a qty of 0 passes.
        /// Send-order mode also needs qty &gt; 0 and prices valid for the order type.
        /// </summary>
        private bool IsUiOrderValid()
        {
            // Both the account and contract combos must have a value in either mode.
            bool commonIsValid = cbAccount.SelectedValue != null && cbMarket.SelectedValue != null;
            if (rbTakePos.Checked)
                return commonIsValid;
            return commonIsValid && edSendOrderQty.Value > 0 && IsPriceOk();
        }

        /// <summary>
        /// Each order type requires its own price fields to be positive. Any type not listed here
        /// fails.
        /// </summary>
        private bool IsPriceOk()
        {
            // For example, TrailingStop with aux price 5, volume 10 and qty 20 passes. Volume 30
            // with qty 20 fails because volume is above qty.
            var orderType = cbOrderType.SelectedValue;
            if (orderType == OrderType.Market)
                return true;
            if (orderType == OrderType.Limit || orderType == OrderType.Stop)
                return edPrice.Price > 0.0;
            if (orderType == OrderType.StopLit)
                return edPrice.Price > 0.0 && edPriceAux.Price > 0.0;
            if (orderType == OrderType.TrailingStop)
                return edPriceAux.Price > 0.0 && edVolume.Value > 0 && (edVolume.Value <= edSendOrderQty.Value);
            if (orderType == OrderType.TrailingStopLmt)
                return edPrice.Price > 0.0 && edDelta.Price > 0.0 && edPriceAux.Price > 0.0;
            return orderType == OrderType.TrailingStopMkt && edPrice.Price > 0.0 && edDelta.Price > 0.0;
        }

        /// <summary>
        /// Close raises FormClosing, which saves the list to storage.
        /// </summary>
        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shared handler for the TextChanged event of the price, aux price and volume editors and
        /// for account selection changes.
        /// </summary>
        private void RaiseUpdateButtons(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void lvTasks_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Wired to both rbTakePos and rbSendOrder, so one switch of mode calls it twice, once for
        /// the button losing its check and once for the button gaining it. Only the group box for
        /// the current mode is enabled.
        /// </summary>
        private void rbOrderKind_CheckedChanged(object sender, EventArgs e)
        {
            gbTakePos.Enabled = rbTakePos.Checked;
            gbSendOrder.Enabled = rbSendOrder.Checked;

            UpdateButtons();
        }

        /// <summary>
        /// Visibility and price settings are refreshed first, for the new type. The buttons are
        /// then re-evaluated, default prices written, and the allowed flags narrowed for that type.
        /// </summary>
        private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePriceControls();
            UpdateButtons();
            UpdateLimitPrice();
            UpdateFlags();
        }

        /// <summary>
        /// Runs on each market or order-type change, so price editors are refilled from the quote
        /// each time.
        /// </summary>
        void UpdateLimitPrice()
        {
            var contract = cbMarket.SelectedValue;
            if (contract != null && contract.CurrentPrice != null)
            {
                // A sell starts at the bid and a buy at the ask, each falling back to the last
                // price when it is 0. For example, a sell with bid 0 and last 101.5 gets 101.5.
                double price = rbSell.Checked
                                   ? (contract.CurrentPrice.BidPrice != 0
                                          ? contract.CurrentPrice.BidPrice
                                          : contract.CurrentPrice.LastPrice)
                                   : (contract.CurrentPrice.AskPrice != 0
                                          ? contract.CurrentPrice.AskPrice
                                          : contract.CurrentPrice.LastPrice);

                edPrice.setParameters(cbMarket.SelectedValue, price);
                edPriceAux.setParameters(cbMarket.SelectedValue, price);
            }
            else
            {
                // Without a contract or quote, all prices and the volume reset to 0. Any
                // non-market order then stays invalid until they are entered.
                edPrice.Price = 0.0;
                edPriceAux.Price = 0.0;
                edDelta.Price = 0.0;
                edVolume.Value = 0;
            }
        }

        /// <summary>
        /// The flag list depends on both the contract's policy and the selected order type, so it
        /// is refreshed after either of them changes.
        /// </summary>
        void UpdateFlags()
        {
            var orderType = cbOrderType.SelectedValue;
            var policy = AssetClassConditions.GetPolicy(cbMarket.SelectedValue);
            cbOrderFlags.UpdateAssetClass(policy, orderType);
        }

        /// <summary>
        /// Applies the price count of the order type and the contract's tick size, format and
        /// multiplier to the price editors. Each editor keeps its current price.
        /// </summary>
        private void UpdatePriceControls()
        {
            OrderType orderType = cbOrderType.SelectedValue;
            // One price shows the first editor, and two show the aux editor as well.
            int count = OrderDraft.GetPriceCount(orderType);
            lblPrice.Visible = edPrice.Visible = count > 0;
            lblPriceAux.Visible = edPriceAux.Visible = count > 1;
            // The volume editor appears only for TrailingStop, the one type whose check in
            // IsPriceOk reads it.
            lblVolume.Visible = edVolume.Visible = orderType == OrderType.TrailingStop;
            Contract contract = cbMarket.SelectedValue;
            // With no contract, the editors fall back to tick 1.0, format 0 and multiplier 0.
            double tickSize = contract != null ? contract.TickSize : 1.0;
            int priceFormat = contract != null ? contract.PriceFormat : 0;
            int priceMultiplier = contract != null ? contract.PriceMultiplier : 0;

            // An editor that stays hidden keeps its old parameters, which leaves those of
            // edPriceAux unchanged when the count is 1.
            if (count > 0)
                edPrice.setParameters(priceFormat, priceMultiplier, tickSize, edPrice.Price);
            if (count > 1)
                edPriceAux.setParameters(priceFormat, priceMultiplier, tickSize, edPriceAux.Price);

            lblDelta.Visible = edDelta.Visible = orderType == OrderType.TrailingStopLmt || orderType == OrderType.TrailingStopMkt;

            // With two prices the first is the stop, and Stop and TrailingStopMkt use a single
            // stop price. Everything else labels it a limit.
            lblPrice.Text = count > 1 || orderType == OrderType.Stop || orderType == OrderType.TrailingStopMkt ? "Stop:" : "Limit:";

            // Called with a null contract too, when nothing is selected.
            edDelta.SetMinValueToTickSize(contract);
        }

        /// <summary>
        /// Reads the last price only, where UpdateLimitPrice picks bid or ask first.
        /// </summary>
        double GetContractLastPrice(Contract contract)
        {
            // Returns 0 when there is no contract or no quote.
            if (contract == null || contract.CurrentPrice == null)
                return 0.0;
            return contract.CurrentPrice.LastPrice;
        }

        /// <summary>
        /// A schedule edit changes IsValidUiTask, so Add and Modify are re-evaluated.
        /// </summary>
        private void scheduler_ScheduleChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Wired to SelectedValueChanged. Order types are narrowed after the price update, and
        /// flags are updated last because they read the possibly changed order type.
        /// </summary>
        private void cbMarket_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePriceControls();
            UpdateButtons();
            UpdateLimitPrice();
            UpdateOrderTypes();
            UpdateFlags();
        }

        /// <summary>
        /// Limits the order-type list to what the selected contract's asset class allows.
        /// </summary>
        void UpdateOrderTypes()
        {
            cbOrderType.UpdateAssetClass(cbMarket.SelectedValue);
        }

        private void edSendOrderQty_ValueChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Only rbSell has this handler wired. Because both buttons share a panel, checking either
        /// one toggles rbSell, so both colors update.
        /// </summary>
        private void rbSell_CheckedChanged(object sender, EventArgs e)
        {
            // Each side button is colored only while checked. The unchecked one goes back to the
            // system control color.
            rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
            rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
        }

        private IContainer components;
        private ContractLookup cbMarket;
        private Label label1;
        private Label label3;
        private TaskListView lvTasks;
        private Button btAdd;
        private Button btModify;
        private Button btDelete;
        private System.Windows.Forms.Label lbAccount;
        private System.Windows.Forms.RadioButton rbTakePos;
        private System.Windows.Forms.RadioButton rbSendOrder;
        private System.Windows.Forms.GroupBox gbTakePos;
        private System.Windows.Forms.GroupBox gbSendOrder;
        private System.Windows.Forms.RadioButton rbSell;
        private System.Windows.Forms.RadioButton rbBuy;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblPriceAux;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.GroupBox gbOrder;
        private System.Windows.Forms.CheckBox chbStopWhenFilled;
        private AccountCombo cbAccount;
        private Scheduler scheduler;
        private OrderFlagsCombo cbOrderFlags;
        private OrderTypeCombo cbOrderType;
        private PriceEditBox edPrice;
        private PriceEditBox edPriceAux;
        private System.Windows.Forms.Label lblVolume;
        private QuantityEditor edVolume;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rbSendAutomatically;
        private System.Windows.Forms.RadioButton rbAskConfirmation;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label label2;
        private QuantityEditor edSendOrderQty;
        private System.Windows.Forms.NumericUpDown edTakePosQty;
        private PriceEditBox edDelta;
        private System.Windows.Forms.Label lblDelta;

        /// <summary>
        /// Disposes the designer components before the base class tears down the form and its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout that applies resources, sets defaults and wires events. Take position,
        /// Buy, Send automatically and Market start selected, and the price, aux price and volume
        /// editors start at 0. The list is virtual, sorted by the Task column, and reports
        /// selection changes to this form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskManager));
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btAdd = new System.Windows.Forms.Button();
            this.btModify = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.lbAccount = new System.Windows.Forms.Label();
            this.rbTakePos = new System.Windows.Forms.RadioButton();
            this.rbSendOrder = new System.Windows.Forms.RadioButton();
            this.gbTakePos = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edTakePosQty = new System.Windows.Forms.NumericUpDown();
            this.gbSendOrder = new System.Windows.Forms.GroupBox();
            this.edDelta = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.lblDelta = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbBuy = new System.Windows.Forms.RadioButton();
            this.rbSell = new System.Windows.Forms.RadioButton();
            this.edPrice = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.chbStopWhenFilled = new System.Windows.Forms.CheckBox();
            this.cbOrderFlags = new TORLAFEN.API.UI.Controls.OrderFlagsCombo();
            this.cbOrderType = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
            this.label7 = new System.Windows.Forms.Label();
            this.edVolume = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.label8 = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.edSendOrderQty = new TORLAFEN.API.UI.Controls.QuantityEditor();
            this.lblVolume = new System.Windows.Forms.Label();
            this.edPriceAux = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.lblPriceAux = new System.Windows.Forms.Label();
            this.gbOrder = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbSendAutomatically = new System.Windows.Forms.RadioButton();
            this.rbAskConfirmation = new System.Windows.Forms.RadioButton();
            this.cbAccount = new TORLAFEN.API.UI.Controls.AccountCombo();
            this.cbMarket = new TORLAFEN.API.UI.Controls.ContractLookup();
            this.scheduler = new Scheduler();
            this.lvTasks = new TORLAFEN.API.UI.TaskListView();
            this.gbTakePos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edTakePosQty)).BeginInit();
            this.gbSendOrder.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.gbOrder.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btModify
            // 
            resources.ApplyResources(this.btModify, "btModify");
            this.btModify.Name = "btModify";
            this.btModify.UseVisualStyleBackColor = true;
            this.btModify.Click += new System.EventHandler(this.btModify_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // lbAccount
            // 
            resources.ApplyResources(this.lbAccount, "lbAccount");
            this.lbAccount.Name = "lbAccount";
            // 
            // rbTakePos
            // 
            resources.ApplyResources(this.rbTakePos, "rbTakePos");
            this.rbTakePos.Checked = true;
            this.rbTakePos.Name = "rbTakePos";
            this.rbTakePos.TabStop = true;
            this.rbTakePos.UseVisualStyleBackColor = true;
            this.rbTakePos.CheckedChanged += new System.EventHandler(this.rbOrderKind_CheckedChanged);
            // 
            // rbSendOrder
            // 
            resources.ApplyResources(this.rbSendOrder, "rbSendOrder");
            this.rbSendOrder.Name = "rbSendOrder";
            this.rbSendOrder.UseVisualStyleBackColor = true;
            this.rbSendOrder.CheckedChanged += new System.EventHandler(this.rbOrderKind_CheckedChanged);
            // 
            // gbTakePos
            // 
            this.gbTakePos.Controls.Add(this.label2);
            this.gbTakePos.Controls.Add(this.edTakePosQty);
            resources.ApplyResources(this.gbTakePos, "gbTakePos");
            this.gbTakePos.Name = "gbTakePos";
            this.gbTakePos.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edTakePosQty
            // 
            resources.ApplyResources(this.edTakePosQty, "edTakePosQty");
            this.edTakePosQty.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edTakePosQty.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.edTakePosQty.Name = "edTakePosQty";
            // 
            // gbSendOrder
            // 
            this.gbSendOrder.Controls.Add(this.edDelta);
            this.gbSendOrder.Controls.Add(this.lblDelta);
            this.gbSendOrder.Controls.Add(this.flowLayoutPanel2);
            this.gbSendOrder.Controls.Add(this.edPrice);
            this.gbSendOrder.Controls.Add(this.chbStopWhenFilled);
            this.gbSendOrder.Controls.Add(this.cbOrderFlags);
            this.gbSendOrder.Controls.Add(this.label3);
            this.gbSendOrder.Controls.Add(this.cbOrderType);
            this.gbSendOrder.Controls.Add(this.label7);
            this.gbSendOrder.Controls.Add(this.edVolume);
            this.gbSendOrder.Controls.Add(this.label8);
            this.gbSendOrder.Controls.Add(this.lblPrice);
            this.gbSendOrder.Controls.Add(this.edSendOrderQty);
            this.gbSendOrder.Controls.Add(this.lblVolume);
            this.gbSendOrder.Controls.Add(this.edPriceAux);
            this.gbSendOrder.Controls.Add(this.lblPriceAux);
            resources.ApplyResources(this.gbSendOrder, "gbSendOrder");
            this.gbSendOrder.Name = "gbSendOrder";
            this.gbSendOrder.TabStop = false;
            // 
            // edDelta
            // 
            this.edDelta.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.edDelta, "edDelta");
            this.edDelta.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edDelta.MaxValue = 1000000D;
            this.edDelta.MinValue = 0D;
            this.edDelta.Name = "edDelta";
            this.edDelta.Price = 0D;
            // 
            // lblDelta
            // 
            resources.ApplyResources(this.lblDelta, "lblDelta");
            this.lblDelta.Name = "lblDelta";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.rbBuy);
            this.flowLayoutPanel2.Controls.Add(this.rbSell);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // rbBuy
            // 
            resources.ApplyResources(this.rbBuy, "rbBuy");
            this.rbBuy.Checked = true;
            this.rbBuy.Name = "rbBuy";
            this.rbBuy.TabStop = true;
            this.rbBuy.UseVisualStyleBackColor = true;
            // 
            // rbSell
            // 
            resources.ApplyResources(this.rbSell, "rbSell");
            this.rbSell.Name = "rbSell";
            this.rbSell.TabStop = true;
            this.rbSell.UseVisualStyleBackColor = true;
            this.rbSell.CheckedChanged += new System.EventHandler(this.rbSell_CheckedChanged);
            // 
            // edPrice
            // 
            this.edPrice.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.edPrice, "edPrice");
            this.edPrice.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edPrice.MaxValue = 1000000D;
            this.edPrice.MinValue = -1000000D;
            this.edPrice.Name = "edPrice";
            this.edPrice.Price = 0D;
            this.edPrice.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // chbStopWhenFilled
            // 
            resources.ApplyResources(this.chbStopWhenFilled, "chbStopWhenFilled");
            this.chbStopWhenFilled.Name = "chbStopWhenFilled";
            this.chbStopWhenFilled.UseVisualStyleBackColor = true;
            // 
            // cbOrderFlags
            // 
            this.cbOrderFlags.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOrderFlags.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbOrderFlags.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOrderFlags.DropDownHeight = 150;
            this.cbOrderFlags.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbOrderFlags, "cbOrderFlags");
            this.cbOrderFlags.FormattingEnabled = true;
            this.cbOrderFlags.Name = "cbOrderFlags";
            this.cbOrderFlags.SelectedValue = TORLAFEN.Data.OrderFlags.Null;
            // 
            // cbOrderType
            // 
            this.cbOrderType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOrderType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbOrderType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOrderType.DropDownHeight = 150;
            this.cbOrderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbOrderType, "cbOrderType");
            this.cbOrderType.FormattingEnabled = true;
            this.cbOrderType.Name = "cbOrderType";
            this.cbOrderType.SelectedValue = TORLAFEN.Data.OrderType.Market;
            this.cbOrderType.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // edVolume
            // 
            resources.ApplyResources(this.edVolume, "edVolume");
            this.edVolume.FormattingEnabled = true;
            this.edVolume.Items.AddRange(new object[] {
            resources.GetString("edVolume.Items"),
            resources.GetString("edVolume.Items1"),
            resources.GetString("edVolume.Items2"),
            resources.GetString("edVolume.Items3"),
            resources.GetString("edVolume.Items4"),
            resources.GetString("edVolume.Items5"),
            resources.GetString("edVolume.Items6"),
            resources.GetString("edVolume.Items7")});
            this.edVolume.MaxValue = 100;
            this.edVolume.Name = "edVolume";
            this.edVolume.Value = 0;
            this.edVolume.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.lblPrice.Name = "lblPrice";
            // 
            // edSendOrderQty
            // 
            this.edSendOrderQty.FormattingEnabled = true;
            resources.ApplyResources(this.edSendOrderQty, "edSendOrderQty");
            this.edSendOrderQty.MaxValue = 100;
            this.edSendOrderQty.Name = "edSendOrderQty";
            this.edSendOrderQty.Value = 0;
            // 
            // lblVolume
            // 
            resources.ApplyResources(this.lblVolume, "lblVolume");
            this.lblVolume.Name = "lblVolume";
            // 
            // edPriceAux
            // 
            this.edPriceAux.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.edPriceAux, "edPriceAux");
            this.edPriceAux.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edPriceAux.MaxValue = 1000000D;
            this.edPriceAux.MinValue = -1000000D;
            this.edPriceAux.Name = "edPriceAux";
            this.edPriceAux.Price = 0D;
            this.edPriceAux.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // lblPriceAux
            // 
            resources.ApplyResources(this.lblPriceAux, "lblPriceAux");
            this.lblPriceAux.Name = "lblPriceAux";
            // 
            // gbOrder
            // 
            this.gbOrder.Controls.Add(this.flowLayoutPanel1);
            this.gbOrder.Controls.Add(this.cbAccount);
            this.gbOrder.Controls.Add(this.lbAccount);
            this.gbOrder.Controls.Add(this.rbSendOrder);
            this.gbOrder.Controls.Add(this.rbTakePos);
            this.gbOrder.Controls.Add(this.gbTakePos);
            this.gbOrder.Controls.Add(this.cbMarket);
            this.gbOrder.Controls.Add(this.label1);
            this.gbOrder.Controls.Add(this.gbSendOrder);
            resources.ApplyResources(this.gbOrder, "gbOrder");
            this.gbOrder.Name = "gbOrder";
            this.gbOrder.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.rbSendAutomatically);
            this.flowLayoutPanel1.Controls.Add(this.rbAskConfirmation);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // rbSendAutomatically
            // 
            resources.ApplyResources(this.rbSendAutomatically, "rbSendAutomatically");
            this.rbSendAutomatically.Checked = true;
            this.rbSendAutomatically.Name = "rbSendAutomatically";
            this.rbSendAutomatically.TabStop = true;
            this.rbSendAutomatically.UseVisualStyleBackColor = true;
            // 
            // rbAskConfirmation
            // 
            resources.ApplyResources(this.rbAskConfirmation, "rbAskConfirmation");
            this.rbAskConfirmation.Name = "rbAskConfirmation";
            this.rbAskConfirmation.UseVisualStyleBackColor = true;
            // 
            // cbAccount
            // 
            this.cbAccount.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbAccount.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbAccount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAccount.DropDownHeight = 150;
            this.cbAccount.FormattingEnabled = true;
            resources.ApplyResources(this.cbAccount, "cbAccount");
            this.cbAccount.Name = "cbAccount";
            this.cbAccount.SelectedValue = null;
            this.cbAccount.SelectedIndexChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // cbMarket
            // 
            this.cbMarket.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbMarket, "cbMarket");
            this.cbMarket.Name = "cbMarket";
            this.cbMarket.SelectedValueChanged += new System.EventHandler(this.cbMarket_SelectedIndexChanged);
            // 
            // scheduler
            // 
            resources.ApplyResources(this.scheduler, "scheduler");
            this.scheduler.Caption = "Schedule";
            this.scheduler.InitialScheduleKind = ScheduleKind.Monthly;
            this.scheduler.Name = "scheduler";
            this.scheduler.ShowStopTime = true;
            this.scheduler.ScheduleChanged += new System.EventHandler(this.scheduler_ScheduleChanged);
            // 
            // lvTasks
            // 
            this.lvTasks.AllowColumnReorder = true;
            resources.ApplyResources(this.lvTasks, "lvTasks");
            this.lvTasks.CustomColor = ((TORLAFEN.UI.View.CustomColor)(((TORLAFEN.UI.View.CustomColor.TextColor | TORLAFEN.UI.View.CustomColor.BackColor) 
            | TORLAFEN.UI.View.CustomColor.SystemColors)));
            this.lvTasks.FullRowSelect = true;
            this.lvTasks.HideSelection = false;
            this.lvTasks.Name = "lvTasks";
            this.lvTasks.SelectedObject = null;
            this.lvTasks.SortColumn = "Task";
            this.lvTasks.SortReverse = false;
            this.lvTasks.UseCompatibleStateImageBehavior = false;
            this.lvTasks.View = System.Windows.Forms.View.Details;
            this.lvTasks.VirtualMode = true;
            this.lvTasks.OnSelectedObjectChanged += new TORLAFEN.UI.View.BaseExtListView<TORLAFEN.API.UI.Task, TORLAFEN.API.UI.TaskList>.OnSelectedObjectChangedEvent(this.lvTasks_OnSelectedObjectChanged);
            this.lvTasks.SelectedIndexChanged += new System.EventHandler(this.lvTasks_SelectedIndexChanged);
            // 
            // TaskManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scheduler);
            this.Controls.Add(this.gbOrder);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btModify);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lvTasks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "TaskManager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TaskManager_FormClosing);
            this.Load += new System.EventHandler(this.TaskManager_Load);
            this.gbTakePos.ResumeLayout(false);
            this.gbTakePos.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edTakePosQty)).EndInit();
            this.gbSendOrder.ResumeLayout(false);
            this.gbSendOrder.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.gbOrder.ResumeLayout(false);
            this.gbOrder.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

/*
 * Lets the user pick an account, an optional contract and a period, then asks a performance
 * analysis web service for a report and shows it in statistics, open positions, purchase and sale,
 * and chart tabs. The Request action builds a ReportRequest and starts an asynchronous call; the
 * completion handler moves to the UI thread, turns the reply status into an error message or
 * passes the reply to ShowResult. The stored reply in currentResult feeds the transaction lookups,
 * the list views and the chart, and the chart is also redrawn whenever the open positions list
 * reports that all prices have arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API.UI.PerformanceAnalyzeService;
using TORLAFEN.UI.Actions;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.API.UI.Classes.PerformanceAnalyze;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Data;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
    using DatePeriod = TORLAFEN.API.UI.PerformanceAnalyzeService.DatePeriod;

    [BusinessPanel("Performance Analyze", MultipleMode = default(MultipleMode))]
    public partial class PerformanceAnalyzePanel : BasePanel
    {
        /// <summary>
        /// Chart hosted on the Charts tab; created in the constructor from ChartStub and redrawn by
        /// ReloadChart.
        /// </summary>
        readonly Controls.PresentationChartControlBase chartControl;

        /// <summary>
        /// Last report shown; stays null until the first successful reply, and ReloadChart does
        /// nothing while it is null. ClearData does not reset it, so a pending request leaves the
        /// previous report here.
        /// </summary>
        PerformanceAnalyzeService.ReportResponse currentResult;
        TORLAFEN.API.UI.PerformanceAnalyzeService.PerformanceAnalyzeService service;

        /// <summary>
        /// Display text looked up by the integer value of each DatePeriod member in FillPeriods; a
        /// value outside 0 to 11 falls back to the member's name.
        /// </summary>
        private static readonly string[] DataPeriodDescriptions = new[]
                                                                  {
                                                                      "Today (FIFO)",
                                                                      "Today",
                                                                      "Yesterday",
                                                                      "This Week",
                                                                      "Last Week",
                                                                      "This Month",
                                                                      "Last Month",
                                                                      "Last 3 Month",
                                                                      "Last 6 Month",
                                                                      "Last 12 Month",
                                                                      "This Year",
                                                                      "Last Year"
                                                                  };

        /// <summary>
        /// Builds a fresh lookup keyed by FillID on every read, so callers keep the result in a
        /// local. If two transactions share a FillID, the later one wins.
        /// </summary>
        Dictionary<int, Transaction> Transactions
        {
            get
            {
                var result = new Dictionary<int, Transaction>(currentResult.RawData.Transactions.Length);
                foreach (Transaction t in currentResult.RawData.Transactions)
                {
                    result[t.FillID] = t;
                }
                return result;
            }
        }

        /// <summary>
        /// A transaction is open while less than its absolute quantity has been paired, e.g.
        /// Quantity -5 with PairedQty 3 gives 3 &lt; 5, so it is open; transactions whose base
        /// contract the client does not know are left out.
        /// </summary>
        IEnumerable<Transaction> OpenTransactions
        {
            get
            {
                return currentResult.RawData.Transactions.Filter(
                    x => x.PairedQty < Math.Abs(x.Quantity) && TORLAFENClient.Global.BaseContracts.ContainsKey(x.BaseContractID));
            }
        }

        /// <summary>
        /// Created once on first use so the completion handler is attached only once, however many
        /// requests are made.
        /// </summary>
        private PerformanceAnalyzeService.PerformanceAnalyzeService Service
        {
            get
            {
                if (service == null)
                {
                    service = new PerformanceAnalyzeService.PerformanceAnalyzeService();
                    service.GetAnalyzeReportCompleted += ServiceOnGetAnalyzeReportCompleted;
                }
                return service;
            }
        }

        /// <summary>
        /// SelectedValue is the Key of the KeyValuePair items bound in FillPeriods, because
        /// ValueMember is "Key".
        /// </summary>
        private DatePeriod CurrentPeriod
        {
            get { return (DatePeriod)cbPeriod.SelectedValue; }
        }

        private bool IsToday
        {
            get
            {
                return CurrentPeriod == DatePeriod.Today || CurrentPeriod == DatePeriod.TodayFIFO;
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because tpChart and cbPeriod are created there.
        /// </summary>
        public PerformanceAnalyzePanel()
        {
            InitializeComponent();

#pragma warning disable 0618
            chartControl = ChartStub.CreateNewPresentationChart.Invoke(this);
#pragma warning restore 0618
            tpChart.Controls.Add(chartControl);
            chartControl.Name = "chartControl";
            chartControl.Dock = DockStyle.Fill;

            FillPeriods();
        }

        /// <summary>
        /// Binds the period combo to one key/text pair per DatePeriod value, e.g. a member with
        /// value 2 shows "Yesterday".
        /// </summary>
        private void FillPeriods()
        {
            var enumType = typeof (DatePeriod);
            cbPeriod.DataSource = System.Enum.GetValues(enumType).Convert(x =>
                                                                              {
                                                                                  var v = (int)x;
                                                                                  var current = (DatePeriod)x;
                                                                                  string text = v >= 0 && v < DataPeriodDescriptions.Length ? DataPeriodDescriptions[v] : current.ToString();
                                                                                  return new KeyValuePair<DatePeriod, string>(current, text);
                                                                              }).ToArray();
            cbPeriod.DisplayMember = "Value";
            cbPeriod.ValueMember = "Key";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
            {
                return;
            }

            // Selects each tab once before returning to the first one, so every page has been
            // shown once, which in WinForms makes a page create its child controls.
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                tabControl.SelectedIndex = i;
            }
            tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Subscriptions made here are removed in OnHide, so a hidden panel receives no login or
        /// price events.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
            lvOpenPositions.List.AllPricesRecived += ReloadChart;
            TrySelectFirstAvailableAccount();
        }

        protected internal override void OnHide()
        {
            lvOpenPositions.List.AllPricesRecived -= ReloadChart;
            TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
            base.OnHide();
        }

        void Global_OnLoginComplete()
        {
            TrySelectFirstAvailableAccount();
        }

        /// <summary>
        /// True for the five account types listed; used only to rank candidates when choosing a
        /// default account.
        /// </summary>
        static bool IsFutureAccount(AccountType accountType)
        {
            return accountType == AccountType.Castle
                || accountType == AccountType.Future
                || accountType == AccountType.SavingsAccount
                || accountType == AccountType.IB
                || accountType == AccountType.NonTransaction;
        }

        /// <summary>
        /// Only fills an empty selection. Preference order: the first account of one of the
        /// IsFutureAccount types, then the first account of the first allocation block, then the
        /// hub's Any account.
        /// </summary>
        private void TrySelectFirstAvailableAccount()
        {
            if (cbAccount.SelectedValue == null && Hub.Instance.SelectedAccount.Value != null)
            {
                var futureEntry = Hub.Instance.SelectedAccount.Value.AccountOrBlocks
                    .FirstOrNull(x => x.Account != null && IsFutureAccount(x.Account.Type));
                var blockEntry = Hub.Instance.SelectedAccount.Value.AccountOrBlocks.FirstOrNull(x => x.AllocationBlock != null);
                cbAccount.SelectedValue = (futureEntry != null ? futureEntry.Account : null)
                    ??
                    (blockEntry != null ? blockEntry.AllocationBlock.Items.First.
                        Account : null)
                    ??
                    Hub.Instance.SelectedAccount.Value.Any.Account;
            }
        }

        /// <summary>
        /// Completion can arrive off the UI thread, so the handler re-posts itself with BeginInvoke
        /// and continues there; the IsDisposed check stops work once the panel is gone.
        /// </summary>
        void ServiceOnGetAnalyzeReportCompleted(object sender, GetAnalyzeReportCompletedEventArgs arg)
        {
            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke(new GetAnalyzeReportCompletedEventHandler(ServiceOnGetAnalyzeReportCompleted), sender, arg);
                return;
            }

            // Re-enables the Request action before the cancel check, so a cancelled call also
            // frees the button.
            ChangeRequestStatus(false);

            if (arg.Cancelled)
            {
                return;
            }

            tabControl.SelectedTab = tpStatistics;

            var error = string.Empty;

            if (arg.Error != null)
            {
                error = string.Format("Get Performance Analyze Report error: {0}", arg.Error.Message);
            }
            else
            {
                // An unspecified status is treated as an error instead of reading RequestStatus,
                // which would then hold only its default value.
                if (!arg.Result.RequestStatusSpecified)
                {
                    error = "Request status is not specified";
                }
                else
                {
                    switch (arg.Result.RequestStatus)
                    {
                        case RequestStatus.NotAuthorized:
                            error = "The user is not authorized";
                            break;
                        case RequestStatus.IncorrectRequest:
                            error = "Incorrect request";
                            break;
                        case RequestStatus.NoInitialLiq:
                            error = "No Initial Liquidity for requested dates";
                            break;
                        case RequestStatus.DataConsistencyError:
                            error = "Data consistency error";
                            break;
                        case RequestStatus.PositionsConsistencyError:
                            error = "Wrong positions info";
                            break;
                        case RequestStatus.UnknownError:
                            error = "Unknown Error";
                            break;
                        // Only Done with at least one statistics row reaches ShowResult; any
                        // status not named in this switch leaves error empty and nothing is shown.
                        case RequestStatus.Done:
                            if (arg.Result.Statistics == null || arg.Result.Statistics.Length == 0)
                            {
                                error = "Report done but no data received. Try to change report parameters and repeat request.";
                            }
                            else
                            {
                                ShowResult(arg.Result);
                            }
                            break;
                    }
                }
            }

            // The message is passed to AlertLocalized for display and also written to the log at
            // error severity.
            if (string.IsNullOrEmpty(error)) return;

            TORLAFEN.UI.MessageDialog.AlertLocalized(FindForm(), error);
            Log.WriteLine(Severity.Error, error);
        }

        /// <summary>
        /// currentResult must be set before Transactions or OpenTransactions is read, since both
        /// read it. Each pair's FillID1 and FillID2 must exist among the transactions, or the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        void ShowResult(PerformanceAnalyzeService.ReportResponse result)
        {
            lvStats.List.Clear();
            currentResult = result;

            foreach (var statistics in result.Statistics.Convert(stat => new Statistics(stat)))
            {
                lvStats.List.Add(statistics);
            }

            var trx = Transactions;

            lvPurchaseAndSale.List.Load(result.RawData.Pairs.Convert(pair => new PurchaseAndSale(pair, trx[pair.FillID1], trx[pair.FillID2])));
            lvOpenPositions.List.Load(OpenTransactions.Convert(x => new OpenPosition(x)));

            ReloadChart();
        }

        /// <summary>
        /// Runs after ShowResult and whenever the open positions list reports all prices received,
        /// which can happen before any report exists.
        /// </summary>
        void ReloadChart()
        {
            if (currentResult == null)
            {
                return;
            }

            var trx = Transactions;

            // Closed trades come from the paired fills, followed by the still-open transactions,
            // which carry a live price through TransactionToTrade.
            var tradesAndPositions =
                currentResult.RawData.Pairs.Convert<PerformanceAnalyzeService.Pair, ITrade>(
                    x => new Trade(x, trx[x.FillID1], trx[x.FillID2])).
                    Concat(
                        OpenTransactions.Convert<PerformanceAnalyzeService.Transaction, ITrade>(
                            TransactionToTrade));

            chartControl.ReloadChart(tradesAndPositions);
        }

        /// <summary>
        /// LastPrice is set only when the contract and its current price are both available;
        /// otherwise it keeps whatever Trade sets by default.
        /// </summary>
        Trade TransactionToTrade(PerformanceAnalyzeService.Transaction transaction)
        {
            var trade = new Trade(transaction);
            var contract = TORLAFENClient.Global.Contracts.GetContract(transaction.ContractID);
            if (contract != null)
            {
                var price = contract.CurrentPrice;
                if (price != null)
                {
                    trade.LastPrice = price.LastPrice;
                }
            }
            return trade;
        }

        void actRequestReport_Click(object sender, EventArgs e)
        {
            // The service address is built from the login settings' web server address plus the
            // service path, except for two specific server addresses, which use the address held
            // in UIGlobal.
            LoginSettings loginSettings = Global.LoginSettings;

            if (loginSettings.WebServerUrl != "http://dev-app-06.qa.example/" &&
                loginSettings.WebServerUrl != "http://devel2.example")
                Service.Url = loginSettings.WebServerUrl +
                              "/PerformanceAnalyze/PerformanceAnalyzeService.svc";
            else
            {
                Service.Url = TORLAFEN.UI.UIGlobal.PerformanceAnalyzeServiceUrl;
            }

            // The address is set before this check, so it is updated even when no account is
            // selected and no request is sent.
            if (cbAccount.SelectedValue == null) return;

            var request = new ReportRequest
            {
                UserName = Global.LoggedUserName,
                Password = Global.LoggedUserPassword,
                Period = CurrentPeriod,
                AccountID = cbAccount.SelectedValue.ID
            };
            // The contract filter is optional; ContractIDSpecified must also be set, or the
            // ContractID value is treated as absent.
            if (cbMarket.SelectedValue != null)
            {
                request.ContractID = cbMarket.SelectedValue.ID;
                request.ContractIDSpecified = true;
            }

            // Lists are cleared and the tab layout is set before the call starts, so stale rows
            // are not shown while the request is pending.
            ClearData();
            SetupOpenPositionsTab(IsToday);
            ChangeRequestStatus(true);
            Service.GetAnalyzeReportAsync(request);
        }

        /// <summary>
        /// Open positions apply only to today's periods. Reinsertion puts the tab just before
        /// Purchase And Sale, e.g. tabs Statistics, Purchase And Sale, Charts: index 1, giving
        /// Statistics, Open Positions, Purchase And Sale, Charts.
        /// </summary>
        void SetupOpenPositionsTab(bool isToday)
        {
            if (!isToday)
            {
                tabControl.TabPages.Remove(tpOpenPositions);
                return;
            }

            if (tabControl.TabPages.IndexOf(tpOpenPositions) < 0)
                tabControl.TabPages.Insert(tabControl.TabPages.IndexOf(tpPurchaseAndSale), tpOpenPositions);
        }

        void ClearData()
        {
            lvStats.List.Clear();
            lvOpenPositions.List.Clear();
            lvPurchaseAndSale.List.Clear();
        }

        /// <summary>
        /// The action is bound to bRequest through the action list, so disabling it blocks a second
        /// request while one is pending and the button shows "Processing...".
        /// </summary>
        void ChangeRequestStatus(bool isProcessing)
        {
            actRequestReport.Enabled = !isProcessing;
            actRequestReport.Text = isProcessing ? "Processing..." : "Request";
        }
    }
}

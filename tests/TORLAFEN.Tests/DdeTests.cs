using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.UI;
using Xunit;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The DDE server as the program joins it: the program's DDE manager, enabled as the main window
    /// enables it after the log-on, serves a spreadsheet (the DDEML stand-in's client, ddeclient) from
    /// the client logged on to the trading server's stand-in.
    /// </summary>
    public class DdeTests
    {
        /// <summary>
        /// Logs on as the program does: the client's events come on this (the UI) thread, which the
        /// test pumps; then the DDE manager is enabled.
        /// </summary>
        static TORLAFENClient LogOn(out DDE.Manager dde)
        {
            s_context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var client = new TORLAFENClient();
            bool done = false;
            client.OnLoginComplete += () => done = true;
            client.Connect("127.0.0.1", TestServer.Port, "demo", "demo");
            Assert.True(WaitWithEvents(() => done), "no log-on");
            Global.LoggedUserName = "demo";
            // The program has one client, whose events the hub takes at the start; here each test has its own.
            HubInitialized.SetValue(Hub.Instance, false);
            Hub.Instance.Initialize();
            Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(new AccountOrBlock(client.Accounts["DEMO1"]));
            // The services' sockets go to a folder of this run (the DDEML stand-in and ddeclient read DDEML_DIR).
            Environment.SetEnvironmentVariable("DDEML_DIR", Path.Combine(Path.GetTempPath(), "ddeml-" + Process.GetCurrentProcess().Id));
            dde = new DDE.Manager();
            Assert.Equal("1", client.Properties["DDE"]);
            dde.Enabled = UIGlobal.Storage.Get<DDE.DDEConfig>().AllowDDE;
            Assert.True(dde.Enabled);
            return client;
        }

        static SynchronizationContext s_context;
        static readonly FieldInfo HubInitialized = typeof(Hub).GetField("_initialized", BindingFlags.Instance | BindingFlags.NonPublic);

        static void LogOff(TORLAFENClient client, DDE.Manager dde)
        {
            dde.Enabled = false;
            client.Disconnect();
            HubInitialized.SetValue(Hub.Instance, false);
            SynchronizationContext.SetSynchronizationContext(s_context);
        }

        static bool WaitWithEvents(Func<bool> condition)
        {
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        /// <summary>The spreadsheet's stand-in, stubs/DDEML/bin/ddeclient, found above the tests' folder.</summary>
        static string ClientPath
        {
            get
            {
                for (var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(DdeTests).Assembly.Location)); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, "stubs", "DDEML", "bin", "ddeclient");
                    if (File.Exists(path))
                        return path;
                }
                throw new FileNotFoundException("ddeclient (built by test.sh) not found");
            }
        }

        /// <summary>Runs ddeclient with the arguments while pumping this thread; its output lines.</summary>
        static List<string> Spreadsheet(Func<List<string>, bool> enough, params string[] args)
        {
            var info = new ProcessStartInfo(ClientPath, string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            var lines = new ConcurrentQueue<string>();
            var errors = new ConcurrentQueue<string>();
            using (var process = new Process { StartInfo = info })
            {
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Enqueue(e.Data); };
                process.ErrorDataReceived += (s, e) => { if (e.Data != null) errors.Enqueue(e.Data); };
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                bool ok = WaitWithEvents(() => enough(new List<string>(lines)) || process.HasExited);
                // It leaves by itself: its advise stop and disconnect are served on this thread.
                if (!WaitWithEvents(() => process.HasExited))
                    process.Kill();
                process.WaitForExit();
                Assert.True(ok, "the spreadsheet got no answer: " + string.Join(" ", errors));
                return new List<string>(lines);
            }
        }

        /// <summary>A cell's value as the spreadsheet reads it; watch is called as this thread serves it.</summary>
        static string Request(string service, string topic, string item, Action watch = null)
        {
            List<string> lines = Spreadsheet(l => { watch?.Invoke(); return l.Count > 0; }, service, topic, "request", item);
            Assert.Single(lines);
            return lines[0];
        }

        /// <summary>A market order of the account moving its position in the contract by change; fault is said if it does not.</summary>
        static void Trade(TORLAFENClient client, API.Account account, API.Contract contract, int change, string fault)
        {
            int expected = (account.AvgPositions[contract]?.Net.Volume ?? 0) + change;
            NewOrderDraft draft = client.CreateDraft();
            draft.Account = account;
            draft.Contract = contract;
            draft.Side = change < 0 ? OrderSide.Sell : OrderSide.Buy;
            draft.Type = OrderType.Market;
            draft.Quantity = Math.Abs(change);
            client.SendOrder(draft);
            Assert.True(WaitWithEvents(() => (account.AvgPositions[contract]?.Net.Volume ?? 0) == expected), fault);
        }

        /// <summary>The text the program's own view gives the item's column, in the DDE culture.</summary>
        static string Shown<T>(TORLAFEN.UI.View.ExtView<T> view, string column, T item)
        {
            return DDE.Manager.CultureConvert(view[column].GetString(item));
        }

        [Fact]
        public void ASpreadsheetGetsAQuoteABalanceAndAPositionOfTheLoggedUser()
        {
            TORLAFENClient client = LogOn(out DDE.Manager dde);
            try
            {
                API.Account account = client.Accounts["DEMO1"];
                API.Contract contract = client.Contracts["ESZ5"];
                // Other tests leave positions on the server: this one moves the account's away from flat.
                int held = account.AvgPositions[contract]?.Net.Volume ?? 0;
                Trade(client, account, contract, held < 0 ? -2 : 2, "no position");
                client.Subscribe(contract);
                Assert.True(WaitWithEvents(() => contract.CurrentPrice != null), "no price");

                var quotes = new API.UI.Views.BaseQuotesView();
                // The price moves while the cell is read: the value is one the program held meanwhile.
                var shown = new HashSet<string> { Shown(quotes, "Last", contract) };
                // The quote's row comes once the hub has looked the contract up; till then the cell reads 0.
                string last = "0";
                Assert.True(TestServer.WaitFor(() => (last = Request("demo", "quote", "ESZ5?Last", () => shown.Add(Shown(quotes, "Last", contract)))) != "0"), "the quote's row never came");
                Assert.Contains(last, shown);

                Assert.Equal(Shown(new API.UI.Views.AccountSummaryView(), "Cash", account.TotalBalance),
                    Request("demo", "bal", "DEMO1?Cash"));
                Assert.Equal(Shown(new API.UI.Views.AvgPositionView(), "Net Pos", DDE.Manager.FindAccount("DEMO1").AvgPositions[contract]),
                    Request("demo", "pos", "DEMO1_ESZ5?Net Pos"));

                Trade(client, account, contract, held < 0 ? 2 : -2, "the position was not restored");
            }
            finally
            {
                LogOff(client, dde);
            }
        }

        [Fact]
        public void AnAdviseLoopOnAQuoteDeliversEachPriceChange()
        {
            TORLAFENClient client = LogOn(out DDE.Manager dde);
            try
            {
                API.Contract contract = client.Contracts["ESZ5"];
                List<string> lines = Spreadsheet(l => l.Count >= 3, "demo", "quote", "advise", "ESZ5?Last", "2");
                Assert.Equal(3, lines.Count);
                // The first line is the value when asked, after the advise started: a change just before
                // the asking may come as an advise too, with that value. The advised ones each differ.
                Assert.NotEqual(lines[1], lines[2]);
                Assert.Equal(contract.CurrentPrice.LastPrice, double.Parse(lines[2], DDE.Manager.DDECulture), 6);
            }
            finally
            {
                LogOff(client, dde);
            }
        }

        [Fact]
        public void AnOrderPokedToEdemoIsPlaced()
        {
            TORLAFENClient client = LogOn(out DDE.Manager dde);
            try
            {
                // The IB-style order cell: side, quantity, base symbol, type, expiry (December of a year ending in 5), exchange, order type, prices, time in force.
                Spreadsheet(l => false, "edemo", "ord", "poke", "id7?place?BUY_1_ES_FUT_202512_GLOBEX_MKT_0_DAY", "1");
                Assert.True(WaitWithEvents(() => client.Orders.Values.Any(o => o.Comments == "DDE:id7")), "the poked order was not placed");
            }
            finally
            {
                LogOff(client, dde);
            }
        }

        [Fact]
        public void TheTextAClientPokesIsTheItemsValueAsSent()
        {
            TORLAFENClient client = LogOn(out DDE.Manager dde);
            try
            {
                // One sheet links the cell; once it has the value, another pokes text into it.
                bool poked = false;
                List<string> lines = Spreadsheet(l =>
                {
                    if (l.Count == 1 && !poked)
                    {
                        poked = true;
                        Spreadsheet(p => false, "edemo", "news", "poke", "NEWSTYPE", "AB");
                    }
                    return l.Count >= 2;
                }, "edemo", "news", "advise", "NEWSTYPE", "1");
                Assert.Equal(new[] { "1", "AB" }, lines.Take(2));
            }
            finally
            {
                LogOff(client, dde);
            }
        }

        [Fact]
        public void TheIBStylePositionCellsFindThePositionsAgainWhenTheAccountIsPickedAgain()
        {
            TORLAFENClient client = LogOn(out DDE.Manager dde);
            try
            {
                API.Account account = client.Accounts["DEMO1"];
                API.Contract contract = client.Contracts["ESZ5"];
                int held = account.AvgPositions[contract]?.Net.Volume ?? 0;
                Trade(client, account, contract, held < 0 ? -1 : 1, "no position");

                string symbol = PositionCell("id1?Symbol");
                Assert.NotEqual("0", symbol);
                // The user picks another account, then this one again; the sheet links again each time.
                Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(client.Accounts["DEMO2"]);
                PositionCell("id1?Symbol");
                Hub.Instance.SelectedAccount.Value = MultiAssetAccountOrBlock.Get(account);
                Assert.Equal(symbol, PositionCell("id1?Symbol"));

                Trade(client, account, contract, held < 0 ? 1 : -1, "the position was not restored");
            }
            finally
            {
                LogOff(client, dde);
            }
        }

        /// <summary>
        /// A position cell's value while the sheet's AccTp cell of the same id binds the position; the
        /// sheet then leaves (the service reloads its positions when a sheet links again).
        /// </summary>
        static string PositionCell(string item)
        {
            var info = new ProcessStartInfo(ClientPath, "edemo acct advise " + item.Split('?')[0] + "?AccTp") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process cell = Process.Start(info))
            {
                string first = null;
                cell.OutputDataReceived += (s, e) => { if (e.Data != null && first == null) first = e.Data; };
                cell.BeginOutputReadLine();
                Assert.True(WaitWithEvents(() => first != null), "no answer to the AccTp cell");
                string value = Request("edemo", "acct", item);
                cell.Kill();
                cell.WaitForExit();
                // Its disconnect is served on this thread.
                DateTime until = DateTime.UtcNow.AddSeconds(1);
                WaitWithEvents(() => DateTime.UtcNow > until);
                return value;
            }
        }

        [Fact]
        public void TheIBStyleApiAnswersOnEdemo()
        {
            TORLAFENClient client = LogOn(out DDE.Manager dde);
            try
            {
                API.Contract contract = client.Contracts["ESZ5"];
                client.Subscribe(contract);
                Assert.True(WaitWithEvents(() => contract.CurrentPrice != null), "no price");
                // The sheet's request cell stays linked while the other cells read the contract it names.
                var info = new ProcessStartInfo(ClientPath, "edemo tik advise id1?req?ESZ5") { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process cell = Process.Start(info))
                {
                    string first = null;
                    cell.OutputDataReceived += (s, e) => { if (e.Data != null && first == null) first = e.Data; };
                    cell.BeginOutputReadLine();
                    Assert.True(WaitWithEvents(() => first != null), "no answer to the request cell");
                    Assert.Equal("OK", first);
                    var prices = new HashSet<double> { contract.CurrentPrice.LastPrice };
                    double last = double.Parse(Request("edemo", "tik", "id1?last", () => prices.Add(contract.CurrentPrice.LastPrice)));
                    Assert.Contains(last, prices);
                    cell.Kill();
                }
            }
            finally
            {
                LogOff(client, dde);
            }
        }
    }
}

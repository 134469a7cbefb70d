/*
 * Drives the remote API and the e-mail capture end to end. Each test logs a client on through
 * TestServer, switches on RemoteHost or CaptureManager, and then watches the client's orders until
 * the expected order or state appears. Remote calls and captured e-mails are served on the test's
 * own thread, so every wait goes through WaitWithEvents, which pumps window messages between
 * checks. Without that pumping they stay unserved until the wait gives up. Each test turns the
 * host or the capture off and disconnects the client in its finally block, because
 * RemoteHost.Instance and CaptureManager.Instance are shared with the tests that follow.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.DalraTor;
using TORLAFEN.Data;
using TORLAFEN.UI;
using Xunit;
using Order = TORLAFEN.API.Order;
using Task = System.Threading.Tasks.Task;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// AutoX as the program joins it: the remote API over IPC, and the capture of strategy e-mails
    /// that become orders through the hub, both against the trading server's stand-in.
    /// </summary>
    public class AutoXTests
    {
        /// <summary>
        /// Runs pending window messages before each check of the condition, so work posted to this
        /// thread can run while TestServer.WaitFor polls. The asserts treat the result of WaitFor
        /// as whether the condition held.
        /// </summary>
        static bool WaitWithEvents(Func<bool> condition)
        {
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        /// <summary>
        /// Formats with the invariant culture, so a tick of 0.25 is written as "0.25" even on a
        /// system whose decimal separator is a comma. This matters for the command line and the
        /// e-mail bodies built from it.
        /// </summary>
        static string Price(double price)
        {
            return price.ToString(CultureInfo.InvariantCulture);
        }

        [Fact]
        public void AClientProcessOverIpcGetsTheAccountsAndContractsAndSendsAnOrder()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                // As the settings form turns the remote API on.
                RemoteHost.Instance.Enabled = true;
                Assert.True(RemoteHost.Instance.Enabled, "the IPC channel did not start");
                double tick = client.Contracts["ESZ5"].TickSize;

                // The client's path is passed as the first argument to the executable of the
                // current process. The remaining arguments give DEMO1, ESZ5, Buy, 1, Limit and a
                // price of one tick.
                string exe = Path.Combine(Path.GetDirectoryName(typeof(AutoXTests).Assembly.Location), "AutoXClient.exe");
                var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                    string.Format("\"{0}\" DEMO1 ESZ5 Buy 1 Limit {1}", exe, Price(tick)))
                { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process process = Process.Start(start))
                {
                    // Reading the output starts before the wait. Otherwise the client could block
                    // on a full output pipe while this thread waits for it to exit.
                    Task<string> output = process.StandardOutput.ReadToEndAsync();
                    // The calls run on this (the UI) thread, so it pumps while the client works.
                    Assert.True(WaitWithEvents(() => process.HasExited), "the client did not finish");
                    string text = output.Result;
                    // The client's printed output is the failure message, so a non-zero exit code
                    // shows what the client wrote.
                    Assert.True(process.ExitCode == 0, text);
                    Assert.Contains("ACCOUNT DEMO1", text);
                    Assert.Contains("CONTRACT ESZ5", text);
                    Assert.Contains("SENT ", text);
                }

                Order order = null;
                // The order is recognised by the comment "AutoX client" it carries. The wait lasts
                // until the server reports the order as working, and the order is cancelled
                // afterwards.
                Assert.True(WaitWithEvents(() => (order = client.Orders.Values.FirstOrDefault(o => o.Comments == "AutoX client")) != null
                    && order.CurrentState == OrderState.Working), "the order did not reach the server");
                Assert.Equal("DEMO1", order.Account.Spec);
                Assert.Equal(tick, order.Price);
                client.CancelOrder(order);
            }
            finally
            {
                // Turned off even when an assert fails, because RemoteHost.Instance is shared by
                // every test here and each one turns it on again.
                RemoteHost.Instance.Enabled = false;
                client.Disconnect();
            }
        }

        [Fact]
        public void AClientThatFreezesAgainBeforeItUnfreezesIsStillServed()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                RemoteHost.Instance.Enabled = true;
                Assert.True(RemoteHost.Instance.Enabled, "the IPC channel did not start");
                // Activator.GetObject returns a proxy to the object published at this IPC URI.
                // Calls through the proxy go over the channel that RemoteHost opened.
                var trader = (TORLAFEN.API.Remoting.Functions)Activator.GetObject(typeof(TORLAFEN.API.Remoting.Functions), "ipc://TORLAFENTraderChannel/AutoX");

                // A strategy's calculation that freezes the program again while it is frozen.
                Task<int> calls = Task.Run(() => { trader.Freeze(); trader.Freeze(); int accounts = trader.AccountsCount(); trader.Unfreeze(); return accounts; });
                // Freeze is called twice before a single Unfreeze. The test passes only if
                // AccountsCount still returns, with the same count the client sees, while this
                // thread pumps messages for the served calls.
                Assert.True(WaitWithEvents(() => calls.IsCompleted), "the calls did not finish");
                Assert.Equal(client.Accounts.Count, calls.Result);
            }
            finally
            {
                RemoteHost.Instance.Enabled = false;
                client.Disconnect();
            }
        }

        [Fact]
        public void ADraftWithAFractionalTrailingStopIsStillServed()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                RemoteHost.Instance.Enabled = true;
                Assert.True(RemoteHost.Instance.Enabled, "the IPC channel did not start");
                var trader = (TORLAFEN.API.Remoting.Functions)Activator.GetObject(typeof(TORLAFEN.API.Remoting.Functions), "ipc://TORLAFENTraderChannel/AutoX");

                // A trailing stop a quarter point behind, then the draft's times: the draft is read back from its handle.
                Task<string> calls = Task.Run(() => trader.SetDraftTime(trader.SetDraftTrailingStop(trader.CreateDraft("Buy", 1, "Market", 0, 0, "", "ts"), 4500, 0.25), DateTime.Today.AddHours(8), default(DateTime)));
                // CreateDraft returns a handle, which SetDraftTrailingStop and then SetDraftTime
                // take. SetDraftTime returns the draft as text, and its last tab-separated field
                // must read 4500 and 0.25 with a decimal point.
                Assert.True(WaitWithEvents(() => calls.IsCompleted), "the calls did not finish");
                Assert.EndsWith("\tTrailingStop,4500,0.25", calls.Result);

                // The same on a system whose numbers have a decimal comma, on the thread that serves the calls.
                CultureInfo culture = CultureInfo.CurrentCulture;
                // Only this thread's culture changes. The Functions object is created and called
                // directly here, not over the channel, so its formatting runs under de-DE, where
                // the current culture would print 0.25 as 0,25.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    var local = new TORLAFEN.API.Remoting.Functions();
                    Assert.EndsWith("\tTrailingStop,4500,0.25", local.SetDraftTime(local.SetDraftTrailingStop(local.CreateDraft("Buy", 1, "Market", 0, 0, "", "ts"), 4500, 0.25), DateTime.Today.AddHours(8), default(DateTime)));
                }
                finally
                {
                    // Restored in a finally block so that de-DE does not carry over to later tests
                    // on this thread.
                    CultureInfo.CurrentCulture = culture;
                }
            }
            finally
            {
                RemoteHost.Instance.Enabled = false;
                client.Disconnect();
            }
        }

        [Fact]
        public void AnExtendedMapLineWhoseOrderTypeMappingWasDeletedIsSaved()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                // The line's default order type mapping has since been deleted from the settings.
                var line = new ExtendedMapLine { TSSymbol = "ES", TORLAFENSymbol = "ES", Account = "DEMO1", DefaultSignalOrderMap = "Deleted" };
                // btnOK_Click is private, so it is invoked through reflection with a null sender.
                // The form gets an empty symbol list and a new TSConfig, so the mapping named
                // "Deleted" is not among its settings. After OK the line must keep both its symbol
                // and that mapping name.
                using (var form = new TORLAFEN.DalraTor.UI.ExtendedMappingForm(line, new System.Collections.Generic.List<SymbolMapping>(), new TSConfig()))
                    form.GetType().GetMethod("btnOK_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal("ES", line.TORLAFENSymbol);
                Assert.Equal("Deleted", line.DefaultSignalOrderMap);
            }
            finally
            {
                client.Disconnect();
            }
        }

        /// <summary>
        /// The only sender involved: StartCapture sets it as FromField, and Mail sends from it.
        /// </summary>
        const string From = "strategy@localhost";

        /// <summary>Captures the e-mails of workspace Demo: ES of the platform is ES here, on DEMO1.</summary>
        static TORLAFENClient StartCapture()
        {
            TORLAFENClient client = TestServer.LogOn();
            // Left unchanged when another test has already set it.
            if (Global.Labeling == null)
                Global.Labeling = new TORLAFEN.API.UI.LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
            // Order confirmations and cancel alerts are turned off, so no dialog waits for an
            // answer while an e-mail becomes an order.
            Global.GlobalConfig.Alerts.ConfirmationOrder = false;
            Global.GlobalConfig.Alerts.CancelOrder = false;
            TSConfig config = CaptureManager.Instance.Config;
            config.FromField = From;
            config.Confirmation = false;
            config.SendMode = SendMode.AsIs;
            config.UseExtendedMap = false;
            // Port 0 lets the system choose a free loopback port. The listener is stopped at once,
            // and its port is handed to the capture, which listens on it once activated.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            config.ListenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Maps workspace Demo to account DEMO1 and symbol ES to ES. This matches the
            // "Workspace: Demo" line that Mail writes.
            var mapping = new AccountMapping("Demo", "DEMO1");
            mapping.SymbolMappings.Add(new SymbolMapping { TS = "ES", TORLAFEN = "ES" });
            config.AccountMappings.Clear();
            config.AccountMappings.Add(mapping);
            CaptureManager.Instance.Activated = true;
            return client;
        }

        /// <summary>Sends a strategy e-mail to the capture port as the platform does (the listener hands it to this thread).</summary>
        static void Mail(string subject, string order, string signal = "Breakout")
        {
            // Builds the body lines: the subject, then the Order, Signal, Workspace and Interval
            // fields. For example, the default signal gives "Signal: Breakout", and the captured
            // order's comment then starts with "AutoX: Breakout".
            string body = string.Join("\r\n", subject, "Order: " + order, "Signal: " + signal, "Workspace: Demo", "Interval: 5 min.");
            var smtp = new SmtpClient("127.0.0.1", CaptureManager.Instance.Config.ListenPort);
            // SmtpClient.Send blocks until the capture answers, and the capture is served through
            // this thread's messages. So the send runs on a pool thread while this thread pumps.
            Task send = Task.Run(() => smtp.Send(new MailMessage(From, "trader@localhost", subject, body)));
            Assert.True(WaitWithEvents(() => send.IsCompleted), "the e-mail was not taken");
            // Wait rethrows any exception from the send, so an SMTP error fails the test here.
            send.Wait();
        }

        [Fact]
        public void AStrategyEmailBecomesAWorkingOrderAndItsCancelCancelsIt()
        {
            TORLAFENClient client = StartCapture();
            try
            {
                // A one-tick price in invariant form. The e-mail names the contract ESZ05, while
                // the client knows it as ESZ5.
                string tick = Price(client.Contracts["ESZ5"].TickSize);
                Mail("TradeStation - Strategy Active Order for ESZ05", "Buy 1 ESZ05 @ " + tick + " Limit");
                Order order = null;
                Assert.True(WaitWithEvents(() => (order = client.Orders.Values.FirstOrDefault(o => o.Comments.StartsWith("AutoX: Breakout"))) != null
                    && order.CurrentState == OrderState.Working), "no working order");
                // The order must be on the same contract object the client holds for ESZ5, not
                // merely an equal one.
                Assert.Same(client.Contracts["ESZ5"], order.Contract);
                Assert.Equal("DEMO1", order.Account.Spec);
                Assert.Equal(OrderSide.Buy, order.Side);

                // A canceled-order e-mail with the same order line must find the working order and
                // cancel it.
                Mail("TradeStation - Strategy Canceled Order for ESZ05", "Buy 1 ESZ05 @ " + tick + " Limit");
                Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Cancelled), "not cancelled");
            }
            finally
            {
                CaptureManager.Instance.Activated = false;
                client.Disconnect();
            }
        }

        [Fact]
        public void AMalformedStrategyEmailIsLoggedAndRefused()
        {
            TORLAFENClient client = StartCapture();
            // The alert goes over the program's window.
            var window = new Form();
            window.Show();
            try
            {
                int orders = client.Orders.Count;
                // "some" is not a number, so the capture logs the error "Incorrect Quantity:
                // SOME", in upper case, and sends no order; the unchanged order count checks that
                // second part.
                Mail("TradeStation - Strategy Active Order for ESZ05", "Buy some ESZ05 @ 1 Limit", "Malformed");
                Assert.Contains(CaptureManager.Instance.Logs, log => log.Level == LogLevel.Error && log.Message == "Incorrect Quantity: SOME");
                Assert.Equal(orders, client.Orders.Count);
            }
            finally
            {
                CaptureManager.Instance.Activated = false;
                // The error alert stays open as a MessageDialog. It is closed from a copy of the
                // list, because closing a form changes Application.OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form is MessageDialog)
                        form.Close();
                window.Close();
                client.Disconnect();
            }
        }
    }
}

/*
 * Drives the logged-on main window, shared through a class fixture, with xUnit facts that run its
 * menu actions, log it off and on against a local test server, and check settings, layouts, alerts
 * and order tickets. Private actions, fields and methods of MainForm and of the server are reached
 * by reflection. Modal dialogs are answered by WinForms timers, which tick on this thread even
 * inside a dialog's own message loop. All facts share one window and the global configuration, so
 * many of them put back what they changed in finally blocks or closing steps. WaitFor pumps the
 * message queue while it polls, which keeps events, timers and BeginInvoke calls running on the
 * test's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.API.UI.Panels.Positions;
using TORLAFEN.Trader;
using TORLAFEN.Trader.Dialogs;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Storage;
using Xunit;
using Action = TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The program's start and its settings, through the main window Main builds (shared with the
    /// menu tests), against the trading server's stand-in.
    /// </summary>
    public class TraderTests : IClassFixture<MainFormMenuTests.LoggedOnMainForm>
    {
        /// <summary>
        /// Every fact acts on this same window instance, so state left by one fact is seen by the
        /// next.
        /// </summary>
        readonly MainForm _form;

        /// <summary>
        /// xUnit builds a new TraderTests for each fact but hands in the same fixture, so the flag
        /// below is set again before every fact.
        /// </summary>
        public TraderTests(MainFormMenuTests.LoggedOnMainForm fixture)
        {
            _form = fixture.Form;
            // The quick start page opens once after a log-on when the program is idle, which
            // under the tests comes only in a dialog's loop, where it would block that dialog.
            Global.GlobalConfig.OpenQuickStart_3_5_12 = false;
        }

        void Execute(string actionName)
        {
            // Actions are private fields of MainForm looked up by name. An unknown name makes
            // GetField return null, and the GetValue call then throws, so a misspelled action
            // fails the fact at once.
            var action = (Action)typeof(MainForm).GetField(actionName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
            // Runs on the test thread. An action that shows a modal dialog returns only after that
            // dialog closes, which is why callers start their answering timers before calling
            // this.
            action.Execute();
        }

        static bool WaitFor(Func<bool> condition)
        {
            // Application.DoEvents runs before every check, so window messages, timers and queued
            // invokes for this thread are handled while waiting. Without it, nothing raised on the
            // UI thread could make the condition true. The result is whatever TestServer.WaitFor
            // returns, which callers either assert or ignore.
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        [Fact]
        public void TheDefaultLayoutOpensItsPanelsWithTheirRightClickMenus()
        {
            // What a first start opens (other tests change the shared window's workspace).
            ExecuteAnswering("actRestoreDefaultLayout", null);
            // Restoring the default layout must leave at least one order list panel.
            Assert.NotEmpty(ViewManager.Manager.GetPanels<OpenedOrderListPanel>());
            // The layout's own menu (Default.xml) is the one a right click shows: Exit is on it.
            PositionsPanel positions = ViewManager.Manager.GetPanels<PositionsPanel>().Last(p => !p.IsDisposed);
            Assert.Contains(positions.ContextMenu.Items.Cast<ToolStripItem>(), item => item.Text == "Exit");
        }

        [Fact]
        public void LogOnSaysAWrongPasswordAndAsksAgain()
        {
            // Logs off first, so that the log-on action below has to prompt.
            Execute("actLogoff");
            Assert.True(WaitFor(() => !TORLAFENClient.Global.CompleteConnected), "not logged off");
            // Points the next log-on at the local test server on the port TestServer.Port gives.
            Global.LoginSettings.ServerHost = "127.0.0.1";
            Global.LoginSettings.ServerPort = TestServer.Port;

            // The account picked last in the Accounts menu is selected again once logged on.
            Global.GlobalConfig.SelectedAccount = "DEMO2";
            // The timer takes one password per visible log-on dialog: "wrong" for the first and
            // "demo" for the second. Once the queue is empty, any further log-on dialog is left
            // open, so the fact fails instead of looping.
            var passwords = new Queue<string>(new[] { "wrong", "demo" });
            bool toldWrong = false;
            // A WinForms timer ticks on this thread even while a modal dialog's loop runs, which
            // is how it can answer dialogs that Execute opens.
            var answer = new Timer { Interval = 100 };
            answer.Tick += (sender, e) =>
            {
                // ToList copies the open forms because closing one while enumerating would change
                // Application.OpenForms.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    var logon = open as LogonDialog;
                    if (logon != null && logon.Visible && passwords.Count > 0)
                    {
                        logon.UserName = "demo";
                        logon.Password = passwords.Dequeue();
                        // Setting DialogResult on a modal dialog closes it and returns OK to the
                        // ShowDialog call that opened it.
                        logon.DialogResult = DialogResult.OK;
                    }
                    var message = open as MessageDialog;
                    // Any visible message dialog is taken as the wrong-password notice. It is
                    // closed so that the log-on can ask again.
                    if (message != null && message.Visible)
                    {
                        toldWrong = true;
                        message.Close();
                    }
                }
            };
            answer.Start();
            try
            {
                Execute("actLogon");
                Assert.True(WaitFor(() => TORLAFENClient.Global.CompleteConnected), "not logged on");
            }
            finally
            {
                // Stopped in finally, so the timer cannot answer dialogs in later facts even when
                // the log-on assert fails.
                answer.Stop();
            }
            // Both the recorded message and the emptied queue show that the log-on dialog came
            // back a second time.
            Assert.True(toldWrong, "the wrong password was not told");
            Assert.Empty(passwords);
            // The null-conditional keeps this check false until an account is selected; then the
            // account's Any.Spec must equal the saved name.
            Assert.True(WaitFor(() => Hub.Instance.SelectedAccount.Value?.Any.Spec == "DEMO2"), "the saved account is not selected");
            // Clears both the selection and the saved name, so later facts start with no account
            // chosen.
            Hub.Instance.SelectedAccount.Value = null;
            Global.GlobalConfig.SelectedAccount = string.Empty;
            Assert.NotEmpty(TORLAFENClient.Global.Accounts);
        }

        [Fact]
        public void TheAccountSavedBehindASeparatorAndTheOnlyAccountAreSelectedAtLogOn()
        {
            // Takes the window's own client from its private field, so Connect runs the log-on
            // path the window is wired to rather than a fresh client.
            var client = (TORLAFENClient)typeof(MainForm).GetField("_torlafenClient", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
            // demo's EQ1 stands after the futures accounts and a separator; spread has SPREAD1 alone.
            // The last log-on, as demo with nothing saved, leaves the window as the other tests had it.
            foreach (var (user, saved, selected) in new[] { ("demo", "EQ1", "EQ1"), ("spread", "", "SPREAD1"), ("demo", "", (string)null) })
            {
                Execute("actLogoff");
                Assert.True(WaitFor(() => !TORLAFENClient.Global.CompleteConnected), "not logged off");
                // The saved name is set before connecting because the log-on is what reads it.
                Global.GlobalConfig.SelectedAccount = saved;
                client.Connect("127.0.0.1", TestServer.Port, user, user);
                // In the third case selected is null, and Value?.Any.Spec is also null when no
                // account is selected. So the check passes once connected with nothing chosen.
                Assert.True(WaitFor(() => TORLAFENClient.Global.CompleteConnected && Hub.Instance.SelectedAccount.Value?.Any.Spec == selected), user + " has not " + selected + " selected");
            }
        }

        [Fact]
        public void ADroppedConnectionIsReconnectedAsAutoReconnectSays()
        {
            TORLAFENClient client = TORLAFENClient.Global;
            // Precondition: the fixture's session is up.
            Assert.True(WaitFor(() => client.CompleteConnected), "not logged on");

            // Not to reconnect: the connection stays closed, and no error is told.
            Global.LoginSettings.AutoReconnect = false;
            // Closing the server-side sockets makes the client see a drop it did not ask for.
            DropSessions("demo");
            Assert.True(WaitFor(() => client.ConnectionClosed), "the drop was not seen");
            // The status bar label is a private field of the window. Its text must turn to
            // Disconnected.
            var status = (ToolStripItem)typeof(MainForm).GetField("lbConnectionStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
            Assert.True(WaitFor(() => status.Text == "Disconnected"), "the status bar says " + status.Text);
            // Waits a full second, so a reconnect or an error message, if one had started, would
            // have had time to appear. WaitFor's result is ignored here.
            DateTime told = DateTime.UtcNow.AddSeconds(1);
            WaitFor(() => DateTime.UtcNow > told);
            Assert.False(client.CompleteConnected);
            Assert.DoesNotContain(Application.OpenForms.OfType<MessageDialog>(), m => m.Visible);

            // To reconnect: the client logs on again by itself.
            client.Connect("127.0.0.1", TestServer.Port, "demo", "demo");
            Assert.True(WaitFor(() => client.CompleteConnected), "not logged on");
            // AutoReconnect is switched on only after the manual log-on, so that log-on is not
            // counted as a reconnect.
            Global.LoginSettings.AutoReconnect = true;
            bool dropped = false, again = false;
            // dropped keeps the disconnect event's argument. again turns true only on a log-on
            // that follows an unexpected drop, so a log-on with no prior drop does not pass.
            OnDisconnectedEvent onDisconnected = unexpected => dropped = unexpected;
            OnLoginCompleteEvent onLoginComplete = () => again = dropped;
            client.OnDisconnected += onDisconnected;
            client.OnLoginComplete += onLoginComplete;
            try
            {
                DropSessions("demo");
                // The failure text says which half is missing: if dropped is false, the disconnect
                // event never came.
                Assert.True(WaitFor(() => again), dropped ? "not logged on again" : "the drop was not seen");
            }
            finally
            {
                // Handlers are removed in finally because the global client outlives this fact.
                client.OnDisconnected -= onDisconnected;
                client.OnLoginComplete -= onLoginComplete;
            }
            Assert.NotEmpty(client.Accounts);
        }

        [Fact]
        public void ADisconnectByAnotherSessionIsToldOnce()
        {
            TORLAFENClient client = TORLAFENClient.Global;
            Assert.True(WaitFor(() => client.CompleteConnected), "not logged on");
            // A second session for the same user, used to kick the program's session from the
            // server side.
            TORLAFENClient other = TestServer.LogOn();
            // A new client takes the place of the program's one as the global client: it is given back.
            typeof(TORLAFENClient).GetProperty("Global").SetValue(null, client);
            // The highest session ID is taken as the new client's own. The loop below disconnects
            // every other session of the user.
            int own = other.LoggedUserClients.Max(session => session.ID);
            // A set, so a dialog seen on several ticks is counted once. Assert.Single then
            // requires exactly one distinct message.
            var told = new HashSet<Form>();
            using (var answer = new Timer { Interval = 100 })
            {
                answer.Tick += (sender, e) =>
                {
                    foreach (MessageDialog message in Application.OpenForms.OfType<MessageDialog>().Where(m => m.Visible).ToList())
                    {
                        told.Add(message);
                        message.Close();
                    }
                };
                answer.Start();
                foreach (LoggedUserClient session in other.LoggedUserClients.Where(session => session.ID != own).ToList())
                    other.DisconnectClient(session);
                Assert.True(WaitFor(() => client.ConnectionClosed), "not disconnected");
                // Two more seconds, during which any second message would still be caught and
                // counted by the timer.
                DateTime settled = DateTime.UtcNow.AddSeconds(2);
                WaitFor(() => DateTime.UtcNow > settled);
            }
            // The extra session is closed and the program logs on again, so later facts find it
            // connected.
            other.Disconnect();
            client.Connect("127.0.0.1", TestServer.Port, "demo", "demo");
            Assert.True(WaitFor(() => client.CompleteConnected), "not logged on again");
            Assert.Single(told);
        }

        [Fact]
        public void DataFeedEntitlementOpensTheMarketDataPageOnceLoggedOn()
        {
            Assert.True(WaitFor(() => TORLAFENClient.Global.CompleteConnected), "not logged on");
            // The entitlements URL is set to a blank page, and url keeps it so the page's window
            // can be found by its title afterwards.
            string url = UIGlobal.DataFeedEntitlementsUrl = "about:blank";
            bool prompted = false;
            using (var answer = new Timer { Interval = 100 })
            {
                answer.Tick += (sender, e) =>
                {
                    foreach (MessageDialog message in Application.OpenForms.OfType<MessageDialog>().Where(m => m.Visible).ToList())
                    {
                        prompted = true;
                        message.Close();
                    }
                };
                answer.Start();
                // The return value says whether the page opened. Meanwhile the timer records and
                // closes any message dialog.
                Assert.True(Global.ShowMarketDataPage(), "the page was not opened");
            }
            // Without a browser the page opens in a window of the program's own.
            foreach (Form page in Application.OpenForms.Cast<Form>().Where(f => f.Text == url).ToList())
                page.Close();
            Assert.False(prompted, "the login prompt came");
        }

        [Fact]
        public void TheClocksMenuShowsTheFullDate()
        {
            // The clock options live on the status strip's context menu, reached through the
            // window's private field.
            var status = (StatusStrip)typeof(MainForm).GetField("statusStrip1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
            var clock = (ToolStripItem)typeof(MainForm).GetField("lbClock", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
            var fullDate = (ToolStripMenuItem)status.ContextMenuStrip.Items["showFullDateToolStripMenuItem"];
            // PerformClick runs the item's click handler as a user's click would.
            fullDate.PerformClick();
            try
            {
                // The current culture's short date ("d" format) must appear in the clock text.
                Assert.True(WaitFor(() => clock.Text.Contains(DateTime.Now.ToString("d"))), "the clock shows " + clock.Text);
            }
            finally
            {
                // Unchecked again in finally, even if the assert fails.
                fullDate.Checked = false;
            }
        }

        [Fact]
        public void SendWorkspaceHandsTheWorkspaceFileToTheMailClient()
        {
            // A fresh temp folder named by a GUID holds the workspace file and the outbox, so runs
            // do not collide.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "send-" + Guid.NewGuid().ToString("N"))).FullName;
            string file = Path.Combine(folder, "sent." + WorkspaceHandlers.WorkspaceExtension);
            // The current layout becomes the file's content, which is later compared with the
            // mailed attachment.
            File.WriteAllText(file, ViewManager.Manager.Layout);
            // The mail client's stand-in (stubs/Win32) takes the message into this folder.
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", Path.Combine(folder, "outbox"));
            // The workspace the user opened (its setter is the library's own).
            typeof(WorkspaceHandlers).GetProperty("CurrentFilename").SetValue(WorkspaceHandlers.Instance, file);
            try
            {
                ExecuteAnswering("actSendWorkspace", null);
            }
            finally
            {
                // Runs in finally, so the outbox variable and the open workspace are reset even if
                // sending throws.
                Environment.SetEnvironmentVariable("MAPI_OUTBOX", null);
                ExecuteAnswering("actNewWorkspace", null);
            }
            // Single requires exactly one mail folder in the outbox.
            string mail = Directory.GetDirectories(Path.Combine(folder, "outbox")).Single();
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path.Combine(mail, Path.GetFileName(file))));
            Assert.Contains("Attachment: " + Path.GetFileName(file), File.ReadAllText(Path.Combine(mail, "message.txt")));
            // Removes the folder, the outbox and the mail inside it.
            Directory.Delete(folder, true);
        }

        /// <summary>The trading server's stand-in closes the user's sessions, as a dropped line would.</summary>
        static void DropSessions(string userName)
        {
            // Presence is not public, so it is found by name in the assembly that holds
            // TradingServer.Listener.
            Type presence = typeof(TradingServer.Listener).Assembly.GetType("TradingServer.Presence");
            // Its static Sessions dictionary has the session objects as its keys.
            var sessions = (System.Collections.IDictionary)presence.GetField("Sessions", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Locks on the server's own Sync object so the server does not change the sessions
            // while they are walked. The keys are also copied with ToList.
            lock (presence.GetField("Sync", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
                foreach (object session in sessions.Keys.Cast<object>().ToList())
                {
                    // Each session's private User property gives the name compared with userName.
                    // Every matching session has its socket closed, so all of that user's sessions
                    // drop.
                    var user = (TradingServer.ServerUser)session.GetType().GetProperty("User", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(session);
                    if (user.Name == userName)
                        ((TORLAFEN.CommLib.ProtoSocket)session.GetType().GetField("m_socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(session)).Close();
                }
        }

        [Fact]
        public void SavedSettingsAreTheNextStarts()
        {
            Global.LoginSettings.LastUserName = "other";
            // Writes the settings to the storage file.
            Execute("actSaveSettings");

            // A separate XmlStorage reads the file as the next start would, so the check does not
            // see the in-memory settings.
            var next = new XmlStorage();
            next.Load(Config.Instance.StorageFilename, null, null, false);
            Assert.Equal("other", next.Get<LoginSettings>().LastUserName);
        }

        [Fact]
        public void RemoteApiStartsAfterLogOnAsTheSettingsSay()
        {
            var capture = TORLAFEN.DalraTor.CaptureManager.Instance;
            capture.Config.ExtensionEnabled = true;
            try
            {
                // What the main window runs once logged on.
                typeof(MainForm).GetMethod("CheckTSStatus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_form, null);
                // After the check has run, the remote host must be enabled.
                Assert.True(TORLAFEN.DalraTor.RemoteHost.Instance.Enabled);

                // The extension's call runs on the window's thread, which is pumped meanwhile.
                var call = System.Threading.Tasks.Task.Run(() => ((TORLAFEN.API.Remoting.Functions)Activator.GetObject(
                    typeof(TORLAFEN.API.Remoting.Functions), "ipc://TORLAFENTraderChannel/AutoX")).AccountsCount());
                // The call blocks on a pool thread while WaitFor pumps this one. Reading
                // call.Result before it completes would block the thread the call needs.
                Assert.True(WaitFor(() => call.IsCompleted), "the remote API did not answer");
                // The remote count must match the client's own accounts.
                Assert.Equal(TORLAFENClient.Global.Accounts.Count, call.Result);
            }
            finally
            {
                // Both are switched off in finally, so the remote host does not stay enabled for
                // later facts.
                capture.Config.ExtensionEnabled = false;
                TORLAFEN.DalraTor.RemoteHost.Instance.Enabled = false;
            }
        }

        [Fact]
        public void ExportedSettingsComeBackByImport()
        {
            // The default layout holds a floating window.
            ExecuteAnswering("actRestoreDefaultLayout", null);
            // This value is flipped after the export, and the import must bring it back.
            bool clearOrder = Global.GlobalConfig.ClearOrder;
            Global.LoginSettings.LastUserName = "exported";
            // The folder the user browses to (Mono's dialogs start on the Desktop, missing here): an
            // empty one, as Mono's file dialog can hang on closing while it draws a picture's thumbnail.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"))).FullName;
            string exported = Path.Combine(folder, "export.xml");
            // ChangeExtension turns "export.xml" into "export.again.xml", the second export
            // compared with the first.
            string again = Path.ChangeExtension(exported, ".again.xml");
            // Both private file dialogs of the window start in the temp folder.
            foreach (string dialog in new[] { "sfdExportXML", "ofdImportXml" })
                ((FileDialog)typeof(MainForm).GetField(dialog, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form)).InitialDirectory = folder;
            // A price alert and a daily loss limit: the program's handlers of them follow the import.
            Assert.True(WaitFor(() => TORLAFENClient.Global.CompleteConnected), "not logged on");
            Account account = TORLAFENClient.Global.Accounts.First();
            // A monitoring daily loss config for the first account, dated today, goes into the
            // export.
            Global.GlobalConfig.DailyLossConfigs.Add(new TORLAFEN.API.UI.DailyLossLimit.DailyLossConfig(account.Name) { IsMonitoring = true, CurrentNetLiqDay = DateTime.Today });
            // The price stays at double.MaxValue through the export. It is set to 0 only after the
            // import, when the alert is expected to fire.
            Global.GlobalConfig.PriceAlerts.Alerts.Add(new PriceAlert { Symbol = "ESZ5", Price = double.MaxValue, Sign = 1, Text = "imported" });
            ExecuteAnswering("actExportXML", exported);
            // Cleared, so the only way they can return is through the import.
            Global.GlobalConfig.DailyLossConfigs.Clear();
            Global.GlobalConfig.PriceAlerts.Clear();

            Global.GlobalConfig.ClearOrder = !clearOrder;
            Global.LoginSettings.LastUserName = "changed";
            // A new workspace between export and import, so what follows comes from the imported
            // file.
            ExecuteAnswering("actNewWorkspace", null);
            ExecuteAnswering("actImportXML", exported);

            Assert.Equal(clearOrder, Global.GlobalConfig.ClearOrder);
            Assert.Equal("exported", Global.LoginSettings.LastUserName);
            // Exporting the imported settings again must give the same file as the first export.
            ExecuteAnswering("actExportXML", again);
            // A font left at the default family is read back under Mono's name for it (DejaVu Sans).
            Func<string, string> settings = name => System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(name), @"\s*<Family>[^<]*</Family>", "");
            Assert.Equal(settings(exported), settings(again));
            // The imported config for the account must still be monitoring.
            Assert.True(TORLAFEN.API.UI.DailyLossLimit.DailyLossManager.Instance.GetOrCreateDailyLossConfig(account).IsMonitoring);
            // Cleared so the loss limit does not act in later facts.
            Global.GlobalConfig.DailyLossConfigs.Clear();
            // Single also requires that the import brought back exactly one alert. A price of 0
            // lets the next ESZ5 price update fire it.
            Global.GlobalConfig.PriceAlerts.Alerts.Single().Price = 0;
            // Subscribing brings ESZ5 prices for the alert to check.
            TORLAFENClient.Global.Subscribe(TORLAFENClient.Global.Contracts["ESZ5"]);
            // The program presents it as its alert settings say (a message, by default).
            Assert.True(WaitFor(() => Application.OpenForms.OfType<MessageDialog>().Any(m => m.Visible)), "the imported alert did not fire");
            foreach (MessageDialog message in Application.OpenForms.OfType<MessageDialog>().ToList())
                message.Close();
            // Removes both exports and their folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs the action; its file dialog (Mono's form) is answered with the file, and any other
        /// dialog (save the workspace first?) with No.
        /// </summary>
        void ExecuteAnswering(string actionName, string file)
        {
            // Set once the file name is typed and Save or Open is queued. A file dialog still
            // showing after that is cancelled.
            bool named = false;
            // The using disposes the timer after the action returns, so it answers only dialogs
            // this action opened.
            using (var answer = new Timer { Interval = 100 })
            {
                answer.Tick += (sender, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // The main window, hidden forms and plain DialogBase instances are left
                        // alone.
                        if (open == _form || !open.Visible || open.GetType() == typeof(DialogBase))
                            continue;
                        // The file dialog's form type is not public, so it is matched by its full
                        // name.
                        if (open.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                        {
                            // A file dialog still open after its answer refused it: it is cancelled,
                            // so the test fails and does not hang.
                            if (named)
                            {
                                open.DialogResult = DialogResult.Cancel;
                                continue;
                            }
                            // The first plain ComboBox that is not a DropDownList takes the file
                            // name.
                            Controls(open).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList && c.GetType() == typeof(ComboBox)).Text = file;
                            named = true;
                            // Clicked after this tick, so a message the dialog shows is answered too.
                            open.BeginInvoke((MethodInvoker)Controls(open).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick);
                        }
                        else if (open.Modal)
                            open.DialogResult = DialogResult.No;
                    }
                };
                answer.Start();
                // Started after the timer, since a modal dialog from the action blocks until
                // answered.
                Execute(actionName);
                // One more pass of the queue handles a click queued by the last tick before the
                // timer is disposed.
                Application.DoEvents();
            }
        }

        [Fact]
        public void AFillAlertNamingAnEmailGroupMailsTheGroup()
        {
            // A local SMTP host keeps what it is sent.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // the mail settings.
            listener.Start();
            var received = new System.Text.StringBuilder();
            // A background thread, so it cannot keep the test process alive.
            new System.Threading.Thread(() =>
            {
                // Until the test stops the listener.
                try
                {
                    while (true)
                        using (var socket = listener.AcceptTcpClient())
                        using (var reader = new StreamReader(socket.GetStream()))
                        using (var writer = new StreamWriter(socket.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                        {
                            // Greets with 220, answers 354 after DATA and 250 to every other line,
                            // and keeps each line received until QUIT. That makes received the
                            // full SMTP exchange, message bodies included.
                            writer.WriteLine("220 localhost");
                            for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT"); )
                            {
                                // Locked because the test thread reads received while this thread
                                // writes it.
                                lock (received) received.AppendLine(line);
                                writer.WriteLine(line.StartsWith("DATA") ? "354 Go on" : "250 OK");
                            }
                            writer.WriteLine("221 Bye");
                        }
                }
                catch (Exception e) when (e is System.Net.Sockets.SocketException || e is IOException || e is ObjectDisposedException)
                {
                    // The listener or its connection closed (a write to a closed socket would end the run).
                }
            }) { IsBackground = true }.Start();
            // Counts mails by occurrences of "Fill received": text with two occurrences splits
            // into three pieces, and 3 - 1 gives 2.
            Func<int> mails = () => { lock (received) return received.ToString().Split(new[] { "Fill received" }, StringSplitOptions.None).Length - 1; };
            // The mail settings, the fill config and its level are kept so the finally block can
            // put them back.
            MailSettings saved = Config.Instance.MailSettings;
            AlertConfig fill = Global.GlobalConfig.AlertPresentations[TORLAFEN.API.UI.Alerts.EventType.FillReceived].GetPriorityConfigs().Last();
            PresentationLevel level = fill.Level;
            TORLAFENClient client = TORLAFENClient.Global;
            try
            {
                // Tools > Sound Alerts: the fill event's e-mail group, and the mail settings that name it.
                Config.Instance.MailSettings = new MailSettings { SendMail = true, Sender = "trader@example.com", SmtpHost = "127.0.0.1", SmtpPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port };
                Config.Instance.MailSettings.Groups.Add(new MailGroup { Name = "Desk", Addresses = "desk@example.com" });
                fill.EmailGroup = "Desk";
                // The level is NoPresentation while the group is set, and a mail is still
                // expected.
                fill.Level = PresentationLevel.NoPresentation;

                var draft = client.CreateDraft();
                draft.Account = client.Accounts["DEMO2"];
                draft.Contract = client.Contracts["CLZ5"];
                draft.Side = TORLAFEN.Data.OrderSide.Buy;
                draft.Quantity = 1;
                draft.Type = TORLAFEN.Data.OrderType.Market;
                // A market buy of 1 CLZ5 on DEMO2, whose fill should send the first mail.
                client.SendOrder(draft);
                Assert.True(WaitFor(() => mails() == 1), "no mail: " + received);
                // The group's address must appear as a recipient in the exchange.
                Assert.Contains("RCPT TO:<desk@example.com>", received.ToString());
                // The position back, and its fill's mail too.
                draft.Side = TORLAFEN.Data.OrderSide.Sell;
                client.SendOrder(draft);
                Assert.True(WaitFor(() => mails() == 2), "no second mail");
            }
            finally
            {
                fill.EmailGroup = "";
                fill.Level = level;
                Config.Instance.MailSettings = saved;
                // Stopping the listener throws out of AcceptTcpClient, which ends the accept loop
                // through its catch.
                listener.Stop();
            }
        }

        [Fact]
        public void TheSideSetInOrderDefaultsShowsOnAClearedTicket()
        {
            // A copy, so the defaults can be restored after the clear below.
            var kept = Global.GlobalConfig.OrderDefaults.ToList();
            Global.GlobalConfig.OrderDefaults.Clear();
            // The selected account is DEMO1, wrapped by MultiAssetAccountOrBlock.Get.
            Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(TORLAFENClient.Global.Accounts["DEMO1"]));
            try
            {
                using (var answer = new Timer { Interval = 100 })
                {
                    answer.Tick += (sender, e) =>
                    {
                        var dialog = Application.OpenForms.OfType<DefaultOrderDialog>().FirstOrDefault(d => d.Visible);
                        if (dialog == null)
                            return;
                        // Stopped before answering, so the dialog is filled in and confirmed only
                        // once.
                        answer.Stop();
                        Controls(dialog).OfType<ComboBox>().Single(c => c.Name == "cbSide").SelectedItem = "Sell";
                        Controls(dialog).OfType<Button>().Single(b => b.Name == "btnOK").PerformClick();
                    };
                    answer.Start();
                        // The allocation blocks as the window's log-on handler sets them (the fixture logs on before the window listens).
                    Hub.Instance.AllocationBlocks.Set(TORLAFENClient.Global.AllocationBlocks);
                    // Opens the modal defaults dialog and returns once the timer has clicked OK.
                    Execute("actOrderDefaults");
                }
                // The order ticket's Clear starts a new order from the defaults.
                using (var ticket = new AbbreviatedOrderPanel())
                {
                    // The futures asset class is set before Clear builds the draft.
                    ticket.SetUIAssetClass(AssetPolicyType.Futures);
                    ticket.Clear();
                    // The cleared ticket's draft must carry the side chosen in the defaults.
                    Assert.Equal(TORLAFEN.Data.OrderSide.Sell, ticket.Ticket.GetDraft().Side);
                }
            }
            finally
            {
                Hub.Instance.SelectedAccount.Value = null;
                Global.GlobalConfig.OrderDefaults.Clear();
                // Puts back the defaults copied at the start.
                Global.GlobalConfig.OrderDefaults.AddRange(kept);
            }
        }

        [Fact]
        public void AnExitLimitOnAFutureShowsOnTheOrderTicket()
        {
            TORLAFENClient client = TORLAFENClient.Global;
            // As Positions' Exit Lmt fills it for a long position of 2 ESZ5.
            var draft = client.CreateDraft();
            draft.Contract = client.Contracts["ESZ5"];
            draft.Side = TORLAFEN.Data.OrderSide.Sell;
            draft.Quantity = 2;
            draft.Type = TORLAFEN.Data.OrderType.Limit;
            draft.Price = 4990;
            // The draft is handed to the order entry, which should show it on a ticket.
            OrderEntry.PopulateOrder(draft);
            // Lets the panel be created and laid out before it is looked up.
            Application.DoEvents();
            OrderEntry entry = ViewManager.Manager.GetPanels<OrderEntry>().Last(p => !p.IsDisposed);
            // IsType also returns the ticket cast to AbbreviatedOrderPanel.
            var ticket = Assert.IsType<AbbreviatedOrderPanel>(Controls(entry).OfType<MultiAssetTicket>().Single());
            OrderDraft shown = ticket.Ticket.GetDraft();
            // The price is written 4990.0 because boxed elements compare by type as well as value,
            // so an int 4990 would not equal a double.
            Assert.Equal(new object[] { TORLAFEN.Data.OrderSide.Sell, 2, TORLAFEN.Data.OrderType.Limit, 4990.0 }, new object[] { shown.Side, shown.Quantity, shown.Type, shown.Price });
        }

        [Fact]
        public void AnOSOTemplateSavedWithAThirdOrderReadsBackAllThree()
        {
            TORLAFENClient client = TORLAFENClient.Global;
            // The first order and the two it sends, told apart by their quantities.
            NewOrderDraft[] drafts = new[] { 1, 2, 3 }.Select(quantity =>
            {
                var draft = client.CreateDraft();
                draft.Contract = client.Contracts["ESZ5"];
                draft.Side = TORLAFEN.Data.OrderSide.Buy;
                draft.Quantity = quantity;
                return draft;
            }).ToArray();
            var templates = new OSOOrderTemplates();
            // The three drafts are stored under one name.
            templates.SetTemplate("Entry and two exits", drafts[0], drafts[1], drafts[2], true);
            // Reading back in order must give quantities 1, 2 and 3, so none of the three orders
            // is lost.
            Assert.Equal(new[] { 1, 2, 3 }, templates.GetOrders("Entry and two exits").Select(d => d.Quantity));
        }

        static IEnumerable<Control> Controls(Control parent)
        {
            // Depth-first: each child, then all of its descendants, recursively, so controls
            // nested in panels are found. A control with no children yields nothing.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }
    }
}

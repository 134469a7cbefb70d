using System;
using System.Threading;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.UI.Layout;
using Xunit;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The jobs of the daily history dialog and the chat panel, through the panels as the program
    /// shows them, against the trading server's stand-in.
    /// </summary>
    public class HistoryAndChatTests
    {
        /// <summary>
        /// Runs once, before the class is first used. The labeling is only set when nothing else
        /// has set it, so labeling set by another test class is kept.
        /// </summary>
        static HistoryAndChatTests()
        {
            // The program sets its labeling at the start; the panels' captions read it.
            if (Global.Labeling == null)
                Global.Labeling = new LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
        }

        /// <summary>Waits for the condition while the UI thread's messages run.</summary>
        static bool PumpUntil(Func<bool> condition)
        {
            // The condition runs the pending window messages on each check. The panels update on
            // this thread, so without DoEvents nothing would change while the test waits.
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        static T Find<T>(Control panel, string name) where T : Control
        {
            // Searches all nested controls and takes the first match. A name that is not found
            // throws IndexOutOfRangeException.
            return (T)panel.Controls.Find(name, true)[0];
        }

        /// <summary>Shows the panel on a form as the program docks it.</summary>
        static Form Show(BasePanel panel)
        {
            var form = new Form();
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            form.Show();
            // Called once the form is visible, so the panel sees itself as shown.
            panel.CheckShowStatus();
            return form;
        }

        /// <summary>Takes the panel off its form, as a closed panel is, so it leaves the client.</summary>
        static void Close(Form form, BasePanel panel)
        {
            form.Controls.Remove(panel);
            // Once the panel is off the form it reads as not shown. Because it was removed first,
            // disposing the form does not dispose the panel.
            panel.CheckShowStatus();
            form.Dispose();
        }

        [Fact]
        public void TheDailyHistoryDialogListsMadeBars()
        {
            // The panels talk through the client that logged on last, so this one has to come
            // after any other logon in the test.
            TORLAFENClient client = TestServer.LogOnForPanels();
            var dialog = new HistoricalQuotesDialog { StoredSymbol = "ESZ5" };
            Form form = null;
            try
            {
                form = Show(dialog);
                var list = Find<HistoricalPricesListView>(dialog, "lvHistoricalPrices");
                // More than one bar is needed so the checks below compare days.
                Assert.True(PumpUntil(() => list.List.Count > 1), "no daily bars in the dialog");
                Assert.Contains("ESZ5", dialog.HeaderText);
                // One bar a day, each within its own range, and a row for each.
                var days = new System.Collections.Generic.HashSet<DateTime>();
                foreach (Bar bar in list.List)
                {
                    // HashSet.Add returns false for a date already seen, which would mean two bars
                    // on one day.
                    Assert.True(days.Add(bar.CloseTimestamp.Date), "two bars for one day");
                    // Each bar must keep Low ≤ Open, Close ≤ High, and a positive Low.
                    Assert.True(bar.Low > 0 && bar.Low <= bar.Open && bar.Open <= bar.High && bar.Low <= bar.Close && bar.Close <= bar.High);
                }
                // The list view is virtual, so its size must follow the list or rows would be
                // missing.
                Assert.Equal(list.List.Count, list.VirtualListSize);
            }
            finally
            {
                // This runs even when an assertion fails, so the next test starts without a stale
                // logon.
                client.Disconnect();
                if (form != null)
                    Close(form, dialog);
            }
        }

        [Fact]
        public void TheTickStreamShowsTicksAsTheyCome()
        {
            TORLAFENClient client = TestServer.LogOnForPanels();
            var panel = new TickStreamPanel { StoredSymbol = "ESZ5" };
            Form form = null;
            try
            {
                form = Show(panel);
                var list = Find<TimeAndSalesListView>(panel, "lvTimeAndSales");
                // The stream starts at the subscription and grows with each trade after it.
                Assert.True(PumpUntil(() => list.List.Count > 0), "no ticks in the stream");
                // A snapshot of the count at the first ticks. Only a count past it proves that
                // later trades arrive.
                int first = list.List.Count;
                Assert.True(PumpUntil(() => list.List.Count > first), "no later ticks came");
                Assert.Contains("ESZ5", panel.HeaderText);
                foreach (TrendTick tick in list.List)
                    Assert.True(tick.Tick.Price > 0 && tick.Tick.Volume32 > 0);
                Assert.Equal(list.List.Count, list.VirtualListSize);
            }
            finally
            {
                client.Disconnect();
                if (form != null)
                    Close(form, panel);
            }
        }

        [Fact]
        public void TheLoggedSessionsDialogListsTheUsersSessionsAndEndsThePickedOne()
        {
            // An earlier session of the same user, then the program's own.
            TORLAFENClient earlier = TestServer.LogOn();
            int earlierSession = 0;
            foreach (LoggedUserClient session in earlier.LoggedUserClients)
                earlierSession = Math.Max(earlierSession, session.ID);
            TORLAFENClient client = TestServer.LogOnForPanels();
            bool ended = false, listed = false, gone = false, enabled = false;
            // Set when the server ends the earlier client, which is what the dialog's Disconnect
            // should cause.
            earlier.OnDisconnected += unexpected => ended = true;
            // The dialog is modal: its rows are read and picked from its own message loop.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            // A deadline after which the tick closes the dialog. Otherwise a missing row would
            // leave ShowLoggedUsers blocked forever.
            DateTime end = DateTime.UtcNow + TestServer.Timeout;
            timer.Tick += (s, e) =>
            {
                Form dialog = null;
                foreach (Form form in Application.OpenForms)
                    if (form is TORLAFEN.API.UI.Dialogs.LoggedUsersDialog)
                        dialog = form;
                if (dialog == null)
                    return;
                var list = Find<TORLAFEN.API.UI.Dialogs.LoggedUsersListView>(dialog, "listView");
                LoggedUserClient row = null;
                foreach (LoggedUserClient session in list.List)
                    if (session.ID == earlierSession)
                        row = session;
                // Two rows are expected: the earlier session and the program's own. The listed
                // flag makes the disconnect run once only.
                if (!listed && row != null && list.List.Count >= 2)
                {
                    listed = true;
                    list.SelectedObject = row;
                    var disconnect = Find<Button>(dialog, "btDisconnect");
                    // Enabled is read before the click, while the row is still selected.
                    enabled = disconnect.Enabled;
                    disconnect.PerformClick();
                }
                else if (listed && row == null)
                {
                    gone = true;
                    dialog.Close();
                }
                if (DateTime.UtcNow > end)
                    dialog.Close();
            };
            try
            {
                timer.Start();
                // Returns only after the dialog closes. The timer's ticks run inside the dialog's
                // own message loop.
                TORLAFEN.API.UI.Dialogs.LoggedUsersDialog.ShowLoggedUsers(false);
                Assert.True(listed, "the earlier session was not listed");
                Assert.True(enabled, "disconnect was not enabled for the picked session");
                Assert.True(gone, "the ended session stayed in the list");
                // The earlier client may learn of its end after the dialog has closed, so this
                // waits for it.
                Assert.True(TestServer.WaitFor(() => ended), "the earlier session was not ended");
            }
            finally
            {
                // Disposed first, so no tick runs against a closing dialog.
                timer.Dispose();
                client.Disconnect();
                earlier.Disconnect();
            }
        }

        [Fact]
        public void AChatMessageReachesTheOtherUser()
        {
            // Logged on before the panels' client, so "demo" is the last logon and the one the
            // panel uses.
            TORLAFENClient other = TestServer.LogOn("other", "secret");
            // The panel talks through the global client: the one logged on last.
            TORLAFENClient demo = TestServer.LogOnForPanels("demo", "demo");
            var panel = new SingleChatPanel("other", false);
            Form form = null;
            try
            {
                string received = null;
                // Only messages from "demo" count, so the server's other traffic to this user is
                // ignored.
                other.OnUserMessage += (user, message) => { if (user.Name == "demo") received = message; };
                form = Show(panel);

                // Typed in the panel and sent with its button.
                var text = Find<ComboBox>(panel, "tbMessage");
                var submit = Find<Button>(panel, "btnSubmit");
                text.Text = "hello from the panel";
                // Refreshes the actions at once, so the submit button's Enabled reflects the text
                // just set before it is read.
                panel.actionList.ForceUpdate();
                Assert.True(submit.Enabled, "sending is not enabled to an online user");
                submit.PerformClick();
                Assert.True(PumpUntil(() => received != null), "the message did not reach the other user");
                Assert.Equal("hello from the panel", received);

                // The answer shows in the panel.
                other.SendMessage(other.Users["demo"], "hello back");
                var messages = Find<RichTextBox>(panel, "tbMessages");
                Assert.True(PumpUntil(() => messages.Text.Contains("hello back")), "the answer did not show in the panel");
                // The panel keeps the sent message next to the answer.
                Assert.Contains("hello from the panel", messages.Text);
            }
            finally
            {
                demo.Disconnect();
                other.Disconnect();
                if (form != null)
                    Close(form, panel);
            }
        }

        [Fact]
        public void TheChatWindowSendsToTheUserPickedInItsList()
        {
            TORLAFENClient other = TestServer.LogOn("other", "secret");
            TORLAFENClient demo = TestServer.LogOnForPanels("demo", "demo");
            var panel = new ChatPanel();
            Form form = null;
            try
            {
                string received = null;
                other.OnUserMessage += (user, message) => { if (user.Name == "demo") received = message; };
                form = Show(panel);

                // The online users are listed to pick from.
                var users = Find<ListBox>(panel, "lbDest");
                User to = null;
                // The user list fills as users come. If "other" is listed more than once, the last
                // match is the one picked.
                Assert.True(PumpUntil(() =>
                {
                    foreach (object item in users.Items)
                        if (item is User && ((User)item).Name == "other")
                            to = (User)item;
                    return to != null;
                }), "the other user is not listed");
                users.SelectedItem = to;
                Find<ComboBox>(panel, "tbMessage").Text = "hello from the chat window";
                panel.actionList.ForceUpdate();
                Find<Button>(panel, "btnSubmit").PerformClick();
                Assert.True(PumpUntil(() => received != null), "the message did not reach the other user");
                Assert.Equal("hello from the chat window", received);

                other.SendMessage(other.Users["demo"], "answer to the chat window");
                var messages = Find<RichTextBox>(panel, "tbMessages");
                Assert.True(PumpUntil(() => messages.Text.Contains("answer to the chat window")), "the answer did not show in the chat window");
            }
            finally
            {
                demo.Disconnect();
                other.Disconnect();
                if (form != null)
                    Close(form, panel);
            }
        }

        [Fact]
        public void TheNotificationsPanelShowsNewsAsItComes()
        {
            TORLAFENClient other = TestServer.LogOn("other", "secret");
            TORLAFENClient demo = TestServer.LogOnForPanels("demo", "demo");
            // IsNews makes the chat panel show news messages.
            var panel = new ChatPanel { IsNews = true };
            Form form = null;
            try
            {
                form = Show(panel);
                // Sent from the other client to a named channel. The panel must show both the text
                // and the channel name.
                other.SendNewsMessage(other.Channels["Market News"], "the market opens");
                var messages = Find<RichTextBox>(panel, "tbMessages");
                Assert.True(PumpUntil(() => messages.Text.Contains("the market opens")), "the news did not show");
                Assert.Contains("Market News", messages.Text);
            }
            finally
            {
                demo.Disconnect();
                other.Disconnect();
                if (form != null)
                    Close(form, panel);
            }
        }
    }
}

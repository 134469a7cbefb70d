using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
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
        readonly MainForm _form;

        public TraderTests(MainFormMenuTests.LoggedOnMainForm fixture)
        {
            _form = fixture.Form;
        }

        void Execute(string actionName)
        {
            var action = (Action)typeof(MainForm).GetField(actionName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
            action.Execute();
        }

        static bool WaitFor(Func<bool> condition)
        {
            return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        [Fact]
        public void FirstStartOpensTheDefaultLayoutsPanels()
        {
            Assert.NotEmpty(ViewManager.Manager.GetPanels<OpenedOrderListPanel>());
            Assert.NotEmpty(ViewManager.Manager.GetPanels<PositionsPanel>());
        }

        [Fact]
        public void LogOnSaysAWrongPasswordAndAsksAgain()
        {
            Execute("actLogoff");
            Assert.True(WaitFor(() => !TORLAFENClient.Global.CompleteConnected), "not logged off");
            Global.LoginSettings.ServerHost = "127.0.0.1";
            Global.LoginSettings.ServerPort = TestServer.Port;

            var passwords = new Queue<string>(new[] { "wrong", "demo" });
            bool toldWrong = false;
            var answer = new Timer { Interval = 100 };
            answer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    var logon = open as LogonDialog;
                    if (logon != null && logon.Visible && passwords.Count > 0)
                    {
                        logon.UserName = "demo";
                        logon.Password = passwords.Dequeue();
                        logon.DialogResult = DialogResult.OK;
                    }
                    var message = open as MessageDialog;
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
                answer.Stop();
            }
            Assert.True(toldWrong, "the wrong password was not told");
            Assert.Empty(passwords);
            Assert.NotEmpty(TORLAFENClient.Global.Accounts);
        }

        [Fact]
        public void SavedSettingsAreTheNextStarts()
        {
            Global.LoginSettings.LastUserName = "other";
            Execute("actSaveSettings");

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
                Assert.True(TORLAFEN.DalraTor.RemoteHost.Instance.Enabled);

                // The extension's call runs on the window's thread, which is pumped meanwhile.
                var call = System.Threading.Tasks.Task.Run(() => ((TORLAFEN.API.Remoting.Functions)Activator.GetObject(
                    typeof(TORLAFEN.API.Remoting.Functions), "ipc://TORLAFENTraderChannel/AutoX")).AccountsCount());
                Assert.True(WaitFor(() => call.IsCompleted), "the remote API did not answer");
                Assert.Equal(TORLAFENClient.Global.Accounts.Count, call.Result);
            }
            finally
            {
                capture.Config.ExtensionEnabled = false;
                TORLAFEN.DalraTor.RemoteHost.Instance.Enabled = false;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Trader;
using TORLAFEN.Trader.Dialogs;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Storage;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace TORLAFEN.Tests
{
    /// <summary>
    /// The program as Main builds it (Program.Compose, then MainForm), against the trading server's
    /// stand-in. The process holds one MainForm (it registers the settings once), so the class's
    /// tests share it and run in name order: log on first, exit last.
    /// </summary>
    [TestCaseOrderer("TORLAFEN.Tests.ByNameOrderer", "TORLAFEN.Tests")]
    public class TraderTests : IClassFixture<TraderTests.Program>
    {
        public class Program : IDisposable
        {
            public readonly MainForm Form;

            public Program()
            {
                TORLAFEN.Trader.Program.Compose();
                // The runner is the entry assembly here, so the first start's settings (the
                // program's own default) are put where the program keeps the user's settings.
                string file = Config.Instance.StorageFilename;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (Stream defaults = typeof(MainForm).Assembly.GetManifestResourceStream("TORLAFEN.Trader.Default.xml"))
                using (Stream target = File.Create(file))
                    defaults.CopyTo(target);

                Form = new MainForm();
                UIGlobal.MainForm = Form;
                Global.LoginSettings.ServerHost = "127.0.0.1";
                Global.LoginSettings.ServerPort = TestServer.Port;
            }

            public void Dispose()
            {
                if (!Form.IsDisposed)
                    Form.Close();
            }
        }

        readonly Program _program;

        public TraderTests(Program program)
        {
            _program = program;
        }

        [Fact]
        public void A_FirstStartOpensTheDefaultLayoutsPanels()
        {
            Assert.Single(ViewManager.Manager.GetPanels<OpenedOrderListPanel>());
            Assert.Single(ViewManager.Manager.GetPanels<TORLAFEN.API.UI.Panels.Positions.PositionsPanel>());
        }

        [Fact]
        public void B_LogOnSaysAWrongPasswordAndAsksAgain()
        {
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
                _program.Form.Show();
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return TORLAFENClient.Global.CompleteConnected; }), "not logged on");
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
        public void C_ExitSavesTheSettingsTheNextStartLoads()
        {
            Global.LoginSettings.LastUserName = "other";
            _program.Form.Close();

            var next = new XmlStorage();
            next.Load(Config.Instance.StorageFilename, null, null, false);
            LoginSettings loaded = next.Get<LoginSettings>();
            Assert.Equal("other", loaded.LastUserName);
            Assert.Equal(TestServer.Port, loaded.ServerPort);
        }
    }

    /// <summary>Runs a class's tests in the order of their names.</summary>
    public class ByNameOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }
}

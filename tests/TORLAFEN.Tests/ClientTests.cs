using System.Linq;
using System.Threading;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class ClientTests
    {
        [Fact]
        public void GoodUserLogsOnWithAccountsAndContracts()
        {
            var client = TestServer.LogOn("demo", "demo");
            try
            {
                Assert.True(client.CompleteConnected);
                Assert.Equal(new[] { "DEMO1", "DEMO2", "EQ1" }, client.Accounts.Select(a => a.Spec).OrderBy(s => s).ToArray());
                // The futures; options and equities come on request (or with the orders and positions in them).
                Assert.Equal(4, client.Contracts.Count(c => c.BaseContract.ContractKind == ContractKind.Future));
                var es = client.Contracts["ESZ5"];
                Assert.Equal(0.25, es.TickSize);
                Assert.Equal("ES", es.BaseContract.Symbol);
                Assert.Same(es, client.Contracts[es.ID]);
                Assert.Equal("USD", es.Currency.Name);
                Assert.Equal("1", client.Properties["DDE"]);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void WrongPasswordFailsWithItsReason()
        {
            var client = TestServer.NewClient();
            var done = new ManualResetEventSlim();
            FailReason? reason = null;
            bool completed = false;
            client.OnLoginFailed += r => { reason = r; done.Set(); };
            client.OnLoginComplete += () => { completed = true; done.Set(); };

            client.Connect("127.0.0.1", TestServer.Port, "demo", "wrong");

            Assert.True(done.Wait(TestServer.Timeout));
            Assert.False(completed);
            Assert.Equal(FailReason.FR_WrongLoginPassword, reason);
            Assert.False(client.CompleteConnected);
            Assert.Equal(0, client.Accounts.Count);
        }
    }
}

using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.API.Strategies;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class AlgoTests
    {
        [Fact]
        public void ServerStrategyStartedAndStoppedRaisesTheEventsInOrder()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                ServerStrategyManager manager = client.ServerStrategyManager;
                var events = new List<string>();
                // The handlers and the final check share one lock on the list, as the manager may
                // raise these events on another thread than the test's.
                manager.OnServerStrategyConfirmed += (s, localID) => { lock (events) events.Add("Confirmed"); };
                manager.OnServerStrategyStarted += s => { lock (events) events.Add("Started"); };
                manager.OnServerStrategyStopped += (s, reason) => { lock (events) events.Add("Stopped " + reason); };

                var draft = client.CreateDraft();
                draft.Account = client.Accounts["DEMO1"];
                draft.Contract = client.Contracts["ESZ5"];
                draft.Side = OrderSide.Buy;
                draft.Quantity = 1;
                draft.Type = OrderType.Limit;
                // One tick is the smallest positive price that is a whole number of ticks for the
                // contract.
                draft.Price = draft.Contract.TickSize;
                var paramList = manager.InfoStrategies["GL"].CreateParamList();
                paramList.ValueParam("Factor").Value = 3;

                var strategy = manager.StartStrategy("GL", paramList, draft);
                // StartStrategy returns before the server answers, so the state is polled until it
                // reaches Started.
                Assert.True(TestServer.WaitFor(() => strategy.State == ServerStrategyState.Started), "not started");
                Assert.True(strategy.ID > 0);
                Assert.True(strategy.RootOrder.ID > 0);
                Assert.Same(strategy, strategy.RootOrder.ServerStrategy);

                manager.StopStrategy(strategy);
                Assert.True(TestServer.WaitFor(() => strategy.State == ServerStrategyState.Stopped), "not stopped");
                // Confirmed has to come before Started, and the stop reason is ClientRequest
                // because StopStrategy asked for it.
                lock (events)
                    Assert.Equal(new[] { "Confirmed", "Started", "Stopped ClientRequest" }, events);
            }
            finally
            {
                client.Disconnect();
            }
        }
    }
}

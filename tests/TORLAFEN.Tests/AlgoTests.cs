using System.Collections.Generic;
using TORLAFEN.API;
using TORLAFEN.API.MarginCalculator;
using TORLAFEN.API.Strategies;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class AlgoTests
    {
        [Fact]
        public void MarginCalculationAnswersForTheOrdersAndPositionsSent()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                MarginCalculatorResponse response = null;
                client.OnMarginCalculationCompleted += r => response = r;
                var request = new MarginCalculatorRequest(client.Accounts["DEMO1"]);
                request.Positions.Add(new HypoPosition { Contract = client.Contracts["ESZ5"], MinHypoNet = 2, MaxHypoNet = 2 });
                request.Orders.Add(new HypoOrder { Contract = client.Contracts["ESZ5"], Side = OrderSide.Buy, Qty = 1 });
                request.Orders.Add(new HypoOrder { Contract = client.Contracts["CLZ5"], Side = OrderSide.Sell, Qty = 1 });
                request.Check();

                client.RequestMarginCalculation(request);
                Assert.True(TestServer.WaitFor(() => response != null), "no response");
                Assert.Equal(request.RequestID, response.RequestID);
                // data.xml: ESZ5 12000/11000 a lot, 2 held and 1 bought; CLZ5 6000/5500, 1 sold.
                Assert.Equal(3 * 12000 + 6000, response.InitialMarginRequirements);
                Assert.Equal(3 * 11000 + 5500, response.MaintenanceMarginRequirements);
                Assert.Equal(12000 + 6000, response.PreTradeCashRequirements);
                Assert.True(response.RiskValue > 0);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ServerStrategyStartedAndStoppedRaisesTheEventsInOrder()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                ServerStrategyManager manager = client.ServerStrategyManager;
                var events = new List<string>();
                manager.OnServerStrategyConfirmed += (s, localID) => { lock (events) events.Add("Confirmed"); };
                manager.OnServerStrategyStarted += s => { lock (events) events.Add("Started"); };
                manager.OnServerStrategyStopped += (s, reason) => { lock (events) events.Add("Stopped " + reason); };

                var draft = client.CreateDraft();
                draft.Account = client.Accounts["DEMO1"];
                draft.Contract = client.Contracts["ESZ5"];
                draft.Side = OrderSide.Buy;
                draft.Quantity = 1;
                draft.Type = OrderType.Limit;
                draft.Price = draft.Contract.TickSize;
                var paramList = manager.InfoStrategies["GL"].CreateParamList();
                paramList.ValueParam("Factor").Value = 3;

                var strategy = manager.StartStrategy("GL", paramList, draft);
                Assert.True(TestServer.WaitFor(() => strategy.State == ServerStrategyState.Started), "not started");
                Assert.True(strategy.ID > 0);
                Assert.True(strategy.RootOrder.ID > 0);
                Assert.Same(strategy, strategy.RootOrder.ServerStrategy);

                manager.StopStrategy(strategy);
                Assert.True(TestServer.WaitFor(() => strategy.State == ServerStrategyState.Stopped), "not stopped");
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

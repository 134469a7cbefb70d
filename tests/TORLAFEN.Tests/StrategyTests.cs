using System.Linq;
using BRIRETO.OrderStrategies;
using BRIRETO.OrderStrategies.OrderActions;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.Strategy;
using Xunit;

namespace TORLAFEN.Tests
{
    public class StrategyTests
    {
        static NewOrderDraft Draft(TORLAFENClient client, OrderSide side, OrderType type, double price)
        {
            var draft = client.CreateDraft();
            draft.Account = client.Accounts["DEMO1"];
            draft.Contract = client.Contracts["ESZ5"];
            draft.Side = side;
            draft.Quantity = 1;
            draft.Type = type;
            draft.Price = price;
            return draft;
        }

        [Fact]
        public void ABracketSendsItsTargetAndStopWhenTheEntryFillsAndOneCancelsTheOther()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var contract = client.Contracts["ESZ5"];
                double tick = contract.TickSize;
                API.Order entry = client.SendOrder(Draft(client, OrderSide.Buy, OrderType.Market, 0));
                var context = new StrategyContext(entry);

                // As the multi-bracket strategy joins it on the client: when the entry fills, a
                // target and a stop for the filled quantity go out as one OCO pair, their prices
                // offset from the fill price. The target is put below the fill, where the market
                // already is, so that it fills.
                new OrderFill("root", new SendOCOOrders(contract, "Target", "Stop", "root", new FilledQty("root"),
                    OrderSide.Sell, OrderType.Limit, new OffsetPrice("root", -10 * tick),
                    OrderSide.Sell, OrderType.StopMarket, new OffsetPrice("root", -40 * tick), 0, 0, 0, 0, 0, TrailingStopMode.EveryTick)).Execute(context);

                Assert.True(TestServer.WaitFor(() => context["Target"] != null && context["Stop"] != null), "no target and stop after the fill");
                Assert.Equal(entry.Fills.AvgPrice - 10 * tick, context["Target"].Price, 6);
                Assert.Equal(entry.Fills.AvgPrice - 40 * tick, context["Stop"].Price, 6);
                Assert.True(TestServer.WaitFor(() => context["Target"].IsFilled), "the target did not fill");
                Assert.True(TestServer.WaitFor(() => context["Stop"].State == OrderState.Cancelled), "the stop was not cancelled");
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AQueuedActionRunsOnceItsOrderIsAcceptedAndNotBefore()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                // A buy far below the market: it stays working until the queued cancel comes.
                API.Order order = client.SendOrder(Draft(client, OrderSide.Buy, OrderType.Limit, client.Contracts["ESZ5"].TickSize));
                var context = new StrategyContext(order);
                new QueuedOrder("root", new CancelOrderAction("root")).Execute(context);

                Assert.True(TestServer.WaitFor(() => order.CurrentState == OrderState.Cancelled), "the queued cancel did not go out");
                // The cancel went out only once the server had taken the order.
                Assert.Contains(order.States, s => s.OrderState == OrderState.Working);
                Assert.Equal(CommandType.Cancel, order.Commands.Last.Type);
                Assert.True(order.ID > 0);
            }
            finally
            {
                client.Disconnect();
            }
        }
    }
}

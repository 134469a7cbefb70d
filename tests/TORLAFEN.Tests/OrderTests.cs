using TORLAFEN.API;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class OrderTests
    {
        static NewOrderDraft Draft(TORLAFENClient client, OrderType type, double price)
        {
            var draft = client.CreateDraft();
            draft.Account = client.Accounts["DEMO1"];
            draft.Contract = client.Contracts["ESZ5"];
            draft.Side = OrderSide.Buy;
            draft.Quantity = 2;
            draft.Type = type;
            draft.Price = price;
            return draft;
        }

        [Fact]
        public void LimitOrderWorksUntilCancelled()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                // A buy one tick above zero: far below the market, so it stays working.
                var draft = Draft(client, OrderType.Limit, client.Contracts["ESZ5"].TickSize);
                int confirmed = 0;
                client.OnOrderConfirmed += (o, oldID) => confirmed = oldID;

                API.Order order = client.SendOrder(draft);
                Assert.True(TestServer.WaitFor(() => order.CurrentState == OrderState.Working), "not working");
                // The confirmation may come before SendOrder returns: it names the session's first local ID (they count down from -1).
                Assert.Equal(-1, confirmed);
                Assert.True(order.ID > 0);
                Assert.Same(order, client.Orders[order.ID]);
                Assert.Equal(CommandState.Executed, order.Commands.Last.State);
                Assert.Equal(draft.Price, order.Price);

                client.CancelOrder(order);
                Assert.True(TestServer.WaitFor(() => order.CurrentState == OrderState.Cancelled), "not cancelled");
                Assert.Equal(CommandType.Cancel, order.Commands.Last.Type);
                Assert.Equal(CommandState.Executed, order.Commands.Last.State);
                Assert.True(order.IsFinalState);
                Assert.Equal(0, order.Fills.Count);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void MarketOrderFills()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                API.Fill filled = null;
                client.OnOrderFilled += (o, fill) => filled = fill;

                API.Order order = client.SendOrder(Draft(client, OrderType.Market, 0));
                Assert.True(TestServer.WaitFor(() => filled != null), "no fill");
                Assert.Same(order, filled.Order);
                Assert.Equal(2, filled.Quantity);
                Assert.True(filled.Price > 0);
                Assert.True(TestServer.WaitFor(() => order.CurrentState == OrderState.Filled), "not filled");
                Assert.True(order.IsFilled);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void InvalidPartsNameWhatTheDraftLacks()
        {
            var draft = TestServer.NewClient().CreateDraft();
            draft.Side = OrderSide.Buy;
            draft.Type = OrderType.StopLimit;
            draft.Price = 100;

            Assert.Equal(OrderParts.Account | OrderParts.Contract | OrderParts.Quantity | OrderParts.Price2, draft.GetInvalidParts());
        }
    }
}

using TORLAFEN.API;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class OrderTests
    {
        [Fact]
        public void InvalidPartsNameWhatTheDraftLacks()
        {
            var draft = TestServer.NewClient().CreateDraft();
            draft.Side = OrderSide.Buy;
            draft.Type = OrderType.StopLimit;
            draft.Price = 100;

            // A stop-limit needs two prices. With Price set, Price2 is the only price flagged.
            Assert.Equal(OrderParts.Account | OrderParts.Contract | OrderParts.Quantity | OrderParts.Price2, draft.GetInvalidParts());
        }
    }
}

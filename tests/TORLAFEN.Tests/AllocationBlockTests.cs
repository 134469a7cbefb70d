using System.Linq;
using TORLAFEN.API;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class AllocationBlockTests
    {
        /// <summary>
        /// DEMO1 takes 1 share and DEMO2 takes 2, so an order splits 1:2 between them.
        /// </summary>
        static API.AllocationBlock Block(TORLAFENClient client, string name)
        {
            var block = new API.AllocationBlock(name, API.AllocationRule.Block);
            block.Add(client.Accounts["DEMO1"], 1);
            block.Add(client.Accounts["DEMO2"], 2);
            return block;
        }

        [Fact]
        public void BlockOrderFillIsAllocatedByTheRule()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var contract = client.Contracts["ESH6"];
                API.Account demo1 = client.Accounts["DEMO1"], demo2 = client.Accounts["DEMO2"];
                // An account with no position on the contract counts as 0, so an account's first
                // fill is measured from zero.
                int Volume(API.Account account) => account.AvgPositions[contract]?.Net.Volume ?? 0;
                // Positions can be left over from earlier tests, so the checks compare against
                // these starting volumes.
                int before1 = Volume(demo1), before2 = Volume(demo2);

                // As a ticket sends it: the block set on the draft through the hub, which sends it.
                var draft = client.CreateDraft();
                draft.Contract = contract;
                API.UI.Hub.Instance.SetAccount(draft, Block(client, "Pair"));
                draft.Side = OrderSide.Buy;
                draft.Quantity = 4;
                draft.Type = OrderType.Market;
                Assert.Equal(OrderParts.None, draft.GetInvalidParts());
                // The order fills in the block's wash account, the draft's account.
                Assert.Same(client.WashAccounts["WASH1"], draft.Account);

                API.Order order = API.UI.Hub.Instance.SendOrder(draft, false);
                Assert.True(TestServer.WaitFor(() => order.CurrentState == OrderState.Filled), "the block order didn't fill");
                Assert.Same(client.WashAccounts["WASH1"], order.Account);
                Assert.True(TestServer.WaitFor(() => order.ABChildren != null && order.ABChildren.All(c => c.IsFilled)), "the accounts' orders didn't fill");
                // 4 lots by 1:2 is 1 and 2, and the odd lot goes to the first account.
                var children = order.ABChildren.ToDictionary(c => c.Account.Spec);
                // 4 × 1/3 rounds down to 1 and 4 × 2/3 rounds down to 2, so one lot is left over;
                // it goes to DEMO1, which gives 2 and 2.
                Assert.Equal(2, children["DEMO1"].Fills.TotalQuantity);
                Assert.Equal(2, children["DEMO2"].Fills.TotalQuantity);
                Assert.Same(order, children["DEMO1"].ABParent);
                Assert.True(TestServer.WaitFor(() => Volume(demo1) == before1 + 2 && Volume(demo2) == before2 + 2), "the positions didn't move by the shares");
                // All the fills move out to the accounts, so the wash account keeps no position.
                Assert.Null(client.WashAccounts["WASH1"].AvgPositions[contract]);
                // The block's position is the sum of its accounts' positions; taking away both
                // starting volumes leaves this order's 4 lots.
                Assert.Equal(4, order.AllocationBlock.AvgPositions[contract].Net.Volume - before1 - before2);
            }
            finally
            {
                client.Disconnect();
            }
        }
    

        [Fact]
        public void PostAllocatedFillMovesEachAccountsPositionByItsShare()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var contract = client.Contracts["FDAXZ5"];
                API.Account demo1 = client.Accounts["DEMO1"], demo2 = client.Accounts["DEMO2"], wash = client.WashAccounts["WASH1"];
                int Volume(API.Account account) => account.AvgPositions[contract]?.Net.Volume ?? 0;
                int before1 = Volume(demo1), before2 = Volume(demo2), beforeWash = Volume(wash);

                var draft = client.CreateDraft();
                draft.Account = wash;
                draft.Contract = contract;
                draft.Side = OrderSide.Buy;
                draft.Quantity = 3;
                draft.Type = OrderType.Market;
                API.Order order = client.SendOrder(draft);
                // This also waits for the wash position to grow by 3, so the later check that it
                // drops back to beforeWash starts from the filled position.
                Assert.True(TestServer.WaitFor(() => order.CurrentState == OrderState.Filled && Volume(wash) == beforeWash + 3), "the order didn't fill");

                // Every share is allocated at the order's own fill price.
                double price = order.Fills.First().Price;
                var block = new API.PostAllocationBlock(false);
                block.Add(demo1, 1, price);
                block.Add(demo2, 2, price);
                // The instructions already pass the local check here, so a refusal later would
                // come from the server.
                Assert.Equal(PostAllocationCheckResult.OK, block.CheckPostAllocationInstructions(order, contract));
                // The result stays null until OnPostAllocation answers, which lets WaitFor poll
                // it.
                PostAllocationCheckResult? result = null;
                client.OnPostAllocation += (o, c, b, r) => result = r;

                client.PostAllocate(order, contract, block);
                Assert.True(TestServer.WaitFor(() => result != null), "no answer");
                Assert.Equal(PostAllocationCheckResult.OK, result);
                Assert.Equal(PostAllocationState.Complete, order.PostAllocationInstructions.State);
                // The lots are stored as given, 1 and 2, which add up to the 3 that filled.
                Assert.Equal(new[] { 1, 2 }, order.PostAllocationInstructions[contract].Items.Select(i => i.Lots).ToArray());
                // The lots move out of the order's account into the accounts by their shares.
                Assert.True(TestServer.WaitFor(() => Volume(demo1) == before1 + 1 && Volume(demo2) == before2 + 2 && Volume(wash) == beforeWash), "the positions didn't move by the shares");
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ARemoteBlockWithAnUnknownAccountLeavesThePreviousBlockOnTheOrders()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                // As the remote API's client sets it up: a good block, then a list with an account that isn't there.
                var remote = new API.Remoting.Functions();
                remote.InitializeAllocationBlock("Pair", "Block", "DEMO1=1,DEMO2=2");
                // DEMO9 is not one of the accounts, so this call throws and must leave "Pair" as
                // the block.
                Assert.ThrowsAny<System.Exception>(() => remote.InitializeAllocationBlock("Other", "Block", "DEMO2=1,DEMO9=1"));
                Assert.True(remote.SelectAccount("DEMO1") && remote.SelectContract("ESH6"));
                // The comment set here is how the order is found among the client's orders below.
                string draft = remote.CreateDraft("Buy", 3, "Limit", client.Contracts["ESH6"].TickSize, 0, string.Empty, "Remote block");
                Assert.True(remote.SendOrder(draft));

                API.Order order = null;
                Assert.True(TestServer.WaitFor(() => (order = client.Orders.Values.FirstOrDefault(o => o.Comments == "Remote block")) != null
                    && order.CurrentState == OrderState.Working), "the order did not reach the server");
                // The block that failed did not replace the good one on the order.
                Assert.Equal("Pair", order.AllocationBlock.Name);
                Assert.Equal(new[] { "DEMO1", "DEMO2" }, order.AllocationBlock.Items.Select(i => i.Account.Spec).ToArray());
                // Cancelled so that no working order is left on the server for later tests.
                client.CancelOrder(order);
            }
            finally
            {
                client.Disconnect();
            }
        }
    }
}

using System;
using TORLAFEN.API;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class MarketDataTests
    {
        [Fact]
        public void FillsMoveThePositionAndTheBalance()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var account = client.Accounts["DEMO2"];
                var contract = client.Contracts["CLZ5"];
                // The balance in the contract's currency may arrive after log-on. Reading it
                // before it exists would give null.
                Assert.True(TestServer.WaitFor(() => account.Balances[contract.Currency] != null), "no balance");
                var balance = account.Balances[contract.Currency];
                // These are snapshots taken before trading, so every check below compares changes
                // rather than absolute values on a shared account.
                double cash = balance.Cash, realized = balance.RealizedPnL;
                // The day's realized P/L of the position, from fills before this log-on.
                double netGain = account.AvgPositions[contract]?.NetGain ?? 0;
                API.Fill fill = null;
                // The handler keeps only the latest fill. The caller must null it before each
                // trade, or Trade returns the previous fill at once.
                client.OnOrderFilled += (order, f) => fill = f;

                API.Fill buy = Trade(client, account, contract, OrderSide.Buy, () => fill);
                Assert.True(TestServer.WaitFor(() => account.AvgPositions[contract]?.Net.Volume == 3), "no position after the buy");
                var position = account.AvgPositions[contract];
                Assert.Equal(buy.Price, position.Net.Price, 6);

                // Cleared so that Trade waits for the sell's own fill instead of returning the
                // buy's.
                fill = null;
                API.Fill sell = Trade(client, account, contract, OrderSide.Sell, () => fill);
                Assert.True(TestServer.WaitFor(() => position.Net.Volume == 0), "the sell left a position");
                // For example, a buy at 101.00 and a sell at 101.50 with size 1000 give 0.50 × 3 ×
                // 1000 = 1500.
                double gain = (sell.Price - buy.Price) * 3 * contract.ContractSize;
                // Cash updates arrive asynchronously, so they are waited for. The realized figures
                // are then read directly.
                Assert.True(TestServer.WaitFor(() => Math.Abs(balance.Cash - (cash + gain)) < 1e-6), "the cash didn't move by the fills");
                Assert.Equal(realized + gain, balance.RealizedPnL, 6);
                Assert.Equal(netGain + gain, position.NetGain, 6);
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ASecondLogOnCountsTheFillsBeforeItInBoughtAndSold()
        {
            TORLAFENClient client = TestServer.LogOn();
            API.Fill fill = null;
            client.OnOrderFilled += (order, f) => fill = f;
            Trade(client, client.Accounts["DEMO2"], client.Contracts["CLZ5"], OrderSide.Buy, () => fill);
            fill = null;
            Trade(client, client.Accounts["DEMO2"], client.Contracts["CLZ5"], OrderSide.Sell, () => fill);
            // Read in this session so the next log-on can be compared with it.
            double realized = client.Accounts["DEMO2"].AvgPositions[client.Contracts["CLZ5"]].CurrencyNetGain;
            client.Disconnect();
            client = TestServer.LogOn();
            try
            {
                var position = client.Accounts["DEMO2"].AvgPositions[client.Contracts["CLZ5"]];
                Assert.True(position.Long.Volume >= 3, "the buy is not counted as bought");
                // Net = previous + bought − sold. For example, 0 + 3 − 3 = 0 after a buy and a
                // sell of 3.
                Assert.Equal(position.Net.Volume, position.Prev.Volume + position.Long.Volume - position.Short.Volume);
                Assert.Equal(realized, position.CurrencyNetGain, 6);
            }
            finally
            {
                client.Disconnect();
            }
        }

        /// <summary>
        /// Sends a market order for 3, the volume the callers assert. It returns the first fill the
        /// callers' handler records.
        /// </summary>
        static API.Fill Trade(TORLAFENClient client, API.Account account, API.Contract contract, OrderSide side, Func<API.Fill> fill)
        {
            var draft = client.CreateDraft();
            draft.Account = account;
            draft.Contract = contract;
            draft.Side = side;
            draft.Type = OrderType.Market;
            draft.Quantity = 3;
            client.SendOrder(draft);
            Assert.True(TestServer.WaitFor(() => fill() != null), "no fill");
            return fill();
        }
    }
}

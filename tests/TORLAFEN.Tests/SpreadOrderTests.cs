using System;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Data;
using Xunit;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// The strategy (user-defined spread) ticket as the program joins it: the legs entered in its
	/// controls are checked by the strategy's policy, and a spread that passes is sent through the
	/// hub; the trading server's stand-in makes the spread's contract and takes the order. Its own
	/// user (spread) keeps the spread's contract and order away from the other tests' accounts.
	/// </summary>
	public class SpreadOrderTests
	{
		static T Find<T>(Control panel, string name) where T : Control
		{
			return (T)panel.Controls.Find(name, true).Single();
		}

		static bool WaitWithEvents(Func<bool> condition)
		{
			return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
		}

		[Fact]
		public void ASpreadThatBreaksItsPolicyIsRefusedAndAValidOneWorksOnTheServer()
		{
			TORLAFENClient client = TestServer.LogOn("spread", "spread");
			try
			{
				if (Global.Labeling == null)
					Global.Labeling = new LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
				Global.GlobalConfig.Alerts.ConfirmationOrder = false;
				Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder = false;
				// The options on ESZ5 come on request.
				client.SymbolLookup("ESOZ5C4950");
				client.SymbolLookup("ESOZ5C5000");
				Assert.True(TestServer.WaitFor(() => client.Contracts["ESOZ5C4950"] != null && client.Contracts["ESOZ5C5000"] != null), "no options");
				Contract lower = client.Contracts["ESOZ5C4950"], higher = client.Contracts["ESOZ5C5000"];

				using (var form = new Form { Width = 700, Height = 500 })
				{
					var panel = new CustomCompoundOrderPanel { Dock = DockStyle.Fill };
					form.Controls.Add(panel);
					form.Show();
					panel.CheckShowStatus();
					// As the order entry shows the ticket for the strategy picked in its type list.
					panel.TicketProperty = "BullCallSpread";
					Find<AccountSelector>(panel, "accountSelector").AccountOrBlock = new AccountOrBlock(client.Accounts["SPREAD1"]).ToMaybe<IAccountOrBlock>();
					Find<CheckBox>(panel, "cbSuggestFirstContract").Checked = false;
					Find<OrderTypeCombo>(panel, "orderTypeCombo").SelectedValue = OrderType.Limit;
					// A limit far below the spread's price (some 50), so that the order stays working.
					Find<PriceEditBox>(panel, "pedLimit").Price = higher.TickSize;
					var leg1 = Find<ContractLookup>(panel, "contractLookup1");
					var leg2 = Find<ContractLookup>(panel, "contractLookup2");
					var transmit = Find<Button>(panel, "btTransmit");
					Assert.Equal(OrderSide.Buy, Find<OrderSideCombo>(panel, "cbSide1").SelectedValue);
					Assert.Equal(OrderSide.Sell, Find<OrderSideCombo>(panel, "cbSide2").SelectedValue);

					// Bought the higher strike and sold the lower: a bull call spread buys the lower one.
					leg1.SelectedValue = higher;
					leg2.SelectedValue = lower;
					Application.DoEvents();
					Assert.False(transmit.Enabled, "a spread that breaks the policy can be sent");
					transmit.PerformClick();
					Application.DoEvents();
					Assert.Empty(client.Orders);

					leg1.SelectedValue = lower;
					leg2.SelectedValue = higher;
					Assert.True(WaitWithEvents(() => transmit.Enabled), "the spread cannot be sent");
					transmit.PerformClick();
					Assert.True(WaitWithEvents(() => client.Orders.Count == 1 && client.Orders.First().CurrentState == OrderState.Working), "the spread's order is not working");

					// The order works on the contract the server made of the legs.
					Order order = client.Orders.First();
					Assert.True(order.Contract.IsCompound && order.Contract.ID > 0, "no server contract: " + order.Contract.ID);
					Assert.Same(order.Contract, client.Contracts[order.Contract.ID]);
					Assert.Equal(CompoundType.BullCallSpread, order.Contract.CompoundType);
					Assert.Equal(new[] { lower, higher }, order.Contract.Legs.Select(l => l.Contract));
					Assert.Equal(new[] { 1, -1 }, order.Contract.Legs.Select(l => l.Quantity));
					Assert.Equal(higher.TickSize, order.Price);
					client.CancelOrder(order);
					Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Cancelled), "not cancelled");
					// While the panel still listens to the client (it stops when hidden, not when disposed).
					client.Disconnect();
				}
			}
			finally
			{
				client.Disconnect();
			}
		}
	}
}

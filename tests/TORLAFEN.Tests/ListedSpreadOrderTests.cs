using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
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
	/// The strategy order ticket of an exchange-listed spread (CompoundOrderPanel) in an order entry,
	/// as the program's compound order action opens it: its lookup finds the spread the server lists
	/// (and no plain contract), shows its legs, and Transmit works an order on the spread. Its own
	/// user (listed) keeps the order away from the other tests' accounts.
	/// </summary>
	public class ListedSpreadOrderTests
	{
		/// <summary>The ticket's own control of the name (its legs' controls have some of the same names).</summary>
		static T Find<T>(Control panel, string name) where T : Control
		{
			return (T)panel.Controls.Find(name, true).Single(c => !(c.Parent is CompoundLegControl));
		}

		static bool WaitWithEvents(Func<bool> condition)
		{
			return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
		}

		[Fact]
		public void TheStrategyTicketSendsAnOrderOnAListedSpread()
		{
			TORLAFENClient client = TestServer.LogOn("listed", "listed");
			try
			{
				if (Global.Labeling == null)
					Global.Labeling = new LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
				Global.GlobalConfig.Alerts.ConfirmationOrder = false;
				using (var form = new Form { Width = 800, Height = 600 })
				{
					// As the workspace docks it: the order entry keeps its tickets' tool strips in its dock container.
					var entry = new OrderEntry();
					form.Controls.Add(new TORLAFEN.UI.Layout.DockContainer(entry) { Dock = DockStyle.Fill });
					form.Show();
					entry.CheckShowStatus();
					try
					{
						entry.SetActiveTicket(AssetPolicyType.Futures, UITicketType.Complex);
						entry.AccountOrBlock = new AccountOrBlock(client.Accounts["LISTED1"]);
						Application.DoEvents();
						var ticket = (CompoundOrderPanel)Find<Button>(entry, "btnTransmit").Parent.Parent;

						// The lookup asks the server for the ticket's (compound) kinds only.
						var lookup = Find<ContractLookup>(ticket, "contractCombo");
						List<Contract> found = null;
						var provider = Find<SymbolLookupControl>(lookup, "symbolLookup").Provider;
						provider.SetLookupCallback(contracts => found = contracts.ToList());
						provider.RequireLookup("ESZ5");
						Assert.True(WaitWithEvents(() => found != null && found.Count > 0), "no spread found");
						Contract spread = found.Single();
						Assert.Equal("ESZ5-ESH6", spread.Symbol);
						Assert.Equal(new[] { client.Contracts["ESZ5"], client.Contracts["ESH6"] }, spread.Legs.Select(l => l.Contract));

						lookup.SelectedValue = spread;
						Find<RadioButton>(ticket, "rbBuy").PerformClick();
						Find<QuantityEditor>(ticket, "qtyCombo").Value = 2;
						// The ticket shows the spread's legs: a buy of the spread buys ESZ5 and sells ESH6, each two lots.
						var legs = Find<Panel>(ticket, "panel").Controls.OfType<CompoundLegControl>().Where(l => l.Visible);
						Assert.Equal(new[] { "ESZ5 Buy 2", "ESH6 Sell 2" }, legs.Select(l => l.Sym.Symbol + (((RadioButton)l.Controls.Find("rbBuy", true)[0]).Checked ? " Buy " : " Sell ") + l.Qty));
						Find<OrderTypeCombo>(ticket, "orderTypeCombo").SelectedValue = OrderType.Limit;
						// The spread trades near ESZ5 less ESH6 (some -40): far below, so that it stays working.
						Find<PriceEditBox>(ticket, "pedPrice").Price = -100;
						var transmit = Find<Button>(ticket, "btnTransmit");
						Assert.True(WaitWithEvents(() => transmit.Enabled), "the spread's order cannot be sent");
						transmit.PerformClick();
						Order order = null;
						Assert.True(WaitWithEvents(() => (order = client.Orders.FirstOrDefault(o => !o.IsFinalState)) != null && order.CurrentState == OrderState.Working), "the spread's order is not working");
						Assert.Same(spread, order.Contract);
						Assert.Equal(OrderSide.Buy, order.Side);
						Assert.Equal(2, order.Quantity);
						Assert.Equal(-100, order.Price);
						client.CancelOrder(order);
						Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Cancelled), "not cancelled");
					}
					finally
					{
						// Off the form, the order entry and its ticket are hidden and stop listening to the hub and the client (disposed, they would not).
						form.Controls.Clear();
						entry.CheckShowStatus();
					}
				}
			}
			finally
			{
				client.Disconnect();
			}
		}
	}
}

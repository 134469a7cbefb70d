using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Controls.OrderTicket;
using TORLAFEN.Data;
using Xunit;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// Order entry's jobs through the panels as the program opens them (docked in their
	/// container), against the trading server's stand-in.
	/// </summary>
	public class OrderTicketTests
	{
		static OrderTicketTests()
		{
			// Set only when absent, so a value set before this static constructor runs is kept.
			if (Global.Labeling == null)
				Global.Labeling = new LabelingConfig { AppTitle = "Trader", ShortAppTitle = "Trader" };
		}

		static bool WaitWithEvents(Func<bool> condition)
		{
			// Pumps the message queue on every poll. Without it, changes delivered through UI
			// events would never show and the wait would time out.
			return TestServer.WaitFor(() => { Application.DoEvents(); return condition(); });
		}

		static IEnumerable<Control> All(Control parent)
		{
			// Depth-first: each control comes before its own children.
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control d in All(c))
					yield return d;
			}
		}

		static Button ButtonOf(Control parent, string text)
		{
			// Single throws when no button or more than one button has this text.
			return All(parent).OfType<Button>().Single(b => b.Text == text);
		}

		[Fact]
		public void TheOrderTicketSendsToTheAccountPickedInIt()
		{
			TORLAFENClient client = TestServer.LogOn();
			// Turned off so that Send goes straight out without a confirmation.
			Global.GlobalConfig.Alerts.ConfirmationOrder = false;
			// The global selection is DEMO1 while the ticket picks DEMO2, so the assertion tells
			// the two apart.
			Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(client.Accounts["DEMO1"]));
			try
			{
				using (var form = new Form { Width = 600, Height = 600 })
				{
					var entry = new OrderEntry();
					form.Controls.Add(new TORLAFEN.UI.Layout.DockContainer(entry) { Dock = DockStyle.Fill });
					form.Show();
					entry.CheckShowStatus();
					try
					{
						entry.SetActiveTicket(AssetPolicyType.Futures, UITicketType.Standard);
						entry.AccountOrBlock = new AccountOrBlock(client.Accounts["DEMO2"]);
						var panel = All(entry).OfType<AbbreviatedOrderPanel>().Single();
						var draft = client.CreateDraft();
						draft.Contract = client.Contracts["ESZ5"];
						draft.Side = OrderSide.Buy;
						draft.Quantity = 1;
						draft.Type = OrderType.Limit;
						// Far below the market (some 5000), so that it stays working.
						draft.Price = 4000;
						panel.ShowOrderDraft(draft);
						// Orders already present are skipped below, so only the ones this click
						// creates are examined.
						int before = client.Orders.Count;
						ButtonOf(panel, "Send").PerformClick();
						Order order = null;
						Assert.True(WaitWithEvents(() => (order = client.Orders.Skip(before).FirstOrDefault()) != null && order.CurrentState == OrderState.Working), "the order is not working");
						Assert.Equal("DEMO2", order.Account.Spec);
						// Cancelled so that the working order does not stay on the account for the
						// following tests.
						client.CancelOrder(order);
						Assert.True(WaitWithEvents(() => order.CurrentState == OrderState.Cancelled), "not cancelled");
					}
					finally
					{
						form.Controls.Clear();
						entry.CheckShowStatus();
					}
				}
			}
			finally
			{
				// The selection is global. It is cleared so that later tests start without it.
				Hub.Instance.SelectedAccount.Value = null;
				client.Disconnect();
			}
		}

		[Fact]
		public void ARepeatingOrderSendsItsLimitWithItsTargetAndStops()
		{
			TORLAFENClient client = TestServer.LogOn();
			Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(client.Accounts["DEMO1"]));
			try
			{
				using (var form = new Form { Width = 500, Height = 400 })
				{
					var panel = new RepeatingOrderPanel();
					form.Controls.Add(new TORLAFEN.UI.Layout.DockContainer(panel) { Dock = DockStyle.Fill });
					form.Show();
					panel.CheckShowStatus();
					try
					{
						var ticket = All(panel).OfType<RepeatingOrderTicket>().Single();
						ticket.ContractSelector.SelectedValue = client.Contracts["ESZ5"];
						Application.DoEvents();
						Assert.Equal(OrderType.Limit, All(ticket).OfType<OrderTypeCombo>().Single().SelectedValue);
						All(ticket).OfType<QuantityEditor>().Single(q => q.Name == "qtyCombo").Value = 1;
						ticket.PedLimit.Price = 4000;
						// Eight ticks of 0.25 above the limit.
						All(ticket).OfType<PriceEditBox>().Single(p => p.Name == "pedTarget").Price = 4002;
						int before = client.Orders.Count;
						ButtonOf(panel, "Start").PerformClick();
						Order[] pair = null;
						// Waits until both orders exist and the first one is working.
						Assert.True(WaitWithEvents(() => (pair = client.Orders.Skip(before).ToArray()).Length == 2 && pair[0].CurrentState == OrderState.Working), "the pair is not working");
						Assert.Equal(new[] { "Buy LMT 4000", "Sell LMT 4002" }, pair.Select(o => o.Side + " " + o.Type + " " + o.Price));

						ButtonOf(panel, "Stop").PerformClick();
						Assert.True(WaitWithEvents(() => pair.All(o => o.CurrentState == OrderState.Cancelled)), "the pair is not cancelled");
						// Stop must cancel the pair without sending any replacement orders.
						Assert.Equal(2, client.Orders.Count - before);
					}
					finally
					{
						form.Controls.Clear();
						panel.CheckShowStatus();
					}
				}
			}
			finally
			{
				Hub.Instance.SelectedAccount.Value = null;
				client.Disconnect();
			}
		}

		[Fact]
		public void AConfirmationNamesTheOrderWithoutDefaultTimesOrUnusedPrices()
		{
			TORLAFENClient client = TestServer.LogOn();
			try
			{
				var draft = client.CreateDraft();
				draft.Contract = client.Contracts["ESZ5"];
				draft.Side = OrderSide.Buy;
				draft.Quantity = 2;
				draft.Type = OrderType.Market;
				Assert.Equal("Buy 2 ESZ5 Market", APITools.DraftToString(draft));
				draft.Type = OrderType.Limit;
				draft.Price = 4990;
				Assert.Equal("Buy 2 ESZ5 Limit 4990", APITools.DraftToString(draft));
			}
			finally
			{
				client.Disconnect();
			}
		}
	}
}

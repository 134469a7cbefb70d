using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Controls.OrderTicket;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The standard order ticket of OrderEntry: one order (account, contract, side, type, quantity,
	/// prices) on a SimpleTicket, sent through the hub; Clear starts a new order from the defaults.
	/// </summary>
	[BusinessPanel("Order Entry", TabHeader = "Standard", SuperCategory = "Order Tickets", MultipleMode = MultipleMode.Global, Order = 0)]
	public class AbbreviatedOrderPanel : MultiAssetTicket, IShowOrderDraft, IShowOrder
	{
		private readonly SimpleTicket ticket;
		private readonly Panel pnlButtons;
		private readonly Button btnSend;
		private readonly Button btnClear;

		public AbbreviatedOrderPanel()
		{
			ticket = new SimpleTicket { Dock = DockStyle.Fill };
			btnSend = new Button { Text = Resources.Localize("Send"), Dock = DockStyle.Right, Width = 80 };
			btnClear = new Button { Text = Resources.Localize("Clear"), Dock = DockStyle.Right, Width = 80 };
			pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28, Padding = new Padding(2) };
			pnlButtons.Controls.Add(btnClear);
			pnlButtons.Controls.Add(btnSend);
			Controls.Add(ticket);
			Controls.Add(pnlButtons);
			btnSend.Click += (s, e) => Send();
			btnClear.Click += (s, e) => Clear();
			ticket.ContractSelector.SelectedValueChanged += (s, e) => UpdateHeaderText();
		}

		/// <summary>The ticket the order is entered on.</summary>
		public SimpleTicket Ticket
		{
			get { return ticket; }
		}

		protected override string GetHeaderText()
		{
			Contract contract = ticket.ContractSelector.SelectedValue;
			return contract == null ? base.GetHeaderText() : string.Format("{0} ({1})", base.GetHeaderText(), APITools.GetContractTicketHeader(contract));
		}

		protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription
		{
			get { yield return ticket.ContractSelector; }
		}

		public override void SetUIAssetClass(AssetPolicyType assetClass)
		{
			ticket.SetUIAssetClass(assetClass);
			base.SetUIAssetClass(assetClass);
		}

		internal override int LegCount
		{
			get { return 1; }
		}

		internal override void SetLegContract(int leg, Contract contract)
		{
			ticket.ContractSelector.SelectedValue = contract;
		}

		protected override void OnPriceAvailable(Contract contract)
		{
			base.OnPriceAvailable(contract);
			ticket.ContractPriceAvailable(contract);
		}

		protected override void OnFirstShown()
		{
			base.OnFirstShown();
			Clear();
		}

		/// <summary>
		/// Sends the ticket's order through the hub (with its confirmation when that is on). An order
		/// that lacks a part (a price, a quantity, ...) is refused by the hub with a message.
		/// </summary>
		public Order Send()
		{
			OrderDraft draft = ticket.GetDraft();
			if (draft == null)
				return null;
			if (draft is NewOrderDraft)
				Hub.Instance.SetAccount(draft, OrderEntry?.AccountOrBlock);
			// The hub checks the draft's parts before it sends and tells what is missing.
			Order order = Hub.Instance.SendOrder(draft);
			if (order != null && Global.GlobalConfig.ClearOrder)
				Clear();
			return order;
		}

		/// <summary>A new order from the defaults of the asset class, on the ticket's contract.</summary>
		public void Clear()
		{
			ticket.Initialize(GetDefaultDraft(ticket.ContractSelector.SelectedValue));
		}

		#region IShowOrderDraft, IShowOrder

		public void ShowOrderDraft(OrderDraft draft)
		{
			ticket.Initialize(draft, true);
		}

		public IEnumerable<ContractKind> SupportedContractKindsForPopulating
		{
			get { return AssetPolicy.ContractKinds; }
		}

		public void ShowOrder(Order order)
		{
			ticket.Initialize(TORLAFENClient.Global.CreateDraft(order), true);
		}

		/// <summary>A working order of a single contract (no custom compound) of this ticket's asset class.</summary>
		public bool IsOrderSupported(Order order)
		{
			return order != null && order.Contract != null && !order.IsFinalState && order.CustomCompound == null
				&& IsContractSupported(order.Contract);
		}

		#endregion
	}
}

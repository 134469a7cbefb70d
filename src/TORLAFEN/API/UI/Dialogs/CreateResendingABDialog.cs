/*
 * Offers to resend an allocation-block order after some of its child orders were rejected, using a
 * new block built from only the accounts whose children were not rejected. Execute first checks
 * the connection, a global config switch and IsBlockOrderValid. It then builds a temporary block
 * with CreateNewAB to split the original items into accepted and rejected lists for display. On
 * Yes, ResendABOrder builds the block again under the chosen name, can save it into the global
 * block list, and sends drafts for the order and any linked or OCO companions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class CreateResendingABDialog : TORLAFEN.UI.DialogBase
	{
		public CreateResendingABDialog()
		{
			InitializeComponent();
		}

		public static void Execute(Order order)
		{
			// Returns quietly when any check fails, so this can be called for any order.
			if (!TORLAFENClient.Global.CompleteConnected || !UI.Global.GlobalConfig.SuggestToRecreateBlock || !IsBlockOrderValid(order))
				return;
			int rejectedQty = GetRejectedNumber(order);
			using (var dlg = new CreateResendingABDialog())
			{
				FillWithAllocationBlocks(dlg.cbName, order.AllocationBlock.Name);
				// The label's resource text is used as a format string, taking the rejected count,
				// the number of children and the order.
				dlg.lbMessage.Text = String.Format(dlg.lbMessage.Text, rejectedQty, order.ABChildren.Count, order);
				// The temporary block holds only accepted accounts, so a null lookup below marks a
				// child as rejected.
				var tmpAb = CreateNewAB(order, "temp");
				dlg.lbTotalQty.Text = String.Format(dlg.lbTotalQty.Text, GetNewQty(order, tmpAb));
				foreach (var child in order.ABChildren)
				{
					var abi = order.AllocationBlock.Items[child.Account.Name];
					if (tmpAb.Items[child.Account.Name] == null)
						dlg.lvRejected.List.Add(abi);
					else
						dlg.lvAccepted.List.Add(abi);
				}
				// btYes returns Yes, btNo returns No (also Escape), and bt returns Ignore, which
				// switches the suggestion off globally.
				var res = dlg.ShowDialog();
				if (res == DialogResult.Yes)
					ResendABOrder(order, dlg.chbSave.Checked, dlg.cbName.Text);
				else if (res == DialogResult.Ignore)
					UI.Global.GlobalConfig.SuggestToRecreateBlock = false;
			}
		}

		static int GetRejectedNumber(Order order)
		{
			int rejectedQty = 0;
			foreach (var c in order.ABChildren)
				if (c.CurrentState == OrderState.Rejected)
					rejectedQty++;
			return rejectedQty;
		}

		static bool IsBlockOrderValid(Order order)
		{
			if (!IsSupportedOrderType(order))
				return false;
			if (order.AllocationBlock == null)
				return false;
			if (order.ABChildren == null || order.ABChildren.Count == 0)
				return false;
			if (!TORLAFENClient.Global.WashAccounts.ContainsKey(order.Account.ID))
				return false;
			var rejectedQty = GetRejectedNumber(order);
			// A resend is offered only for a partial rejection; with none or all children rejected
			// it returns false.
			if (rejectedQty == 0 || rejectedQty == order.ABChildren.Count)
				return false;
			// Any OCO partner must itself be rejected.
			if (order.OCO != null && order.OCO.CurrentState != OrderState.Rejected)
				return false;
			// Every child needs an item keyed by its account name, because CreateNewAB reads the
			// item's Account and Lots without a null check.
			foreach (var child in order.ABChildren)
				if (order.AllocationBlock.Items[child.Account.Name] == null)
					return false;
			return true;
		}

		static bool IsSupportedOrderType(Order order)
		{
			if (order.CustomCompound != null)
				return false;
			// Kinds numbered 256 or above pass this check; below that, only Stock and Future are
			// accepted.
			if (order.Contract.BaseContract.ContractKind != ContractKind.Stock
				&& order.Contract.BaseContract.ContractKind != ContractKind.Future
				&& (int)order.Contract.BaseContract.ContractKind < 256)
				return false;
			if (order.IsOsmRoot || order.IsOsmChild)
				return false;
			if (order.Type != OrderType.Market
				&& order.Type != OrderType.Limit
				&& order.Type != OrderType.Stop
				&& order.Type != OrderType.StopLimit)
				return false;
			return true;
		}

		static AllocationBlock CreateNewAB(Order parent, string name)
		{
			// The new block keeps the original rule and copies the account and lots of each child
			// that was not rejected.
			var ab = new AllocationBlock(name, parent.AllocationBlock.Rule);
			foreach (var c in parent.ABChildren)
				if (c.CurrentState != OrderState.Rejected)
				{
					var abItem = parent.AllocationBlock.Items[c.Account.Name];
					ab.Add(abItem.Account, abItem.Lots);
				}
			return ab;
		}

		static void FillWithAllocationBlocks(ComboBox comboBox, String existing)
		{
			foreach (var ab in TORLAFENClient.Global.AllocationBlocks)
				comboBox.Items.Add(ab.Name);
			comboBox.Text = existing;
		}

		static void ResendABOrder(Order parent, bool save, String name)
		{
			var ab = CreateNewAB(parent, name);

			if (save)
			{
				// Copies every saved block except one with the same name, so saving under an
				// existing name replaces it. The whole list is then submitted.
				AllocationBlockList abList = new AllocationBlockList();
				foreach (var block in TORLAFENClient.Global.AllocationBlocks)
				{
					if (block.Name != name)
						abList.Add(block);
				}
				abList.Add(ab);
				TORLAFENClient.Global.SubmitAllocationBlocks(abList);
			}
			var draft = CreateDraft(parent, ab);
			// A linked order takes precedence over an OCO partner; the linked order's own OCO goes
			// in the same linked send.
			if (parent.Linked != null)
			{
				List<OrderDraft> drafts = new List<OrderDraft>();
				drafts.Add(CreateDraft(parent.Linked, ab));
				if (parent.Linked.OCO != null)
					drafts.Add(CreateDraft(parent.Linked.OCO, ab));

				UI.Hub.Instance.SendLinkedOrders(draft, drafts.ToArray());
			}
			else if (parent.OCO != null)
			{
				var ocoDraft = CreateDraft(parent.OCO, ab);
				UI.Hub.Instance.SendOCOOrders(false, draft, ocoDraft);
			}
			else
				UI.Hub.Instance.SendOrder(draft);
		}

		static OrderDraft CreateDraft(Order parent, AllocationBlock newAb)
		{
			var draft = TORLAFENClient.Global.CreateDraft();
			draft.AllocationBlock = newAb;
			draft.Contract = parent.Contract;
			draft.Quantity = GetNewQty(parent, newAb);
			draft.Comments = parent.Comments;
			draft.Flags = parent.Flags;
			draft.Side = parent.Side;
			draft.Type = parent.Type;
			draft.Price = parent.Price;
			draft.Price2 = parent.Price2;
			return draft;
		}

		static int GetNewQty(Order parent, AllocationBlock newAb)
		{
			// The per-lot multiplier uses integer division and is at least 1. Example: quantity 30
			// over 10 lots gives 3, so a new 6-lot block gives 18; quantity 5 over 10 lots gives
			// 1, so 6.
			return newAb.TotalLots * Math.Max(1, parent.Quantity / parent.AllocationBlock.TotalLots);
		}
	}
}

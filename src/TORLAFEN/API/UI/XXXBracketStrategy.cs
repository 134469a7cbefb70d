/*
 * Places two brackets around a price at once: a buy-side main order and a sell-side main order,
 * each sent linked to a profit-target limit leg and a stop-loss stop leg on the closing side.
 * After optional confirmation the opening group is sent, then the closing group. Finally the two
 * main orders are registered in a strategy context as "main1" and "main2", with fill actions that
 * refer to each other. XXXBracket holds the inputs and computes every price from the base price
 * and factors, or from exact main prices.
 */
using System;
using System.Text;
using BRIRETO.OrderStrategies;
using TORLAFEN.Strategy;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI {
	public class XXXBracketStrategy {
		public void Execute(XXXBracket order) {
			var openingMainDraft = CreateXXXBracketMainDraft(order, Data.OrderSide.Buy);
			var openingTargetProfitDraft = CreateXXXBracketLeg(order, Data.OrderType.Limit, Data.OrderSide.Buy);
			var openingTargetStopLossDraft = CreateXXXBracketLeg(order, Data.OrderType.Stop, Data.OrderSide.Buy);

			var closingMainDraft = CreateXXXBracketMainDraft(order, Data.OrderSide.Sell);
			var closingTargetProfitDraft = CreateXXXBracketLeg(order, Data.OrderType.Limit, Data.OrderSide.Sell);
			var closingTargetStopLossDraft = CreateXXXBracketLeg(order, Data.OrderType.Stop, Data.OrderSide.Sell);

			if(!ConfirmOrders(order.Type.ToString(),
								new[] { openingMainDraft, openingTargetProfitDraft, openingTargetStopLossDraft },
								new[] { closingMainDraft, closingTargetProfitDraft, closingTargetStopLossDraft }))
				return;

			// If either group fails to send, the method returns; a failure of the second group
			// leaves the first group sent and no strategy actions registered.
			var openingOrders = Hub.Instance.SendLinkedOrders(openingMainDraft, new[] { openingTargetProfitDraft, openingTargetStopLossDraft });
			if(openingOrders == null || openingOrders.Length == 0 || openingOrders[0] == null)
				return;

			var closingOrders = Hub.Instance.SendLinkedOrders(closingMainDraft, new[] { closingTargetProfitDraft, closingTargetStopLossDraft });
			if(closingOrders == null || closingOrders.Length == 0 || closingOrders[0] == null)
				return;

			var strategyOrders = new StrategyContext();
			strategyOrders.AddOrder(new StrategyOrder(openingOrders[0], "main1"));
			strategyOrders.AddOrder(new StrategyOrder(closingOrders[0], "main2"));
			// Each fill action is keyed by one main order's name and carries a KeepQtyOCO that
			// names the other main order.
			new OrderFill("main1", new StrategyAction[] { new KeepQtyOCO("main1", "main2") }).Execute(strategyOrders);
			new OrderFill("main2", new StrategyAction[] { new KeepQtyOCO("main2", "main1") }).Execute(strategyOrders);
		}

		/// <summary>
		/// A leg closes the position its main order opens, so its side comes from the policy's
		/// close side for the side opposite to mainOrderSide.
		/// </summary>
		private OrderDraft CreateXXXBracketLeg(XXXBracket order, Data.OrderType mainOrderType, Data.OrderSide mainOrderSide) {
			var draft = TORLAFENClient.Global.CreateDraft();
			Hub.Instance.SetAccount(draft, order.Account);

			draft.Contract = order.Contract;
			draft.Type = mainOrderType;
			draft.Side = APITools.GetCloseSide(order.Contract.GetPolicy().Type, !mainOrderSide.IsBuySide());
			draft.Quantity = order.Qty;
			draft.Price = order.GetLegPrice(mainOrderSide, mainOrderType);
			draft.Comments = Resources.Localize("Breakout Bracket Leg");

			return draft;
		}

		private OrderDraft CreateXXXBracketMainDraft(XXXBracket order, Data.OrderSide orderSide) {
			var draft = TORLAFENClient.Global.CreateDraft();
			Hub.Instance.SetAccount(draft, order.Account);

			draft.Contract = order.Contract;
			draft.Type = order.Type;
			draft.Side = APITools.GetOpenSide(order.Contract.GetPolicy().Type, orderSide.IsBuySide());
			draft.Quantity = order.Qty;
			draft.Price = order.GetMainPrice(orderSide);
			draft.Comments = Resources.Localize("Breakout Bracket Main");

			// Example: main price 100 with StopLimitFactor 0.5 gives a second price of 100.5 for a
			// buy and 99.5 for a sell.
			if(draft.Type == Data.OrderType.StopLimit)
				draft.Price2 = draft.Price + order.StopLimitFactor*(orderSide.IsBuySide() ? 1 : -1);

			draft.End = UI.Controls.TimePicker.ConvertRelatedToRealTime(order.CancelRelatedTime);

			return draft;
		}

		/// <summary>
		/// Returns true without asking when order confirmation is off. Null drafts are skipped, and
		/// a blank line separates the two groups. The setting is passed by reference so the dialog
		/// can change it.
		/// </summary>
		public bool ConfirmOrders(string type, OrderDraft[] drafts1, OrderDraft[] drafts2) {
			if(!Global.GlobalConfig.Alerts.ConfirmationOrder) return true;

			var sb = new StringBuilder();

			foreach(var draft in drafts1) {
				if(draft != null) {
					sb.AppendLine(APITools.DraftToString(draft));
				}
			}
			sb.AppendLine();
			foreach(var draft in drafts2) {
				if(draft != null) {
					sb.AppendLine(APITools.DraftToString(draft));
				}
			}
			return MessageDialog.Confirm(OwnerStyle.Application, ref Global.GlobalConfig.Alerts.ConfirmationOrder, sb.ToString(), Resources.Localize("Confirm {0} Breakout Brackets", type));
		}
	}

	public class XXXBracket {
		public IAccountOrBlock Account;
		public double BuyFactor;
		public DateTime CancelRelatedTime;
		public Contract Contract;
		/// <summary>
		/// When true, BuyFactor and SellFactor are the main prices themselves rather than offsets
		/// from Price.
		/// </summary>
		public bool IsMainFactorExactPrice;
		public double Price;
		public int Qty;
		public double SellFactor;
		public double StopLimitFactor;
		public double TargetProfitFactor;
		public double TargetStopLossFactor;
		public Data.OrderType Type;

		/// <summary>
		/// Any order type other than Limit, StopLimit included, uses the non-limit offsets.
		/// </summary>
		public double GetMainPrice(Data.OrderSide mainOrderSide) {
			var isBuy = mainOrderSide.IsBuySide();

			if(IsMainFactorExactPrice) {
				return !isBuy ? SellFactor : BuyFactor;
			}

			var isLimit = Type == Data.OrderType.Limit;
			return Price + GetMainFactor(isBuy, isLimit);
		}

		/// <summary>
		/// Legs take the side opposite to the main order and are priced from its price. Example: a
		/// buy stop main at 100 + 2 = 102 with TargetProfitFactor 3 and TargetStopLossFactor 1
		/// gives a sell limit leg at 105 and a sell stop leg at 101.
		/// </summary>
		public double GetLegPrice(Data.OrderSide mainOrderSide, Data.OrderType orderType) {
			var isBuy = mainOrderSide.IsBuySide();

			var isBuyLeg = !isBuy;

			var isLimit = Type == Data.OrderType.Limit;
			var isLimitLeg = orderType == Data.OrderType.Limit;

			var legFactor = GetLegFactor(isBuyLeg, isLimitLeg);

			if(IsMainFactorExactPrice) {
				return (isBuy ? BuyFactor : SellFactor) + legFactor;
			}

			var mainFactor = GetMainFactor(isBuy, isLimit);
			return Price + mainFactor + legFactor;
		}

		/// <summary>
		/// Example with Price 100, BuyFactor 2 and SellFactor 3: a buy limit is at 98, a sell limit
		/// at 103, a buy of any other type at 102 and a sell of any other type at 97.
		/// </summary>
		private double GetMainFactor(bool isBuy, bool isLimit) {
			double mainFactor;
			if(isBuy && isLimit) {
				mainFactor = -BuyFactor;
			}
			else if(isLimit) {
				mainFactor = SellFactor;
			}
			else if(isBuy) {
				mainFactor = BuyFactor;
			}
			else {
				mainFactor = -SellFactor;
			}
			return mainFactor;
		}

		/// <summary>
		/// Buy legs, which belong to sell mains, get the limit below and the stop above the main
		/// price; sell legs get the reverse.
		/// </summary>
		private double GetLegFactor(bool isBuyLeg, bool isLimitLeg) {
			double legFactor;
			if(isLimitLeg && isBuyLeg) {
				legFactor = -TargetProfitFactor;
			}
			else if(isLimitLeg) {
				legFactor = TargetProfitFactor;
			}
			else if(isBuyLeg) {
				legFactor = TargetStopLossFactor;
			}
			else {
				legFactor = -TargetStopLossFactor;
			}
			return legFactor;
		}
	}
}

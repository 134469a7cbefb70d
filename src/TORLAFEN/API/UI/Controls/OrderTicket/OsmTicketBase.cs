/*
 * Provides a Windows Forms base control for order tickets, which derived ticket controls extend by
 * overriding its virtual members, several of which throw in this base class. ModifyingOrder
 * records the mode: it is null for a new order and holds the order being edited in modify mode.
 * Static helpers let derived tickets show or hide their price boxes for an order type, seed prices
 * from a contract's current quote, and pick a default quantity. Two events let listeners hear
 * about order type and order flag changes.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.OSM.Info;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
	public class OsmTicketBase : UserControl
	{
		public sealed class OrderTypeChangedEventArgs : EventArgs
		{
			public OrderType OrderType{get; private set;}

			public OrderTypeChangedEventArgs(OrderType orderType)
			{
				this.OrderType = orderType;
			}
		}

		public sealed class OrderFlagsChangedEventArgs : EventArgs
		{
			public OrderFlags OrderFlags{get; private set;}

			public OrderFlagsChangedEventArgs(OrderFlags orderFlags)
			{
				this.OrderFlags = orderFlags;
			}
		}

		protected OsmTicketBase()
		{
			// Double buffering reduces flicker when the ticket repaints.
			DoubleBuffered = true;
		}

		public virtual AssetPolicyType AssetType
		{
			get{throw new NotImplementedException();}
		}

		/// <summary>
		/// Null means new-order mode; SetModifyOrderMode sets it to the order being edited.
		/// </summary>
		public TORLAFEN.API.Order ModifyingOrder{get; protected set;}

		public virtual bool IsSideSpecified
		{
			get{throw new NotImplementedException();}
		}

		public virtual bool IsQuantitySpecified
		{
			get{throw new NotImplementedException();}
		}

		public virtual bool IsContractSpecified
		{
			get{throw new NotImplementedException();}
		}

		public virtual TORLAFEN.API.NewOrderDraft CreateNewOrderDraft(Hub hub)
		{
			throw new NotImplementedException();
		}

		public virtual ModifyOrderDraft CreateModifyOrderDraft(Hub hub)
		{
			throw new NotImplementedException();
		}

		public event EventHandler<OrderTypeChangedEventArgs> OrderTypeChanged;
		protected void RaiseOrderTypeChanged(OrderType orderType)
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot cause a null reference.
			var handler = OrderTypeChanged;
			if(handler != null)
			{
				handler(this, new OrderTypeChangedEventArgs(orderType));
			}
		}

		public event EventHandler<OrderFlagsChangedEventArgs> OrderFlagsChanged;
		protected void RaiseOrderFlagsChanged(OrderFlags orderFlags)
		{
			var handler = OrderFlagsChanged;
			if(handler != null)
			{
				handler(this, new OrderFlagsChangedEventArgs(orderFlags));
			}
		}

		public virtual void SetNewOrderMode()
		{
			// Overrides that skip this base call leave ModifyingOrder set and the ticket still in
			// modify mode.
			ModifyingOrder = null;
		}

		public virtual void SetModifyOrderMode(TORLAFEN.API.Order modifyingOrder)
		{
			// Null is rejected because a null ModifyingOrder is what marks new-order mode.
			if(modifyingOrder == null)
			{
				throw new ArgumentNullException("modifyingOrder");
			}

			ModifyingOrder = modifyingOrder;
		}

		public virtual void SetContract(TORLAFEN.API.Contract contract)
		{
			throw new NotImplementedException();
		}

		public virtual void SetOsmAlgo(IAlgo algo)
		{
			throw new NotImplementedException();
		}

		public virtual bool SupportsContractKind(ContractKind contractKind)
		{
			// This reads AssetType, so it works only on a derived ticket that overrides that
			// property. It returns false when the policy's list is empty or lacks the kind.
			var ckinds = AssetClassConditions.GetPolicy(AssetType).ContractKinds;
			foreach(var ck in ckinds)
				if(ck == contractKind)
					return true;
			return false;
		}

		public virtual OsmOrderTemplate.Parameters GetOrderTemplateParams()
		{
			// all the derived controls should implement this method
			// this is abstract method, but not marked as abstract to simplify control code
			return null;
		}

		public virtual void SetNewOrderTemplate(NewOrderDraft draft, OsmOrderTemplate.Parameters pars)
		{
			// all the derived controls should implement this method
			// this is abstract method, but not marked as abstract to simplify control code
			throw new NotImplementedException();
		}

		protected static void UpdatePriceControlsVisibility(OrderType orderType, PriceEditBox priceEditBox, Label priceLabel, PriceEditBox price2EditBox, Label price2Label)
		{
			// Limit, Market and MarketOnOpen show one box labelled Limit. The stop types show one
			// box labelled Stop. The stop-limit types show both boxes, Stop then Limit, and keep
			// their prices. Any other type hides both boxes. Each hidden box is set to price 0
			// with an empty label, so it holds no leftover price.
			switch(orderType)
			{
			case OrderType.Limit:
			case OrderType.Market:
			case OrderType.MarketOnOpen:
				priceEditBox.Visible = true;
				priceLabel.Text = Resources.Localize("Limit");
				priceLabel.Visible = true;
				price2EditBox.Price = 0;
				price2Label.Text = string.Empty;
				price2EditBox.Visible = price2Label.Visible = false;
				break;
			case OrderType.Stop:
			case OrderType.SpreadStop:
				priceEditBox.Visible = true;
				priceLabel.Text = Resources.Localize("Stop");
				priceLabel.Visible = true;
				price2EditBox.Price = 0;
				price2Label.Text = string.Empty;
				price2EditBox.Visible = price2Label.Visible = false;
				break;
			case OrderType.StopLimit:
			case OrderType.SpreadStopLimit:
				priceEditBox.Visible = true;
				priceLabel.Text = Resources.Localize("Stop");
				priceLabel.Visible = true;
				price2EditBox.Visible = true;
				price2Label.Text = Resources.Localize("Limit");
				price2Label.Visible = true;
				break;
			default:
				priceEditBox.Price = 0;
				priceLabel.Text = string.Empty;
				priceEditBox.Visible = priceLabel.Visible = false;
				price2EditBox.Price = 0;
				price2Label.Text = string.Empty;
				price2EditBox.Visible = price2Label.Visible = false;
				break;
			}
		}

		protected static int GetDefaultQuantity(Contract contract, AssetPolicyType assetType)
		{
			var defs = Global.GlobalConfig.OrderDefaults;
			var def = defs[assetType];
			// A missing per-asset entry falls back to Global.DefaultQuantity. That value then
			// goes, with the contract, to the favorites lookup, which gives the final quantity.
			var qty = (def != null) ? def.Qty : Global.DefaultQuantity;
			return Global.GlobalConfig.Favorites.GetDefaultQty(contract, qty);
		}

		protected static void UpdatePriceControls(Contract contract, bool buy, bool sell, PriceEditBox priceEditBox, PriceEditBox price2EditBox)
		{
			if(contract != null)
			{
				// A buyer gets the ask and a seller gets the bid, each falling back to the last
				// price when it is 0. If neither side is set or there is no current quote, the
				// price stays 0.
				var defPrice = 0.0;
				if(contract.CurrentPrice != null)
				{
					if(buy)
					{
						defPrice = (contract.CurrentPrice.AskPrice != 0.0) ? contract.CurrentPrice.AskPrice : contract.CurrentPrice.LastPrice;
					}
					else if(sell)
					{
						defPrice = (contract.CurrentPrice.BidPrice != 0.0) ? contract.CurrentPrice.BidPrice : contract.CurrentPrice.LastPrice;
					}
				}

				// Compound contracts allow prices down to -1000000, and their default price is not
				// raised. For other contracts the floor is the tick size, so a tick of 0.25 with
				// no quote gives a default of 0.25.
				if(contract.IsCompound)
				{
					priceEditBox.MinValue = price2EditBox.MinValue = -1000000;
				}
				else
				{
					priceEditBox.MinValue = price2EditBox.MinValue = contract.TickSize;
					if(defPrice < contract.TickSize)
						defPrice = contract.TickSize;
				}

				priceEditBox.setParameters(contract.PriceFormat, contract.PriceMultiplier, contract.TickSize, defPrice);
				price2EditBox.setParameters(contract.PriceFormat, contract.PriceMultiplier, contract.TickSize, defPrice);
			}
			else
			{
				// With no contract, both boxes use format 2, multiplier 0, tick 0.01 and price 0,
				// in the same argument order as above.
				priceEditBox.MinValue = price2EditBox.MinValue = 0;
				priceEditBox.setParameters(2, 0, .01, 0);
				price2EditBox.setParameters(2, 0, .01, 0);
			}
		}

		/// <summary>
		/// This is an empty hook that derived tickets may override to check their own control
		/// settings.
		/// </summary>
		public virtual void VerifyControlsSettings()
		{
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// OsmTicketBase
			// 
			this.Name = "OsmTicketBase";
			this.ResumeLayout(false);
		}
	}
}

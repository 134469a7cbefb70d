/*
 * Combo box of order flag choices, each an EquityFlagWrapper that pairs flags with a trading
 * session. UpdateAssetClass rebuilds the choices for an asset policy and ticket type and keeps the
 * current selection. InitEditor selects a choice from an existing draft, and FillOrder writes the
 * choice back to a draft. The constructor starts with the equity, standard-ticket list.
 */
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
	public class ExtFlagsCombo : ExtCombo<ExtFlagsCombo.EquityFlagWrapper>
	{
		public ExtFlagsCombo()
			: base()
		{
			UpdateAssetClass(AssetClassConditions.GetPolicy(AssetPolicyType.Equity), UITicketType.Standard);

			this.m_Formatter = Singleton<LocalizedFormatter<EquityFlagWrapper>>.Instance;
		}

		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy, UITicketType ticketType)
		{
			this.UpdateAssetClass(assetPolicy, ticketType, OrderType.None);
		}

		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy, UITicketType ticketType, OrderType orderType)
		{
			// Captured before the list is cleared; the wrapper is a struct, so it matches an entry
			// later by its Flags and Session fields and the same pairing can be reselected after
			// LoadList.
			var selected = (this.SelectedIndex > -1) ? (EquityFlagWrapper?)this.SelectedValue : null;

			this.m_Values.Clear();

			// Equity on a standard ticket gets four fixed choices: no flags, Allow, and the two
			// extended sessions; any other case lists the policy's flags, each with the default
			// session.
			if (assetPolicy.Type == AssetPolicyType.Equity && ticketType == UITicketType.Standard)
			{
				this.m_Values.Add(new EquityFlagWrapper { Flags = OrderFlags.None, Session = TradingSession.None });
				this.m_Values.Add(new EquityFlagWrapper { Flags = OrderFlags.Allow, Session = TradingSession.None });
				this.m_Values.Add(new EquityFlagWrapper { Flags = OrderFlags.None, Session = TradingSession.ExtendedAM });
				this.m_Values.Add(new EquityFlagWrapper { Flags = OrderFlags.None, Session = TradingSession.ExtendedPM });
			}
			else
			{
				foreach (var item in assetPolicy.AllOrderFlags)
				{
					this.m_Values.Add(new EquityFlagWrapper { Flags = item });
				}
			}

			this.LoadList();

			if (selected != null)
				this.SelectedValue = selected.Value;
		}

		internal void UpdateAssetClass(Contract contract, AssetClassConditions.IAssetPolicy assetPolicy, UITicketType ticketType)
		{
			this.UpdateAssetClass(contract, assetPolicy, ticketType, OrderType.None);
		}

		internal void UpdateAssetClass(Contract contract, AssetClassConditions.IAssetPolicy assetPolicy, UITicketType ticketType, OrderType orderType)
		{
			if (contract != null)
				this.UpdateAssetClass(AssetClassConditions.GetPolicy(contract), ticketType, orderType);
			else
				this.UpdateAssetClass(assetPolicy, ticketType, orderType);
		}

		public void FillOrder(OrderDraft draft)
		{
			draft.Flags = this.SelectedValue.Flags;

			// A modify draft keeps its existing trading session; only other drafts take the
			// session.
			if (!(draft is ModifyOrderDraft))
				draft.TradingSession = this.SelectedValue.Session;
		}

		public void InitEditor(OrderDraft draft)
		{
			this.InitEditor(draft.Flags, draft.TradingSession);
		}

		public void InitEditor(OrderFlags orderFlags, TradingSession tradingSession)
		{
			var value = new EquityFlagWrapper { Flags = orderFlags, Session = tradingSession };

			this.SelectedValue = value;

			// No entry equals the draft's flag and session pair, so the first entry is selected
			// instead.
			if (this.SelectedIndex == -1)
				this.SelectedIndex = 0;
		}

		public struct EquityFlagWrapper
		{
			public OrderFlags Flags;
			public TradingSession Session;

			/// <summary>
			/// Session is checked before flags: an extended AM pair shows Ext.A.M. whatever its
			/// flags; with neither extended session, None shows DAY and other flags show their enum
			/// name.
			/// </summary>
			public override string ToString()
			{
				if (this.Session == TradingSession.ExtendedAM) return "Ext.A.M.";
				if (this.Session == TradingSession.ExtendedPM) return "Ext.P.M.";
				if (this.Flags == OrderFlags.None) return "DAY";

				return this.Flags.ToString();
			}
		}
	}
}

/*
 * Holds order defaults that can be looked up by asset class or account spec, and builds new order
 * drafts from them. CreateDraft starts from the first default for the asset class, or from the
 * global default quantities when there is none. It then applies the favorites quantity, seeds the
 * price from the contract's current quote, and applies the hub's selected account, rounding the
 * quantity to whole multiples of the allocation block's lots. RequestDefaultContracts starts
 * symbol lookups for default symbols the client has no contract for yet.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI;
using TORLAFEN.API;
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
    public class OrderDefaults : List<OrderDefault>
    {
        /// <summary>
        /// Returns the first default for the asset class, or null when there is none.
        /// </summary>
        public OrderDefault this[AssetPolicyType assetClass]
        {
            get { return Find(o => (o.UIAssetClass == assetClass)); }
        }

        /// <summary>
        /// The default the order defaults dialog set for the account, or null.
        /// </summary>
        public OrderDefault this[string accountSpec]
        {
            get { return Find(o => o.AccountSpec == accountSpec); }
        }

        public NewOrderDraft CreateDraft(AssetPolicyType assetClass)
        {
            return CreateDraft(assetClass, null);
        }

        /// <summary>
        /// A non-null contract argument overrides the default's contract.
        /// </summary>
        public NewOrderDraft CreateDraft(AssetPolicyType assetClass, Contract contract)
        {
            var def = this[assetClass];
            var draft = TORLAFENClient.Global.CreateDraft();

            if (def != null)
            {
                draft.Contract = contract ?? def.Contract;
                draft.Type = def.Type;
                draft.Flags = def.Flag;
                draft.Side = def.Side;
                draft.Quantity = def.Qty;
                draft.TradingSession = def.TradingSession;
            }
            else
            {
                draft.Contract = contract;
                // With no default, the draft keeps the other fields it was created with; GTX uses
                // its own default quantity.
                draft.Quantity = assetClass == AssetPolicyType.GTX ? Global.DefaultGTXQuantity : Global.DefaultQuantity;
            }

            if (draft.Contract != null)
            {
                // The current quantity is passed to the favorites lookup along with the symbol.
                draft.Quantity = Global.GlobalConfig.Favorites.GetDefaultQty(draft.Contract.Symbol, draft.Quantity);
                if (draft.Contract.CurrentPrice != null)
                {
                    // Buy side takes the ask and sell side the bid, falling back to the last price
                    // when that side is zero (within double.Epsilon); Price2 is set to the same
                    // value.
                    draft.Price = draft.Side.IsBuySide() ?
                        Math.Abs(draft.Contract.CurrentPrice.AskPrice) > double.Epsilon ? draft.Contract.CurrentPrice.AskPrice : draft.Contract.CurrentPrice.LastPrice :
                        Math.Abs(draft.Contract.CurrentPrice.BidPrice) > double.Epsilon ? draft.Contract.CurrentPrice.BidPrice : draft.Contract.CurrentPrice.LastPrice;
                    draft.Price2 = draft.Price;
                }
            }

            if (Hub.Instance.SelectedAccount.Value != null)
            {
                Hub.Instance.SetAccount(draft, Hub.Instance.SelectedAccount.Value,
                                        AssetClassConditions.GetPolicy(assetClass).AssetClass);

                // When a block has nonzero total lots, the quantity is rounded to the nearest
                // multiple, with banker's rounding on the decimal ratio, and is never less than
                // one multiple. For example, with TotalLots 4, quantity 10 gives 2.5, which rounds
                // to 2, so 8; quantity 1 gives 0, raised to 4.
                if (draft.AllocationBlock != null && draft.AllocationBlock.TotalLots != 0 && draft.Quantity % draft.AllocationBlock.TotalLots != 0)
                    draft.Quantity = Math.Max(draft.AllocationBlock.TotalLots, (int)Math.Round(draft.Quantity / (decimal)draft.AllocationBlock.TotalLots) * draft.AllocationBlock.TotalLots);
            }

            return draft;
        }

        /// <summary>
        /// Looks up only defaults whose symbol is set and has no contract in the client yet.
        /// </summary>
        internal void RequestDefaultContracts()
        {
            foreach (var orderDefault in this)
            {
                if (!string.IsNullOrEmpty(orderDefault.Symbol))
                {
                    if (TORLAFENClient.Global.Contracts[orderDefault.Symbol] == null) TORLAFENClient.Global.SymbolLookup(orderDefault.Symbol);
                }
            }
        }
    }
}

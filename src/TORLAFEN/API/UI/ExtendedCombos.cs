/*
 * Defines drop-down combos for asset classes and ticket types, each pairing a set of items with a
 * formatter that turns items into display text.
 */
using TORLAFEN.API;
using TORLAFEN.Strategies;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
namespace TORLAFEN.API.UI {
    public class AssetClassCombo : EnumExtCombo<AssetPolicyType> {
        /// <summary>
        /// Only Futures and Forex are offered, in that order, and their labels come from
        /// UIAssetClassFormatter.
        /// </summary>
        public AssetClassCombo() : base(new AssetPolicyType [] {AssetPolicyType.Futures, AssetPolicyType.Forex}, new UIAssetClassFormatter()) {}
    }

    class UIAssetClassFormatter : EnumFormatter<AssetPolicyType> {
        public override string Format(AssetPolicyType item) {
            // Entitlement is a bit-flag test: a nonzero AND of the entitled mask and the policy's
            // asset class keeps the normal label, otherwise the localized name gets a localized
            // "N/A" suffix.
            return (AssetClassConditions.EntitledAssetClasses & AssetClassConditions.GetPolicy(item).AssetClass) != 0 ?
                base.Format(item) :
                string.Format("{0} {1}", Resources.Localize(item), Resources.Localize("N/A"));
        }
    }

    public class TicketTypeCombo : ExtCombo<ExtUITicketType> {
        public TicketTypeCombo() {
            m_Formatter = Singleton<LocalizedFormatter<ExtUITicketType>>.Instance;
        }
    }
    public class TicketOptionsTypeCombo : EnumExtCombo<StrategyType> {
        public TicketOptionsTypeCombo() : base(Singleton<CamelFormatter<StrategyType>>.Instance) {
            ExcludeItems = new StrategyType[]{};
        }
    }
    public struct ExtUITicketType {
        public UITicketType TicketType;
        public string Property;
        public override string ToString () {
            // A non-null Property replaces the enum name as the source text before its camel
            // casing is expanded.
            return Tools.ExpandCamelCasing(Property ?? TicketType.ToString());
        }
    }
}

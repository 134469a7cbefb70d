/*
 * Enum combo of order flags whose choices come from an asset policy, either all of its flags or
 * only those allowed for one order type; each reload keeps the previous selection, and None is
 * shown as DAY.
 */
using TORLAFEN.Data;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
	public class OrderFlagsCombo : EnumExtCombo<OrderFlags>
	{
		public OrderFlagsCombo()
			: base(new None2DayFormatter())
		{ }

		public void UpdateAssetClass(Contract contract)
		{
			this.UpdateAssetClass(AssetClassConditions.GetPolicy(contract));
		}

		public void UpdateAssetClass(Contract contract, OrderType orderType)
		{
			this.UpdateAssetClass(AssetClassConditions.GetPolicy(contract), orderType);
		}

		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy)
		{
			// Saved before Reload replaces the items and restored afterward, so switching contract
			// keeps the user's flag choice.
			var selected = this.SelectedValue;

			this.Reload(assetPolicy.AllOrderFlags);

			this.SelectedValue = selected;
		}

		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy, OrderType orderType)
		{
			var selected = this.SelectedValue;

			// Only the flags the policy lists for this order type are offered.
			this.Reload(assetPolicy.OrderTypeFlags[orderType]);

			this.SelectedValue = selected;
		}

		private class None2DayFormatter : EnumFormatter<OrderFlags>
		{
			public override string Format(OrderFlags item)
			{
				// How about this, instead of writing a whole Custom Formatter: Just format the None as "DAY"
				if (item == OrderFlags.None)
					return TORLAFEN.UI.Resources.Localize("DAY");

				return base.Format(item);
			}
		}
	}
}

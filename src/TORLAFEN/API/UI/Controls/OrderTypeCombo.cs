/*
 * Enum combo of order types. It starts with every type except MOC and MOO, then shows the asset
 * policy's order types minus a remembered exclusion list, keeping the current selection across
 * reloads.
 */
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Controls
{
	public class OrderTypeCombo : EnumExtCombo<OrderType>
	{
		/// <summary>
		/// Persists between calls, so the policy-only overloads still drop the items excluded
		/// earlier.
		/// </summary>
		private OrderType[] _excludeItems = new OrderType[] { };

		public OrderTypeCombo()
			: base(Tools.Minus(TORLAFEN.Enum<OrderType>.GetValues(), new[] { OrderType.MOC, OrderType.MOO }), new EnumFormatter<OrderType>())
		{ }

		public void UpdateAssetClass(Contract contract, OrderType[] excludeItems)
		{
			this.UpdateAssetClass(AssetClassConditions.GetPolicy(contract), excludeItems);
		}

		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy, params OrderType[] excludeItems)
		{
			if (excludeItems == null)
				throw new System.ArgumentNullException("excludeItems");

			// A call with only a policy binds to the non-params overload and keeps the old list;
			// pass an empty array to clear it.
			this._excludeItems = excludeItems;
			this.UpdateAssetClass(assetPolicy);
		}

		public void UpdateAssetClass(Contract contract)
		{
			this.UpdateAssetClass(AssetClassConditions.GetPolicy(contract));
		}

		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy)
		{
			var selected = this.SelectedValue;

			this.Reload(Tools.Minus(assetPolicy.OrderTypeFlags.Keys, this._excludeItems));

			this.SelectedValue = selected;
		}
	}
}

/*
 * Enum combo of order sides loaded from an asset policy using the policy's own side formatter,
 * keeping the current selection across reloads.
 */
using TORLAFEN.Data;
using TORLAFEN.UI.Controls;

namespace TORLAFEN.API.UI.Controls
{
	public class OrderSideCombo : EnumExtCombo<OrderSide>
	{
		public void UpdateAssetClass(AssetClassConditions.IAssetPolicy assetPolicy)
		{
			var selected = this.SelectedValue;

			this.Load(assetPolicy.OrderSides, assetPolicy.OrderSideFormatter);

			this.SelectedValue = selected;
		}
	}
}

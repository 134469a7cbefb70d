/*
 * Serializable forward deal-widget settings: a GTX order template, a default order flag, and
 * toggles for cancellation and GTX confirmation.
 */
using System.ComponentModel;
using TORLAFEN;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	[XmlSerializable]
	public class FwdDealWidgetOptions
	{
		public OrderDraftSerializable GTXTemplate;

		[DefaultValue(false)]
		public bool UseDefaultFlagForMarketOrders;

		/// <summary>
		/// DefaultValue only describes the default for serialization, so the initializer is what
		/// actually sets it to true.
		/// </summary>
		[DefaultValue(true)]
		public bool CancelWOonExitAll = true;

		[DefaultValue(true)]
		public bool CancelWOonReverse = true;

		public OrderFlags DefaultFlag = OrderFlags.FinalFixCancelWO;

		[DefaultValue(true)]
		public bool GTXConfirm = true;
	}
}

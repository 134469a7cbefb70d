/*
 * Serializable deal-widget settings that add profit-and-loss display flags to the forward options.
 * Clone is shallow, so reference-typed members stay shared with the copy.
 */
using System.ComponentModel;
using TORLAFEN;
using TORLAFEN.API.UI;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	[XmlSerializable]
	public class DealWidgetOptions : FwdDealWidgetOptions
	{
		[DefaultValue(false)]
		public bool CurrencyPnL;

		[DefaultValue(false)]
		public bool OpenPnL;

		public PnLShowMode PnLShowMode;

		[DefaultValue(false)]
		public bool UseDefaultFlagForLegs;

		public DealWidgetOptions Clone()
		{
			return MemberwiseClone() as DealWidgetOptions;
		}
	}
}

/*
 * Panel access also requires the global margin calculator entitlement flag.
 */
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.MarginCalculator
{
	public class MarginCalculatorEntitledPanel : FuturesPanelAttribute
	{
		public override bool Accessible
		{
			get { return base.Accessible && Global.GlobalConfig.LastEntitledMarginCalculator; }
		}
	}
}

/*
 * Marks a panel as accessible exactly when Global.GlobalConfig.LastEntitledOsm is true, re-read on
 * every Accessible access.
 */
using System.Windows.Forms;

using TORLAFEN.API;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.Panels
{
	public class OsmPanelAttribute : TORLAFEN.UI.Layout.PanelAccessibilityAttribute 
	{
		public override bool Accessible 
		{
			get 
			{
				return Global.GlobalConfig.LastEntitledOsm;
			}
		}
	}
}

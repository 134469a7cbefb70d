using TORLAFEN.Chart.Alerts;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Dialogs
{
	/// <summary>
	/// Edits one chart alert (its expression, message, sound, lifetime and trade action).
	/// </summary>
	internal static class AlertForm
	{
		public static bool Execute(Alert alert, ChartControl chart)
		{
			return PropertyDialog.Edit(alert, Resources.Localize("Alert"));
		}
	}
}

using System.Collections.Generic;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// The stored shortcuts of one panel type.
	/// </summary>
	public class PanelShortcuts
	{
		[XmlSerializable]
		public string Panel;

		[XmlSerializable]
		public List<ShortcutItem> List = new List<ShortcutItem>();

		public ShortcutItem Find(TORLAFEN.UI.Actions.Action action)
		{
			return List.Find(si => si.Action == action.Name);
		}
	}
}

using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// The owner of an action list as the shortcut handling sees it: its name, whether it is
	/// active, and the control whose focus scopes its local shortcuts.
	/// </summary>
	public interface IShortcutsInfo
	{
		string OwnerName { get; }
		bool Active { get; }
		Control ShortcutScopeControl { get; }
	}
}

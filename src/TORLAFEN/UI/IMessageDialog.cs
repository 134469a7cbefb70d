namespace TORLAFEN.UI
{
	public interface IMessageDialog
	{
		bool ConfirmLocalized(OwnerStyle owner, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args);
	}
}

using System;
using System.Windows.Forms;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Reports what the user does: each action run (with the control it came from and the window
	/// it is in) and each dialog or panel opened.
	/// </summary>
	public static class ActivityMonitor
	{
		public static event Action<ActionRecord> NewEvent;
		public static event Action<DialogRecord> NewDialog;

		public static void RaiseNewEvent(Actions.Action action, object sender)
		{
			RaiseNewEvent(action, sender, null);
		}

		public static void RaiseNewEvent(Actions.Action action, object sender, object @case)
		{
			// Copied first so an unsubscribe between the check and the call cannot leave it null.
			var handler = NewEvent;
			if (handler == null) return;
			var info = action.ActionList != null ? action.ActionList.ActionListInfo : null;
			var scope = info != null ? info.ShortcutScopeControl : null;
			var form = scope != null ? scope.FindForm() : null;
			handler(new ActionRecord
			{
				ActionName = action.Name,
				ActionTitle = @case != null ? action.LocalizedText + ": " + Resources.Localize(@case) : action.LocalizedText,
				ControlType = sender != null ? sender.GetType().Name : null,
				PanelType = scope is BasePanel ? scope.GetType().Name : null,
				Shortcut = sender is Actions.Action || sender == null ? action.Shortcut.ToString() : null,
				WindowTitle = form != null ? form.Text : null,
				WindowType = form != null ? form.GetType().Name : null
			});
		}

		public static void RaiseNewDialog(Control dialog)
		{
			var handler = NewDialog;
			if (handler == null) return;
			// A dialog with no owner form reports its own form as the owner.
			var form = dialog.FindForm();
			var owner = form != null ? form.Owner : null;
			handler(new DialogRecord
			{
				BasePanel = dialog is BasePanel,
				WindowTitle = dialog is BasePanel ? ((BasePanel)dialog).HeaderText : dialog.Text,
				WindowType = dialog.GetType().Name,
				OwnerTitle = owner != null ? owner.Text : form != null ? form.Text : null,
				OwnerType = owner != null ? owner.GetType().Name : form != null ? form.GetType().Name : null
			});
		}
	}

	public class ActionRecord
	{
		public string ActionName, ActionTitle, ControlType, PanelType, Shortcut, WindowTitle, WindowType;
	}

	public class DialogRecord
	{
		public bool BasePanel;
		public string WindowTitle, WindowType, OwnerTitle, OwnerType;
	}
}

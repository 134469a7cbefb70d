using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Watches the input of the whole program: notes when the user last pressed a key or a mouse
	/// button, and offers each key press to OnGlobalKeyDown, whose handlers return true to consume
	/// it.
	/// </summary>
	public class UserActivityCatcher : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104, WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204, WM_MBUTTONDOWN = 0x207, WM_MOUSEWHEEL = 0x20A;

		public static UserActivityCatcher Instance
		{
			get { return Singleton<UserActivityCatcher>.Instance; }
		}

		public event Func<Keys, bool> OnGlobalKeyDown;

		public DateTime LastUserActivity { get; private set; }

		public UserActivityCatcher()
		{
			Application.AddMessageFilter(this);
		}

		public bool PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_KEYDOWN:
				case WM_SYSKEYDOWN:
					LastUserActivity = DateTime.UtcNow;
					var handler = OnGlobalKeyDown;
					if (handler == null) return false;
					var keyData = (Keys)(m.WParam.ToInt64() & 0xFFFF) | Control.ModifierKeys;
					foreach (Func<Keys, bool> h in handler.GetInvocationList())
						if (h(keyData)) return true;
					return false;
				case WM_LBUTTONDOWN:
				case WM_RBUTTONDOWN:
				case WM_MBUTTONDOWN:
				case WM_MOUSEWHEEL:
					LastUserActivity = DateTime.UtcNow;
					return false;
			}
			return false;
		}
	}
}

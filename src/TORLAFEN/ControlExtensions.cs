using System;
using System.Windows.Forms;
using BRIRETO.CommLib;

namespace TORLAFEN
{
	/// <summary>
	/// Runs work on a control's UI thread from any thread.
	/// </summary>
	public static class ControlExtensions
	{
		/// <summary>
		/// Runs the action on the control's thread and waits for it; a control that is gone or has
		/// no handle (closed while a worker still reports) is skipped.
		/// </summary>
		public static void TryInvoke(Control control, Net4Action action)
		{
			if (control == null || control.IsDisposed || !control.IsHandleCreated)
			{
				return;
			}
			try
			{
				if (control.InvokeRequired)
				{
					control.Invoke(new MethodInvoker(() => action()));
				}
				else
				{
					action();
				}
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}

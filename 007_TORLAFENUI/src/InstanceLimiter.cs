using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Limits the program to maxInstances running instances per user, through a semaphore named
	/// after the program and the user.
	/// </summary>
	public class InstanceLimiter : IDisposable
	{
		private readonly Semaphore _semaphore;
		private readonly bool _entered;

		public InstanceLimiter(ApplicationSettingsBase appSettings, int maxInstances)
		{
			string name = "Local\\" + Process.GetCurrentProcess().ProcessName + "." + Environment.UserName;
			_semaphore = new Semaphore(maxInstances, maxInstances, name);
			_entered = _semaphore.WaitOne(0);
		}

		public bool AlreadyRunning
		{
			get { return !_entered; }
		}

		/// <summary>
		/// Restores and brings to the front the main window of the other instance started last.
		/// </summary>
		public void ActivateLastWindow()
		{
			var current = Process.GetCurrentProcess();
			Process last = null;
			foreach (var p in Process.GetProcessesByName(current.ProcessName))
				if (p.Id != current.Id && p.MainWindowHandle != IntPtr.Zero && (last == null || p.StartTime > last.StartTime))
					last = p;
			if (last == null) return;
			Win32.ShowWindowAsync(last.MainWindowHandle, Win32.ShowWindowFlags.SW_RESTORE);
			Win32.SetForegroundWindow(last.MainWindowHandle);
		}

		public void Dispose()
		{
			if (_entered) _semaphore.Release();
			_semaphore.Dispose();
		}
	}
}

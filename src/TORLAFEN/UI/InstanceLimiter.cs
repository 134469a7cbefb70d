using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Limits the program to maxInstances running instances per user: each running instance holds a
	/// lock on one of maxInstances files named after the program in the user's profile folder. The
	/// system shares such locks between processes and drops them when a process ends.
	/// </summary>
	public class InstanceLimiter : IDisposable
	{
		private readonly FileStream _lock;

		public InstanceLimiter(ApplicationSettingsBase appSettings, int maxInstances)
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			Directory.CreateDirectory(folder);
			string name = Path.Combine(folder, Process.GetCurrentProcess().ProcessName + "." + Environment.UserName);
			for (int i = 0; i < maxInstances && _lock == null; i++)
			{
				var file = new FileStream(name + "." + i + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				try
				{
					file.Lock(0, 1);
					_lock = file;
				}
				catch (IOException)
				{
					file.Dispose();
				}
			}
		}

		public bool AlreadyRunning
		{
			get { return _lock == null; }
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
			if (_lock != null) _lock.Dispose();
		}
	}
}

using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A window-less control whose handle is made on the thread that creates it, so delegates
	/// posted through it run later on that (UI) thread.
	/// </summary>
	public class InvokeControl : Control
	{
		public static InvokeControl Instance
		{
			get { return Singleton<InvokeControl>.Instance; }
		}

		public InvokeControl()
		{
			CreateHandle();
		}

		public IAsyncResult BeginInvoke<T>(T method) where T : Delegate
		{
			return base.BeginInvoke(method);
		}
	}
}

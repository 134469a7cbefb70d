using System;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Класс, который устанавливает курсор в режим ожидания, а при разрушении
	/// возвращает исходный режим.
	/// </summary>
	public class WaitCursor : IDisposable
	{
		private readonly Cursor prevCursor;
		private readonly bool prevState;
		
		public WaitCursor()
		{
			// prevState is captured here, but Dispose restores only the cursor.
			prevState = Application.UseWaitCursor;
			prevCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			// Restores the cursor that was current when this object was created.
			Cursor.Current = prevCursor;
		}
	}
}

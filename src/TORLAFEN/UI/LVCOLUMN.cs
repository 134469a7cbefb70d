using System;
using System.Runtime.InteropServices;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A list view column as LVM_GETCOLUMN / LVM_SETCOLUMN take it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct LVCOLUMN
	{
		public uint mask;
		public int fmt;
		public int cx;
		public IntPtr pszText;
		public int cchTextMax;
		public int iSubItem;
		public int iImage;
		public int iOrder;
	}
}

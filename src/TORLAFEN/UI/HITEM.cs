using System;
using System.Runtime.InteropServices;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A header item as HDM_GETITEM / HDM_SETITEM take it (passed by reference, being a class).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class HITEM
	{
		public int mask;
		public int cxy;
		public IntPtr pszText;
		public IntPtr hbm;
		public int cchTextMax;
		public int fmt;
		public IntPtr lParam;
		public int iImage;
		public int iOrder;
	}
}

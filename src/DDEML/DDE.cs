/*
 * Declares Windows DDEML constants and User32.dll P/Invoke signatures for the rest of the program
 * to call. DdeInitialize fills pidInst with the instance id that every other call here takes, and
 * keeps the callback delegate for as long as that instance lives. String handles from
 * DdeCreateStringHandle identify services, topics and items in connect, transaction and advise
 * calls, and are released with DdeFreeStringHandle.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using DDEML;

namespace DDEML {
	public sealed class DDE
	{
		/////////////////////DDE-Krams
		public const uint XCLASS_BOOL = 0x1000;
		/// <summary>
		/// Transaction class bits. Each XTYP value below ORs one class into its type code, which
		/// tells the callback what kind of return DDEML expects.
		/// </summary>
		public const uint XCLASS_DATA = 0x2000;
		public const uint XCLASS_FLAGS = 0x4000;
		public const uint XCLASS_NOTIFICATION = 0x8000;

		/// <summary>
		/// Modifier bits. NOBLOCK is folded into several XTYP values below.
		/// </summary>
		public const uint XTYPF_NOBLOCK = 0x0002;
		public const uint XTYPF_NODATA = 0x0004;
		public const uint XTYPF_ACKREQ = 0x0008;

		public const uint DDE_FACK = 0x8000;

		public const int CP_WINANSI = 1004;
		public const int CP_WINUNICODE = 1200;

		public const uint CF_TEXT = 1;

		/// <summary>
		/// Each value is the type code ORed with class and modifier bits. For example, ADVREQ is
		/// 0x0020|0x2000|0x0002 = 0x2022, and CONNECT is 0x0060|0x1000|0x0002 = 0x1062.
		/// </summary>
		public const uint XTYP_ADVDATA     = (0x0010 | XCLASS_FLAGS);
		public const uint XTYP_ADVREQ      = (0x0020 | XCLASS_DATA | XTYPF_NOBLOCK);
		public const uint XTYP_ADVSTART    = (0x0030 | XCLASS_BOOL);
		public const uint XTYP_ADVSTOP     = (0x0040 | XCLASS_NOTIFICATION);
		public const uint XTYP_CONNECT     = (0x0060 | XCLASS_BOOL | XTYPF_NOBLOCK);
		public const uint XTYP_CONNECT_CONFIRM  = (0x0070 | XCLASS_NOTIFICATION | XTYPF_NOBLOCK);
		public const uint XTYP_REGISTER    = (0x00A0 | XCLASS_NOTIFICATION | XTYPF_NOBLOCK);
		public const uint XTYP_REQUEST     = (0x00B0 | XCLASS_DATA);
		public const uint XTYP_DISCONNECT  = (0x00C0 | XCLASS_NOTIFICATION | XTYPF_NOBLOCK);
		public const uint XTYP_UNREGISTER  = (0x00D0 | XCLASS_NOTIFICATION | XTYPF_NOBLOCK);
 
		/* Name Service Constants */
		public const uint DNS_REGISTER      = 0x0001;
		/// <summary>
		/// DNS_ values are afCmd flags for DdeNameService. APPCMD_FILTERINITS is an afCmd flag for
		/// DdeInitialize.
		/// </summary>
		public const uint DNS_UNREGISTER    = 0x0002;
		public const uint DNS_FILTEROFF	    = 0x0008;
		public const uint APPCMD_FILTERINITS  = 0x00000020;

		///////////////////////////////

	
		[DllImport("User32.dll", CharSet = CharSet.Ansi)] 
		internal static extern uint DdeInitialize(ref UInt32 pidInst,DDECallBackDelegate pfnCallback, uint afCmd, uint ulRes);

		[DllImport("User32.dll", CharSet=CharSet.Ansi)]
		internal static extern int DdeNameService(UInt32 idInst, IntPtr hsz1, IntPtr hsz2,uint afCmd);
   

		[DllImport("User32.dll", CharSet=CharSet.Ansi)]
		internal static extern bool DdeUninitialize(UInt32 idInst);


		/// <summary>
		/// CharSet.Ansi marshals psz as an ANSI string, which matches passing CP_WINANSI as the
		/// code page.
		/// </summary>
		[DllImport("User32.dll", CharSet=CharSet.Ansi)] 
		internal static extern IntPtr DdeCreateStringHandle(UInt32 idInst, string psz, int iCodePage);

		[DllImport("User32.dll", CharSet=CharSet.Ansi)] 
		internal static extern bool DdeFreeStringHandle(UInt32 idInst, IntPtr hsz);


 		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern IntPtr DdeConnect(UInt32 idInst, IntPtr hszService, IntPtr hszTopic, IntPtr pCC);

 		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern bool DdeDisconnect(IntPtr hConv);


		/// <summary>
		/// pdwResult receives the transaction result. For XTYP_REQUEST the return value is a data
		/// handle, or zero on failure.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern IntPtr DdeClientTransaction(IntPtr pData, UInt32 cbData, IntPtr hConv, IntPtr hszItem, UInt32 uFmt, UInt32 uType, UInt32 dwTimeout, ref UInt32 pdwResult);

		/// <summary>
		/// With a null pDst, the call returns the size of the data instead of copying it.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern UInt32 DdeGetData(IntPtr hData, [Out] byte[] pDst, UInt32 cbMax, UInt32 cbOff);

		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern UInt32 DdeQueryString(UInt32 idInst, IntPtr hsz, StringBuilder psz, UInt32 cchMax,int iCodePage);

        
		[DllImport("User32.dll", CharSet=CharSet.Ansi)] 
		internal static extern IntPtr DdeCreateDataHandle(uint idInst, Byte[] pSrc, uint cb, uint cbOff, IntPtr hszItem, uint wFmt, uint afCmd);

		/// <summary>
		/// Makes DDEML send XTYP_ADVREQ to the server callback for each active advise loop on this
		/// topic and item.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern UInt32 DdePostAdvise(UInt32 idInst,IntPtr hszTopic,IntPtr hszItem);


		/// <summary>
		/// Returns the last error code of the instance and resets it.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern UInt32 DdeGetLastError(uint idInst);

		/// <summary>
		/// Raises the usage count of a string handle, so a handle received in a callback stays
		/// valid after the callback returns.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Ansi)]
		internal static extern UInt32 DdeKeepStringHandle(UInt32 idInst, IntPtr hsz);

	}

}

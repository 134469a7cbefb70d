using System;
using System.Runtime.InteropServices;

namespace TORLAFEN.Security
{
	/// <summary>
	/// The Authenticode check of a downloaded file through Windows' WinVerifyTrust (wintrust.dll).
	/// Where wintrust.dll is missing the call throws DllNotFoundException, and the caller decides.
	/// </summary>
	public static class WinTrust
	{
		/// <summary>WINTRUST_ACTION_GENERIC_VERIFY_V2: the Authenticode policy provider.</summary>
		private static readonly Guid WintrustActionGenericVerifyV2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

		/// <summary>
		/// INVALID_HANDLE_VALUE as hwnd.
		/// </summary>
		private static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

		/// <summary>
		/// Returns WinVerifyTrust's raw result, which is zero when the signature checks out.
		/// </summary>
		public static WinVerifyTrustResult VerifyEmbeddedSignature(string fileName)
		{
			var fileInfo = new WinTrustFileInfo(fileName);
			// WINTRUST_DATA holds only a pointer to the file info, so it is marshalled into
			// unmanaged memory that lives until the call returns.
			IntPtr fileInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
			try
			{
				// The buffer is freshly allocated, so there is no old content to free.
				Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
				var data = new WinTrustData(fileInfoPtr);
				Guid action = WintrustActionGenericVerifyV2;
				// No window: the check must not show Windows' own dialogs.
				return WinVerifyTrust(InvalidHandleValue, ref action, data);
			}
			finally
			{
				// Releases what marshalling allocated for the fields, then the block. Both run
				// even when the call throws, e.g. DllNotFoundException.
				Marshal.DestroyStructure(fileInfoPtr, typeof(WinTrustFileInfo));
				Marshal.FreeHGlobal(fileInfoPtr);
			}
		}

		[DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
		private static extern WinVerifyTrustResult WinVerifyTrust(
			[In] IntPtr hwnd,
			[In] [MarshalAs(UnmanagedType.LPStruct)] ref Guid pgActionID,
			[In] WinTrustData pWVTData);

		/// <summary>WINTRUST_FILE_INFO.</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private class WinTrustFileInfo
		{
			/// <summary>
			/// cbStruct must equal the marshalled size, and the fields follow the native order, so
			/// they must not be reordered.
			/// </summary>
			UInt32 StructSize = (UInt32)Marshal.SizeOf(typeof(WinTrustFileInfo));
			IntPtr pszFilePath;
			IntPtr hFile = IntPtr.Zero;
			IntPtr pgKnownSubject = IntPtr.Zero;

			public WinTrustFileInfo(string filePath)
			{
				pszFilePath = Marshal.StringToCoTaskMemAuto(filePath);
			}

			~WinTrustFileInfo()
			{
				Marshal.FreeCoTaskMem(pszFilePath);
			}
		}

		/// <summary>WINTRUST_DATA.</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private class WinTrustData
		{
			UInt32 StructSize = (UInt32)Marshal.SizeOf(typeof(WinTrustData));
			IntPtr PolicyCallbackData = IntPtr.Zero;
			IntPtr SIPClientData = IntPtr.Zero;
			WinTrustDataUIChoice UIChoice = WinTrustDataUIChoice.None;
			WinTrustDataRevocationChecks RevocationChecks = WinTrustDataRevocationChecks.None;
			/// <summary>
			/// File tells WinVerifyTrust that FileInfoPtr points to a WINTRUST_FILE_INFO.
			/// </summary>
			WinTrustDataChoice UnionChoice = WinTrustDataChoice.File;
			IntPtr FileInfoPtr;
			/// <summary>
			/// Ignore keeps no state data, so no second call to close it is needed.
			/// </summary>
			WinTrustDataStateAction StateAction = WinTrustDataStateAction.Ignore;
			IntPtr StateData = IntPtr.Zero;
			String URLReference = null;
			WinTrustDataProvFlags ProvFlags = WinTrustDataProvFlags.RevocationCheckChainExcludeRoot;
			WinTrustDataUIContext UIContext = WinTrustDataUIContext.Execute;

			public WinTrustData(IntPtr fileInfoPtr)
			{
				FileInfoPtr = fileInfoPtr;
			}
		}
	}
}

/*
 * Finds the user's Downloads folder through the Windows shell known-folder API. It falls back to
 * the temporary folder when the native call throws, returns no path, or names a directory that
 * does not exist.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TORLAFEN.API.UI.Classes.Common 
{
	public static class KnownFolders
	{
		public static readonly Guid Downloads = new Guid( "374DE290-123F-4565-9164-39C4925E467B" );

		[DllImport( "shell32.dll", CharSet = CharSet.Unicode, PreserveSig = true )]
		public static extern int SHGetKnownFolderPath( [MarshalAs( UnmanagedType.LPStruct )] Guid rfid, uint dwFlags, IntPtr hToken, out string pszPath );

		public static string GetDownloadsFolder()
		{
			string folder = String.Empty;
			try
			{
				KnownFolders.SHGetKnownFolderPath( KnownFolders.Downloads, 0, IntPtr.Zero, out folder );
			}
			catch
			{
				// Any exception from the native call lands here, for example when shell32 lacks
				// the entry point.
				folder = Path.GetTempPath();
			}

			// An empty result or a path missing on disk also falls back, so callers never get an
			// empty string.
			if( string.IsNullOrEmpty( folder ) || !Directory.Exists( folder ) )
			{
				folder = Path.GetTempPath();
			}
			return folder;
		}

	}
}

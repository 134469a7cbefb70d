using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// Opens a new message of the user's mail program (Simple MAPI) with files attached.
	/// </summary>
	public class MAPI
	{
		private readonly List<string> _attachments = new List<string>();

		public void AddAttachment(string fileName)
		{
			_attachments.Add(fileName);
		}

		/// <summary>
		/// Shows the message dialog of the mail program; returns MAPISendMail's result, 0 on
		/// success.
		/// </summary>
		public int SendMail(string subject, string body)
		{
			int size = Marshal.SizeOf(typeof(MapiFileDesc));
			IntPtr files = _attachments.Count > 0 ? Marshal.AllocHGlobal(size * _attachments.Count) : IntPtr.Zero;
			try
			{
				for (int i = 0; i < _attachments.Count; i++)
				{
					var file = new MapiFileDesc { position = -1, path = _attachments[i], name = System.IO.Path.GetFileName(_attachments[i]) };
					Marshal.StructureToPtr(file, new IntPtr(files.ToInt64() + i * size), false);
				}
				var message = new MapiMessage { subject = subject, noteText = body, fileCount = _attachments.Count, files = files };
				const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8;
				int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
				if (result > 1)
					MessageDialog.AlertLocalized(DialogBase.LastActiveForm, "Mail could not be sent (error {0}).", result);
				return result;
			}
			finally
			{
				for (int i = 0; i < _attachments.Count; i++)
					Marshal.DestroyStructure(new IntPtr(files.ToInt64() + i * size), typeof(MapiFileDesc));
				if (files != IntPtr.Zero) Marshal.FreeHGlobal(files);
			}
		}

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiMessage
		{
			public int reserved;
			public string subject;
			public string noteText;
			public string messageType;
			public string dateReceived;
			public string conversationID;
			public int flags;
			public IntPtr originator;
			public int recipCount;
			public IntPtr recips;
			public int fileCount;
			public IntPtr files;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiFileDesc
		{
			public int reserved;
			public int flags;
			public int position;
			public string path;
			public string name;
			public IntPtr type;
		}
	}
}

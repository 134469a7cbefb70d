/*
 * Serializable record holding command, session and software IDs, and hidden from editor
 * completion.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	/// <summary>
	/// Client session record.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CommandSessionRec
	{
		[Tag(2)]
		public int CommandID;
		
		[Tag(3)]
		public int SessionID;
		
		[Tag(4)]
		public int SoftwareID;
	}
}

/*
 * Serializable record linking a user ID to a linked user ID.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class UserRelation
	{
		[Tag(1)]
		public int UserID;

		[Tag(2)]
		public int LinkedUserID;
	}
}

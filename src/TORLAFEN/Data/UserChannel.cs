/*
 * Pairs a user with a channel and the ChannelAccess value for that channel.
 */
using ProtoSharp.Core;
using System.ComponentModel;

namespace TORLAFEN.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class UserChannel
	{
		[Tag(1)]
		public int UserID;

		[Tag(2)]
		public int	ChannelID;

		[Tag(3)]
		public ChannelAccess Access;
	}
}

/*
 * Chat message record serialized by tag number; Timestamp is set to the current UTC time when an
 * instance is created, and SystemID is the constant -1.
 */
using ProtoSharp.Core;
using System;

namespace TORLAFEN.Data
{
	public class ChatMessage
	{
		public const int SystemID = -1;

        [Tag(1)]
        public int FromUserID;

        [Tag(2)]
        public int	ToUserID;

        [Tag(3)]
        public string Message;

        [Tag(4)]
        public DateTime Timestamp = DateTime.UtcNow;

        [Tag(5)]
        public string Exception;

        [Tag(6)]
		public int	ID;
	}
}

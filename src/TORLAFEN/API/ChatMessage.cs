using System;

namespace TORLAFEN.API
{
	/// <summary>A chat message the user sent or received; User is the other side.</summary>
	public class ChatMessage
	{
		internal ChatMessage(Data.ChatMessage item, User user, bool incoming)
		{
			ID = item.ID;
			User = user;
			Incoming = incoming;
			Message = item.Message;
			Timestamp = item.Timestamp;
		}

		public int ID { get; }
		public User User { get; }
		public bool Incoming { get; }
		public string Message { get; }
		public DateTime Timestamp { get; }
	}
}

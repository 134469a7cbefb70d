using System;

namespace TORLAFEN.API
{
	/// <summary>A message posted to a news channel; ID is its place in the session's news.</summary>
	public class NewsMessage
	{
		internal NewsMessage(Data.NewsMessage item, int id)
		{
			ID = id;
			Channel = item.Channel;
			Message = item.Message;
			Timestamp = item.Timestamp;
		}

		public int ID { get; }
		public string Channel { get; }
		public string Message { get; }
		public DateTime Timestamp { get; }
	}
}

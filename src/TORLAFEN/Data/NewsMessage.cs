using ProtoSharp.Core;
using System;

namespace TORLAFEN.Data
{
	/// <summary>
	/// A message posted to a news channel, named by Channel.
	/// </summary>
	public class NewsMessage
	{
		[Tag(1)]
		public string Channel;

		[Tag(2)]
		public string Message;

		/// <summary>
		/// Defaults to creation time in UTC; a received value replaces it.
		/// </summary>
		[Tag(3)]
		public DateTime Timestamp = DateTime.UtcNow;
	}
}

using ProtoSharp.Core;
using System;

namespace TORLAFEN.Data
{
	/// <summary>
	/// Tags do not follow field order, so wire numbers must stay as they are when fields are moved.
	/// </summary>
	public class DashboardMessage
	{
		/// <summary>
		/// Compares messages by ID alone, so edits to the same message count as equal.
		/// </summary>
		public static readonly EqualityByComparer<DashboardMessage, int> IDEqualityComparer = new EqualityByComparer<DashboardMessage, int>(m => m.ID);

		[Tag(1)]
		public string Message;

		[Tag(4)]
		public DateTime Timestamp = DateTime.UtcNow;

		[Tag(2)]
		public int FromUserID;

		[Tag(5)]
		public DateTime Expiration = DateTime.MaxValue;	// var is more for local orderbook purposes. Server doesn't delete message autmatically.

		[Tag(3)]
		public int ID;

		/// <summary>
		/// Zero or negative means the server has not yet given an ID.
		/// </summary>
		public bool IsIDAssigned { get { return ID > 0; } }

		[Tag(6)]
		public bool IsDeleted;	// var is for local orderbook purposes only.
	}
}

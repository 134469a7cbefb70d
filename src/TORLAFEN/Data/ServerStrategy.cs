using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// A strategy run by the server for a user.
	/// </summary>
	public class ServerStrategy : IDEntity {
		[Tag(2)]
		public int UserID;
		[Tag(3)]
		public string Type;
		[Tag(4)]
		public ServerStrategyState State;
	}
}

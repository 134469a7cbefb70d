using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Base of the items that belong to a server strategy; subclasses tag from 11.
	/// </summary>
	public class ServerStrategyChild : IDChildEntity {
		[Tag(2)]
		public int StrategyID;

		public override int ParentKey {
			get { return StrategyID; }
		}
	}
}

using ProtoSharp.Core;

namespace TORLAFEN.Data {
	/// <summary>
	/// Wire form of a typed price restraint (TypedPriceRestraint).
	/// </summary>
	public class PriceRestraintRec {
		[Tag(1)]
		public RestraintType Type;
		[Tag(2)]
		public GroupType ApplicableType;
		[Tag(3)]
		public int Value;

		public override string ToString() {
			return TypedPriceRestraint.GetKey(Type, ApplicableType) + "=" + Value;
		}
	}
}

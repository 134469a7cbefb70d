namespace TORLAFEN.Data {
	/// <summary>
	/// A price restraint under a key; one without a record form returns null from ToRecord.
	/// </summary>
	public abstract class PriceRestraint : IPriceRestraint {
		public abstract string Key { get; }

		public abstract bool Validate(Protocol.PriceRequest item);

		public virtual PriceRestraintRec ToRecord() {
			return null;
		}
	}
}

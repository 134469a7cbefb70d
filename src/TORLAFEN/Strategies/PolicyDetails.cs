namespace TORLAFEN.Strategies
{
	/// <summary>
	/// Detail of a strike or expiration rule for the long description: Description names the
	/// relation to the reference leg, IncrementCount marks a new strike or expiration, and
	/// CanBeSummarized lets equal rules be printed once for all legs.
	/// </summary>
	public struct PolicyDetails
	{
		public readonly string Description;
		public readonly bool IncrementCount;
		public readonly bool CanBeSummarized;

		public PolicyDetails(string description, bool incrementCount, bool canBeSummarized)
		{
			Description = description;
			IncrementCount = incrementCount;
			CanBeSummarized = canBeSummarized;
		}
	}
}

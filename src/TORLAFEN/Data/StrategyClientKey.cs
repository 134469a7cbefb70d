/*
 * Strategy child recording which client session a strategy belongs to, converting to and from
 * ClientKey by copying the user ID and session code. Tag50 and Location are not carried over to a
 * ClientKey.
 */
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class StrategyClientKey : ServerStrategyChild
	{
		[Tag(11)]
		public int UserID;

		[Tag(14)]
		public string SessionCode;

		[Tag(12)]
		public string Tag50;	// user fill it on command start.

		[Tag(13)]
		public string Location;	// only for purposes if strategy management window

		public StrategyClientKey() { }

		public StrategyClientKey(ClientKey key)
		{
			UserID = key.UserId;
			SessionCode = key.SessionCode;
		}

		public StrategyClientKey Clone()
		{
			// Shallow copy; the fields declared here are ints and strings, so changing them on the
			// copy does not affect the source.
			return (StrategyClientKey)MemberwiseClone();
		}

		public override string ToString()
		{
			return string.Format("StrategyID: {0}; UserID: {1} with Tag50: {2} at {3}", StrategyID, UserID, Tag50, Location);
		}

		public ClientKey ToClientKey()
		{
			return new ClientKey
			{
				UserId			= UserID,
				SessionCode		= SessionCode
			};
		}
	}
}

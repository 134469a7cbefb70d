/*
 * Serializable record of a user's subscription to a contract, with date, software ID and
 * subscription type.
 */
using ProtoSharp.Core;
using System;

namespace TORLAFEN.Data
{
	public class SubscriptionRec
	{
		[Tag(2)]
		public int		UserID;

		[Tag(3)]
		public int		ContractID;

		[Tag(4)]
		public DateTime	Date;

		[Tag(5)]
		public int		SoftwareID;

		[Tag(6)]
		public SubscriptionType	SubscriptionType;
	}
}

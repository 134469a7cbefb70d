/*
 * Declares user-service wire messages as subtypes of UserServiceMessage: a GeoIP lookup request,
 * its response, and a large UserDataResponse. UserDataResponse carries full lists of users,
 * accounts, fees, groups and related records under tags 100 and up, single changed items with a
 * ChangeType under tags 10 to 14, and subscription, session and sender data under tags 20 to 25.
 * Its constructor starts most lists empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.Data;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Protocol
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class UserServiceMessage
	{
		[Proto.SubtypeTag(1)]
		public class GeoIPLocationRequest : UserServiceMessage
		{
			[Proto.Tag(1)]
			public string ipAddress;
		}

		/// <summary>
		/// Derives from the request, so it carries the queried ipAddress under tag 1 next to the
		/// result.
		/// </summary>
		[Proto.SubtypeTag(2)]
		public class GeoIPLocationResponse : GeoIPLocationRequest
		{
			[Proto.Tag(10)]
			public GeoIPLocation Location;
			
			[Proto.Tag(11)]
			public bool IsFailed;
		}

		/// <summary>
		/// Subtype tag 100 of UserServiceMessage.
		/// </summary>
		[Proto.SubtypeTag(100)]
		public class UserDataResponse : UserServiceMessage
		{
			[Proto.Tag(100)]
			public List<User> Users;
			[Proto.Tag(101)]
			public List<Account> Accounts;
			[Proto.Tag(102)]
			public List<CommissionRecord> Commissions;
			[Proto.Tag(103)]
			public List<UserProperty> Properties;
			[Proto.Tag(104)]
			public List<UserRelation> Relations;
			[Proto.Tag(105)]
			public List<UserChannel> Channels;
			[Proto.Tag(106)]
			public List<UserContractGroup> ContractGroups;
			[Proto.Tag(107)]
			public List<UserPitGroup> PitGroups;
			[Proto.Tag(108)]
			public List<UserSoftware> Software;
			[Proto.Tag(109)]
			public List<AccountClearer> Clearers;
            [Proto.Tag(110)]
            public List<ExternalAccountCredentials> ExternalAccountCredentials;
            [Proto.Tag(111)]
            public List<UserFeeRecord> UserFees;
            /// <summary>
            /// UserSoftwareFees and SoftwareFees share the SoftwareFeeRecord type and differ only
            /// by tag.
            /// </summary>
            [Proto.Tag(112)]
            public List<SoftwareFeeRecord> UserSoftwareFees;
            [Proto.Tag(113)]
            public List<SoftwareFeeRecord> SoftwareFees;
        [Proto.Tag(114)]
            public List<ContinuousContractRule> ContinuousContractRules;
            /// <summary>
            /// A single changed rule, not a list, although it sits among the list tags.
            /// </summary>
            [Proto.Tag(115)]
            public UpdateContinuousContractRuleRequest ChangedContinuousContractRule;
			[Proto.Tag(116)]
			public List<UserExchange> Exchanges;
			[Proto.Tag(117)]
			public List<GeoIPLocation> GeoIPLocations;

			/// <summary>
			/// Tags 10 to 14 describe a single change: its kind, and the affected user, account or
			/// software record.
			/// </summary>
			[Proto.Tag(10)]
			public ChangeType ChangeType;
			[Proto.Tag(11)]
			public User ChangedUser;
			[Proto.Tag(12)]
			public Account ChangedAccount;
			[Proto.Tag(13)]
			public UserSoftware ChangedSoftware;
			[Proto.Tag(14)]
			public UserConfigDetailType UserConfigDetailType;

			[Proto.Tag(20)]
			public SubscriptionRec Subscription;
			/// <summary>
			/// Not set by the constructor, so it stays null until assigned.
			/// </summary>
			[Proto.Tag(21)]
			public List<DataFeedEntitlement> DataFeedEntitlements;

			[Proto.Tag(22)]
			public Session Session;
			[Proto.Tag(23)]
			public SessionEnd SessionEnd;

			[Proto.Tag(24)]
			public ClientKey SenderKey;

			/// <summary>
			/// Plain integer field carried next to SenderKey.
			/// </summary>
			[Proto.Tag(25)]
			public int ReplaceLocalID;

			/// <summary>
			/// Creates an empty list for every list field except DataFeedEntitlements, so those
			/// lists can be enumerated without a null check on a new instance.
			/// </summary>
			public UserDataResponse()
			{
				Users = new List<User>();
				Accounts = new List<Account>();
				Commissions = new List<CommissionRecord>();
				Properties = new List<UserProperty>();
				Relations = new List<UserRelation>();
				Channels = new List<UserChannel>();
				ContractGroups = new List<UserContractGroup>();
				Exchanges = new List<UserExchange>();
				PitGroups = new List<UserPitGroup>();
				Software = new List<UserSoftware>();
				Clearers = new List<AccountClearer>();
                ExternalAccountCredentials = new List<ExternalAccountCredentials>();
                UserFees = new List<UserFeeRecord>();
                UserSoftwareFees = new List<SoftwareFeeRecord>();
                SoftwareFees = new List<SoftwareFeeRecord>();
                ContinuousContractRules = new List<ContinuousContractRule>();
				GeoIPLocations = new List<GeoIPLocation>();
            }
			}
	}
}

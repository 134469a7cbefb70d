/*
 * Top-level messages exchanged with the server, plus the logon handshake types. ClientRequest and
 * ClientResponse act as envelopes: each field holds one kind of request or reply, and a message
 * fills only the fields it uses. Their ToString output comes from Tools.DumpFields. AuthChallenge,
 * LogonRequest and AuthResponse carry the logon data, and Error reports a failure with a message
 * and a user ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;
using TORLAFEN.Data;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AllocationBlocksRequest {
		[Tag(1)]
		public List<UserAllocationBlockList> Items;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ClientRequest {
		[Tag(1)]
		public LogonRequest Logon;
		[Tag(2)]
		public OrderRequest Order;
		[Tag(3)]
		public PriceRequest Price;
		[Tag(4)]
		public MessageRequest Message;
		[Tag(5)]
		public AccountRequest Account;
		[Tag(6)]
		public ContractRequest Contracts;
		[Tag(7)]
		public OsmAlgoList OsmAlgoList;
		[Tag(8)]
		public OsmAlgoListRequest LoadOsmAlgo;
		[Tag(9)]
		public RiskRequest Risk;
		[Tag(10)]
		public UserAllocationBlockList AllocationBlocks;
		[Tag(11)]
		public LoggedUserSessionCommand LoggedUserSessionCommand;
		[Tag(12)]
		public Protocol.ServerStrategyMessage.StrategyRequest Strategy;
		[Tag(1000)]
		public AuthResponse AuthResponse;
		[Tag(1001)]
		public string UUID;

		public Error Error;

		public override string ToString() {
			return Tools.DumpFields(this);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ClientResponse {
		[Tag(1)]
		public AuthChallenge Challenge;
		[Tag(2)]
		public Error Error;
		[Tag(3)]
		public APIData InitializationResponse;
		[Tag(4)]
		public OrderRequest Order;
		[Tag(5)]
		public PriceResponse Price;
		[Tag(6)]
		public AccountRequest Account;
		[Tag(7)]
		public MessageRequest Message;
		[Tag(8)]
		public ContractResponse Contracts;
		[Tag(9)]
		public OsmAlgoList OsmAlgoList;
		[Tag(10)]
		public List<Trader> Traders;
		[Tag(11)]
		public List<PitGroup> PitGroups;
		[Tag(12)]
		public List<UserStatus> Relations;
		[Tag(13)]
		public UserStatus UserStatus;
		public List<Route> Routes;
		[Tag(15)]
		public RiskRequest Risk;
		[Tag(16)]
		public UserAllocationBlockList AllocationBlocks;
		[Tag(17)]
		public List<LoggedUserSession> LoggedUserClients;
		[Tag(18)]
		public Protocol.ServerStrategyMessage.StrategyResponse Strategy;
		/// <summary>
		/// UpdateContinuousContractRuleResponse also appears inside ContractResponse at tag 7, so a
		/// rule update reply can arrive by either route.
		/// </summary>
		[Tag(19)]
		public UpdateContinuousContractRuleResponse UpdateContinuousContractRule;
		/// <summary>
		/// Nullable, so a response without a session ID stays distinct from session 0.
		/// </summary>
		[Tag(99)]
		public int? SessionID;

		public override string ToString() {
			return Tools.DumpFields(this);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ContractResponse {
		[Tag(1)]
		public int BaseContractID;
		[Tag(2)]
		public List<Contract> Contracts;
		[Tag(3)]
		public ContractMessage.SymbolLookupResponse SymbolLookup;
		[Tag(4)]
		public InfoResponse Info;
		[Tag(5)]
		public BaseContract BaseContract;
		[Tag(6)]
		public ContractMessage.CreateContractResponse CreateContract;
		[Tag(7)]
		public UpdateContinuousContractRuleResponse ContinuousContractRuleResponse;
		/// <summary>
		/// Nullable, so an unset value stays distinct from false.
		/// </summary>
		[Tag(8)]
		public bool? IsCompoundValid;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AuthResponse {
		[Tag(1)]
		public byte[] EncryptedKey;
		[Tag(2)]
		public byte[] IV;
		/// <summary>
		/// A list of byte arrays, so the payload travels as several encrypted pieces rather than
		/// one block.
		/// </summary>
		[Tag(3)]
		public List<byte[]> EncryptedChunks;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AuthChallenge {
		[Tag(1)]
		public string ServerVersion;
		/// <summary>
		/// The key arrives as two raw byte arrays rather than as one encoded key.
		/// </summary>
		[Tag(10)]
		public byte[] PublicKeyM;
		[Tag(11)]
		public byte[] PublicKeyE;
		[Tag(20)]
		public DateTime Timestamp;
		/// <summary>
		/// Token and Timestamp reappear in LogonRequest at tags 11 and 12.
		/// </summary>
		[Tag(21)]
		public int Token;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LogonRequest {
		[Tag(1)]
		public string UserName;
		[Tag(2)]
		public string Password;
		[Tag(3)]
		public string ClientVersion;
		[Tag(4)]
		public string APIVersion;
		[Tag(5)]
		public string FrameworkVersion;
		[Tag(6)]
		public int BrandId;
		[Tag(7)]
		public string OSVersion;
		[Tag(8)]
		public string UUID;
		[Tag(9)]
		public int SessionID;
		[Tag(11)]
		public DateTime Timestamp;
		[Tag(12)]
		public int Token;
		[Tag(13)]
		public string PluginsInfo;
		[Tag(14)]
		public bool KickExisting;
		[Tag(99)]
		public APIFeatures Features;
		[Tag(100)]
		public string MachineId;

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so any reference-typed field is shared with the
		/// original rather than copied. A null uuid keeps the current UUID: Clone() is a plain
		/// copy, while Clone("abc") changes only UUID.
		/// </summary>
		public LogonRequest Clone(string uuid = null) {
			var r = (LogonRequest)MemberwiseClone();
			r.UUID = uuid ?? this.UUID;
			return r;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Error {
		[Tag(1)]
		public string Message;
		[Tag(2)]
		public int UserID;
		public string MDReqID;
		public int SubscriptionID;
		public char? Reason;
	}
}

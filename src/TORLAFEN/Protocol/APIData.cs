/*
 * Defines the message contracts of a tagged binary protocol. These are plain classes whose public
 * fields carry Tag numbers, and in the ContractMessage family a SubtypeTag picks the concrete
 * nested type. APIData bundles a wide snapshot of reference, account, order and session data
 * together with login results, while ConfigData and ContractMessage.ContractData carry narrower
 * snapshots. OrderRequest and PriceRequest gather many optional members into one message,
 * including lists of their own kind for batching. Several response types inherit from their
 * request type, so they reuse its tags and echo its fields. Apart from PriceRequest.ToString and
 * the PriceResponse cloning helpers, the classes hold no logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoSharp.Core;
using TORLAFEN.Data;
using System.Data;
using Continuous = TORLAFEN.Data.Continuous;

namespace TORLAFEN.Protocol
{
    /// <summary>
    /// Each public field carries a Tag number that identifies it in the binary encoding. Tag
    /// numbers must stay unique within a class and must not be reused, or peers running older code
    /// will decode fields into the wrong members. Tags 46-49 and 51-59 are unused here.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class APIData
    {
        [Tag(1)] public List<Exchange> Exchanges;
        [Tag(2)] public List<Currency> Currencies;
        [Tag(3)] public List<ContractGroup> ContractGroups;
        [Tag(4)] public List<BaseContract> BaseContracts;
        [Tag(5)] public List<Contract> Contracts;
		[Tag(6)] public List<CommissionRecord> Commissions;
        [Tag(7)] public List<Account> Accounts;
        [Tag(8)] public List<Order> Orders;
        [Tag(9)] public List<Fill> Fills;
        [Tag(10)] public List<State> States;
        [Tag(11)] public List<OrderVersion> Versions;
        [Tag(12)] public List<OrderCommand> Commands;
		[Tag(13)] public List<Position> Positions;
		/// <summary>
		/// Positions and PrevPositions share the element type Position, so only the tag number
		/// tells a decoder which of the two lists an entry belongs to.
		/// </summary>
		[Tag(14)] public List<Position> PrevPositions;
		[Tag(15)] public List<Balance> CashHistory;
		[Tag(16)] public List<UserStatus> Relations;
		/// <summary>
		/// ReadChannels and WriteChannels are likewise both lists of Channel and are told apart
		/// only by tags 17 and 18.
		/// </summary>
		[Tag(17)] public List<Channel> ReadChannels;
		[Tag(18)] public List<Channel> WriteChannels;
        [Tag(19)] public List<PitGroup> PitGroups;
        [Tag(20)] public List<Category> UserCategories;
        [Tag(21)] public List<ClearingHouse> ClearingHouses;
        [Tag(22)] public List<UserProperty> UserProperties;
        [Tag(23)] public List<NewsMessage> NewsMessages;
		[Tag(24)] public List<ChatMessage> ChatMessages;
		[Tag(25)] public List<Trader> Traders;
        [Tag(26)] public List<Margin> Margins;
        [Tag(27)] public List<AllocationBlock> AllocBlocks;
        [Tag(28)] public List<OrderExtendedData> OrderExtData;
        [Tag(29)] public List<FillExtendedData> FillExtData;
        [Tag(30)] public List<CurrencyRate> CurrencyRates;
        [Tag(31)] public List<Route> Routes;
        [Tag(32)] public List<CompoundPositionGroup> CompoundPositionGroups;
        [Tag(33)] public List<PitRoute> PitRoutes;
        [Tag(34)] public List<OrderLink> OrderLinks;
        [Tag(35)] public List<OCOOrderLink> OCOOrderLinks;
        /// <summary>
        /// From here on, not every member is a list: RiskLimits, AllocationBlocks and
        /// FrozenRiskAccounts are single container objects, and the last is a type nested in
        /// RiskMessage.
        /// </summary>
        [Tag(36)] public RiskRequest RiskLimits;
        /// <summary>
        /// This differs from AllocBlocks at tag 27, which is a List of AllocationBlock, while this
        /// member is a UserAllocationBlockList; renaming either must keep both tags unchanged.
        /// </summary>
        [Tag(37)] public UserAllocationBlockList AllocationBlocks;
        [Tag(38)] public List<LoggedUserSession> LoggedUserClients;
        [Tag(39)] public List<PriceRestraintRec> PriceRestraints;
        [Tag(40)] public RiskMessage.FrozenRiskAccountList FrozenRiskAccounts;
        [Tag(41)] public List<ServerStrategyParams> ServerStrategyParamsList;
        [Tag(42)] public List<ServerStrategy> ServerStrategies;
        [Tag(43)] public List<ServerStrategyLink> ServerStrategyLinks;
        [Tag(44)] public List<ServerStrategyInfo> ServerStrategyInfoList;
        [Tag(45)] public List<InterestRate> InterestRates;
        
        [Tag(50)] public List<PostAllocationInstructions> PostAllocationInstructions;

        [Tag(60)] public List<DataFeedEntitlement> DataFeedEntitlements;

        [Tag(100)] public List<ContinuousContractRule> UserContinuousContractRules;
        [Tag(500)] public List<PortfolioMargin> PortfolioMargins;

        /// <summary>
        /// Session results sit at 1000 and above, away from the data lists, so new data lists can
        /// take low numbers without crowding them.
        /// </summary>
        [Tag(1000)] public FailReason LoginStatus;
        /// <summary>
        /// RestoredSessionID is nullable, so an absent session id stays distinguishable from a real
        /// id of 0.
        /// </summary>
        [Tag(1001)] public int? RestoredSessionID;
        /// <summary>
        /// Unlike RestoredSessionID, this is a non-nullable DateTime, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [Tag(1002)] public DateTime ExpirationPasswordDate;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ContractRequest
    {
        /// <summary>
        /// Each member is a separate kind of contract request. BaseContractID is an int and reads 0
        /// when unset, while the other four are references that stay null when absent.
        /// </summary>
        [Tag(1)] public int BaseContractID;
        [Tag(2)] public TORLAFEN.Data.SymbolLookupCriteria SymbolLookup;
        [Tag(3)] public InfoRequest Info;
        /// <summary>
        /// This uses ContractMessage.CreateContractRequest, the subtype defined further down, so
        /// the same request type travels both here and inside the ContractMessage hierarchy.
        /// </summary>
        [Tag(4)] public ContractMessage.CreateContractRequest CreateContract;
        [Tag(5)] public UpdateContinuousContractRuleRequest ContinuousContractRuleRequest;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class OsmAlgoListRequest
    {
        [Tag(1)] public bool Dummy;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class InfoRequest
    {
        [Tag(1)] public InfoRequestType Type;
        [Tag(2)] public int ContractID;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class InfoResponse
    {
        /// <summary>
        /// The response carries back the InfoRequest it answers, so its Type and ContractID reach
        /// the receiver alongside whichever of QuoteDetails, IndexInfo or ProductCalendarInfo are
        /// filled.
        /// </summary>
        [Tag(1)] public InfoRequest Request;
        [Tag(2)] public TORLAFEN.Data.QuoteDetails QuoteDetails;
        [Tag(3)] public TORLAFEN.Data.IndexInfo IndexInfo;
        [Tag(4)] public ProductCalendarInfo ProductCalendarInfo;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class UpdateContinuousContractRuleRequest
    {
        [Tag(1)] public int RequestID;
        [Tag(2)] public TORLAFEN.Data.ContinuousContractRule Rule;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ProductCalendarInfo
    {
        [Tag(1)] public int BaseContractID;
        [Tag(2)] public List<TORLAFEN.Data.ContractMonth> ProductCalendar;
    }

    /// <summary>
    /// Inheriting from the request gives the response RequestID at tag 1 and Rule at tag 2, the
    /// same layout, so the echoed RequestID can pair a response with the request that caused it.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class UpdateContinuousContractRuleResponse : UpdateContinuousContractRuleRequest
    {
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ClientSyncRequest
    {
        [Tag(1)]
        public TORLAFEN.Data.LoggedUserSessionCommand UserSessionCommand;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ConfigData
    {
        /// <summary>
        /// Tags start at 101 and skip 105. OsmAlgoList at 108 is a plain string, and Restraints at
        /// 109 reuses PriceRestraintRec, the record type APIData carries at tag 39.
        /// </summary>
        [Tag(101)]
        public List<Category> Categories;
        [Tag(102)]
        public List<PitGroup> PitGroups;
        [Tag(103)]
        public List<Channel> Channels;
        [Tag(104)]
        public List<PitRoute> PitRoutes;
        [Tag(106)]
        public List<ContractFee> ContractFees;
        [Tag(107)]
        public List<Route> Routes;
        [Tag(108)]
        public string OsmAlgoList;
        [Tag(109)]
        public List<PriceRestraintRec> Restraints;

        /// <summary>
        /// The members at 999 and 1000 hold request types rather than data; both request classes
        /// used here declare no tagged members of their own to carry parameters.
        /// </summary>
        [Tag(999)]
        public OsmAlgoListRequest OsmAlgoRequest;

        [Tag(1000)]
        public RestraintRequest RestraintRequest;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class RestraintRequest
    {
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class OsmAlgoRequest
    {
    }

    /// <summary>
    /// This is the base of a subtype hierarchy. Each nested class derives from ContractMessage and
    /// carries a SubtypeTag from 1 to 10 that names its concrete type in the encoding, so subtype
    /// numbers must stay unique within this base, just as field tags do.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ContractMessage
    {
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(1)]
        public class ContractData : ContractMessage
        {
            /// <summary>
            /// ContractData's field tags run from 101 to 113 and skip 106.
            /// </summary>
            [Tag(101)]
            public List<Exchange> Exchanges;

            [Tag(102)]
            public List<Currency> Currencies;

            [Tag(103)]
            public List<BaseContract> BaseContracts;

            [Tag(104)]
            public List<Contract> Contracts;

            [Tag(105)]
            public List<ContractGroup> ContractGroups;

            [Tag(107)]
            public List<ClearingHouse> ClearingHouses;

            /// <summary>
            /// MaxContractID and MaxBaseContractID are plain ints, so a message that omits them
            /// reads as 0 rather than as unknown.
            /// </summary>
            [Tag(108)]
            public int MaxContractID;

            [Tag(109)]
            public int MaxBaseContractID;

            [Tag(110)]
            public ProviderContractMapping ProviderMapping;

            [Tag(111)]
            public List<BaseContractExtendedParameter> ExtendedParameters;

            [Tag(112)]
            public List<ContinuousContractRule> ContinuousContractRules;

            [Tag(113)]
            public List<ContractMonth> ProductCalendars;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(2)]
        public class ValidateCustomCompound : ContractMessage
        {
            [Tag(1)]
            public Compound Compound;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(3)]
        public class AcceptedCustomCompound : ContractMessage
        {
            [Tag(1)]
            public string CQGSymbol;

            /// <summary>
            /// A nullable bool gives three states: null when no verdict is set, otherwise true or
            /// false.
            /// </summary>
            [Tag(2)]
            public bool? IsCompoundValid;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(4)]
        public class CreateContractRequest : ContractMessage
        {
            [Tag(1)]
            public int RequestID;

            [Tag(2)]
            public Contract Contract;
        }

        /// <summary>
        /// This class derives from CreateContractRequest, itself a ContractMessage, so it keeps
        /// RequestID and Contract at tags 1 and 2 while the encoding marks it with its own subtype
        /// 5.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(5)]
        public class CreateContractResponse : ContractMessage.CreateContractRequest
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(6)]
        public class SymbolLookup : ContractMessage
        {
            [Tag(1)]
            public SymbolLookupCriteria Criteria;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(7)]
        public class SymbolLookupResponse : ContractMessage
        {
            /// <summary>
            /// The response echoes the SymbolLookupCriteria it answers, next to the matching
            /// Contracts and BaseContracts lists.
            /// </summary>
            [Tag(1)]
            public SymbolLookupCriteria Request;
            [Tag(2)]
            public List<Contract> Contracts;
            [Tag(3)]
            public List<BaseContract> BaseContracts;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(8)]
        public class CreateBaseContractsRequest : ContractMessage
        {
            [Tag(1)]
            public List<BaseContract> BaseContracts;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(9)]
        public class CreateBaseContractsResponse : ContractMessage.CreateBaseContractsRequest
        {
            /// <summary>
            /// The inherited BaseContracts stays at tag 1, and tag 2 is free here because the base
            /// class uses only tag 1.
            /// </summary>
            [Tag(2)]
            public List<BaseContract> UnsavedBaseContracts;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SubtypeTag(10)]
        public class CreateCustomCompoundRequest : ContractMessage
        {
            [Tag(1)]
            public Data.Compound Compound;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ProviderContractMapping
    {
        /// <summary>
        /// Items starts as an empty list, so code that builds a mapping by hand can add to it
        /// without a null check.
        /// </summary>
        [Tag(1)]
        public List<ProviderContractMap> Items = new List<ProviderContractMap>();
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class MessageRequest
    {
		[Tag(1)]
		public ChatMessage ChatMessage;

		[Tag(2)]
		public NewsMessage NewsMessage;

		[Tag(101)]
		public List<ChatMessage> ChatMessages;

		[Tag(102)]
		public List<NewsMessage> NewsMessages;

        /// <summary>
        /// Dashboard has tag 110 but is declared before 103 and 104; the Tag value, not the
        /// declaration order, identifies each field.
        /// </summary>
        [Tag(110)]
        public Dashboard Dashboard;

        [Tag(103)]
        public ExchangeInterface ExchangeInterface;

        [Tag(104)]
        public ExchangeNotification ExchangeNotification;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class OrderRequest
    {
        /// <summary>
        /// OrderRequest tags are not contiguous (22, 23 and 28, among others, are unassigned), so
        /// any new member must be checked against every number in this class.
        /// </summary>
        [Tag(1)]
        public Order Order;

        [Tag(2)]
        public OrderCommand Command;

        [Tag(3)]
        public OrderVersion Version;

        [Tag(4)]
        public AllocationBlock AllocBlock;

        [Tag(5)]
        public OrderExtendedData OrderExtData;

        [Tag(6)]
        public Fill Fill;

        [Tag(7)]
        public FillExtendedData FillExtData;

        [Tag(8)]
        public State State;

        [Tag(9)]
        public ExtOrderState ExtOrderState;

        [Tag(10)]
        public ExtOrderType ExtOrderType;

        [Tag(11)]
        public bool Held;

        /// <summary>
        /// PitOrder and PitCommand reuse the Order and OrderCommand types from tags 1 and 2, and
        /// only their tags keep them apart.
        /// </summary>
        [Tag(12)]
        public Order PitOrder;

        [Tag(13)]
        public OrderCommand PitCommand;

        /// <summary>
        /// ReplaceLocalID is an int, so "no replacement" cannot be told apart from an id of 0 by
        /// this field alone.
        /// </summary>
        [Tag(14)]
        public int ReplaceLocalID;

        [Tag(15)]
        public ProviderLoadingState LoadingState;

        [Tag(16)]
        public bool Activate;

        [Tag(17)]
        public RootABOrder RootABOrder;

        [Tag(18)]
        public ChildABOrder ChildABOrder;

        [Tag(19)]
        public OrderLink OrderLink;

        [Tag(20)]
        public OCOOrderLink OCOOrderLink;

        [Tag(21)]
        public OsmOrderLink OsmOrderLink;

        [Tag(24)]
        public CommandSessionRec CommandSession;

        [Tag(25)]
        public Account Account;

        [Tag(26)]
        public RoutedChildOrderLink RoutedChildOrderLink;

        [Tag(27)]
        public CommissionRecord Commissions;

        [Tag(29)]
        public ClientKey SenderKey;

        [Tag(30)]
        public RemotingSession RemotingSession;

        [Tag(31)]
        public ServerStrategyLink ServerStrategyLink;

        [Tag(32)]
        public FakeOrder FakeOrder;

        [Tag(40)]
        public ExchangeNotificationState CurrentTradeState;

        [Tag(41)]
        public PositionBalanceUpdate PositionBalanceUpdate;

        [Tag(50)]
        public PostAllocationRequest PostAllocation;

        [Tag(60)]
        public int ClearingID;

        /// <summary>
        /// OrderRequests holds further OrderRequest objects, so one message can nest a batch of
        /// requests, each with its own members set.
        /// </summary>
        [Tag(100)]
        public List<OrderRequest> OrderRequests;

        /// <summary>
        /// OrderData sits at 1000, apart from the single-item members, and carries whole lists plus
        /// the Max id counters.
        /// </summary>
        [Tag(1000)]
        public OrderData OrderData;

		// not serialized
		public string CompoundSymbol;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class OrderData
    {
        /// <summary>
        /// The three Max counters use tags 10-12, and the lists start at 100, grouped roughly in
        /// tens by kind.
        /// </summary>
        [Tag(10)]
        public int MaxOrderID;

        [Tag(11)]
        public int MaxCommonID;

        [Tag(12)]
        public int MaxSessionID;

        [Tag(100)]
        public List<Order> Orders;

        [Tag(101)]
        public List<OrderCommand> Commands;

        [Tag(102)]
        public List<OrderVersion> Versions;

        [Tag(103)]
        public List<State> States;

        [Tag(104)]
        public List<Fill> Fills;

        [Tag(105)]
        public List<RootABOrder> RootABs;

        [Tag(106)]
        public List<ChildABOrder> ChildABs;

        [Tag(107)]
        public List<PostAllocationInstructions> PostAllocations;

        [Tag(110)]
        public List<OrderExtendedData> OrderExtData;

        [Tag(111)]
        public List<FillExtendedData> FillExtData;

        [Tag(120)]
        public List<OrderLink> OrderLinks;

        [Tag(121)]
        public List<OCOOrderLink> OCOOrderLinks;

        [Tag(122)]
        public List<OsmOrderLink> OsmOrderLinks;

        [Tag(123)]
        public List<RoutedChildOrderLink> RoutedChildOrderLinks;

        [Tag(131)]
        public List<FakeOrder> FakeOrders;
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class PriceRequest
    {
        [Tag(1)]
        public SubscribeType Subscribe;

        [Tag(2)]
        public SubscriptionType Type;

        [Tag(3)]
        public DateTime StartDate;

        [Tag(4)]
        public DateTime EndDate;

        [Tag(5)]
        public int Interval;

        [Tag(6)]
        public int SubscriptionID;

        [Tag(7)]
        public int ContractID;

        [Tag(8)]
        public int CurrencyID;

        [Tag(10)]
        public bool Delayed;

        [Tag(11)]
        public bool IgnoreSessionBoundaries;

        [Tag(12)]
        public int Priority;

        [Tag(13)]
        public int PendingRequestID;

        /// <summary>
        /// DealQuoteRequest has no Tag attribute, so no tag number identifies it in the binary
        /// encoding; tag 14 is not assigned in this class.
        /// </summary>
        public DealQuoteRequest DealQuoteRequest;

        [Tag(15)]
        public int Amount;

        [Tag(99)]
        public bool Pit;

        [Tag(100)]
        public Quote Quote;

        [Tag(101)]
        public DOM DOM;

        [Tag(102)]
        public Histogram Histogram;

        [Tag(103)]
        public Bars Bars;

        [Tag(104)]
        public Ticks Ticks;

        [Tag(105)]
        public Tick Tick;

        /// <summary>
        /// DealQuote is untagged as well, and tag 106 is not assigned here.
        /// </summary>
        public DealQuote DealQuote;

        [Tag(107)]
        public ContinuousContractRule ContinuousContractRule;

        [Tag(108)]
        public List<Continuous.Offset> ContinuousContractOffsets;

        /// <summary>
        /// UnderlyingRequest nests another PriceRequest, so a request can chain to a second one of
        /// the same shape.
        /// </summary>
        [Tag(110)]
        public PriceRequest UnderlyingRequest;

        [Tag(111)]
        public ExchangeDailyStats ExchangeDailyStats;

        /// <summary>
        /// Batch lists PriceResponse objects, the subclass below, so one message can carry many
        /// responses.
        /// </summary>
        [Tag(201)]
        public List<PriceResponse> Batch;

        [Tag(300)]
        public int ProviderID;

        [Tag(400)]
        public bool UnsubscribeAll;
        
        /// <summary>
        /// Resubscribing and ServerSubID have no Tag, so they hold in-process values that no tag
        /// number identifies in the encoding.
        /// </summary>
        public bool Resubscribing;
        public int ServerSubID;

        /// <summary>
        /// The placeholders are out of argument order on purpose of the format string: {6} is
        /// ContractID and comes first. For example, ContractID 42 with Interval 5 yields
        /// "PriceRequest(42 Subscribe(Type); Interval: 5; Start-End/Amount  )", with the trailing
        /// two spaces kept.
        /// </summary>
        public override string ToString()
        {
            return string.Format("PriceRequest({6} {0}({1}); Interval: {2}; {3}-{4}/{5}  )",
                Subscribe, Type, Interval, StartDate, EndDate, Amount, ContractID);
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class PriceResponse : PriceRequest
    {
        /// <summary>
        /// Serialized has no Tag, so these bytes are held on the object and are not one of its
        /// encoded fields.
        /// </summary>
        public byte[] Serialized;

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares every list and nested object (Quote, DOM,
        /// Bars, Ticks and so on) with the original. Only Serialized is cleared on the copy, so the
        /// two never share one byte array, while the original keeps its own.
        /// </summary>
        public PriceResponse Clone()
        {
            PriceResponse clone = (PriceResponse)this.MemberwiseClone();
            clone.Serialized = null;
            return clone;
        }

        /// <summary>
        /// This is true when neither DOM nor Quote is set. For example, a response carrying only
        /// Bars returns true, while one with a Quote returns false.
        /// </summary>
        public bool RequiresLocalSubID
        {
            get { return this.DOM == null && this.Quote == null; }
        }

        /// <summary>
        /// The method starts from the shallow Clone, then replaces Bars and Ticks with their own
        /// DeepClone copies when present. Quote, DOM, Histogram, Tick, Batch and the other
        /// references stay shared with the original, so changing those through the copy still
        /// affects both.
        /// </summary>
        public PriceResponse DeepClone()
        {
            PriceResponse pri = this.Clone();
            if(pri.Bars != null)
            {
                pri.Bars = pri.Bars.DeepClone();
            }
            if(pri.Ticks != null)
            {
                pri.Ticks = pri.Ticks.DeepClone();
            }
            return pri;
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class DealQuoteRequest
    {
        /// <summary>
        /// These members describe the order side and the second leg by contract id and quantity;
        /// nothing in this class ties it to PriceRequest's DealQuoteRequest member other than the
        /// type.
        /// </summary>
        [Tag(1)]
        public OrderSide Side;

        [Tag(2)]
        public int SecondLegContractID;

        [Tag(3)]
        public int SecondLegQty;
    }
}

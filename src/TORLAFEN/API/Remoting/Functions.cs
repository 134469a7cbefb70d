/*
 * Exposes trading-client operations to remote callers as flat functions over strings and numbers:
 * order drafts go out and come back in as text, are rebuilt on each call, and are then sent,
 * checked, modified or cancelled through the global client. Selection fields hold the current
 * account, contract, order, position and allocation block between calls, so selector calls must
 * run before the getters and order calls that read them. storeDraft encodes a draft as the
 * client's draft text, a '|', the comments and an optional tab plus extension data. restoreDraft
 * decodes that text and also applies any allocation block chosen by InitializeAllocationBlock.
 * Most calls return an empty string, false, zero or null instead of acting when the client is not
 * fully connected.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.API.Remoting;

namespace TORLAFEN.API.Remoting
{
    public partial class Functions : MarshalByRefObject
    {
        /// <summary>
        /// When non-null, every non-empty draft restored by restoreDraft is switched from its
        /// single account to this block; null means drafts keep the account they were created with.
        /// </summary>
        private AllocationBlock _AllocationBlock = null;
		/// <summary>
		/// Selected account: CreateDraft copies it into new drafts, SelectAvgPositionByIndex reads
		/// its average positions, and the account getters report from it.
		/// </summary>
		private Account _Account = null;
		/// <summary>
		/// Position fill read by the AvgPositionFill getters; those reading SourceFill also check
		/// that for null before reading through it.
		/// </summary>
		private PositionFill _AvgPositionFill = null;
		private Position _DetailedPosition = null;
        private PositionFill _DetailedPositionFill = null;
		/// <summary>
		/// Order that CancelOrder and Modify act on; both do nothing unless it is set and not in a
		/// final state.
		/// </summary>
		private Order _Order = null;
        private AllocationBlockItem _OrderAllocationBlockItem = null;
		private Fill _OrderFill = null;
        private State _OrderState = null;
        private Version _Version = null;
        private Command _Command = null;
        private ContractGroup _ContractGroup = null;
		/// <summary>
		/// Selected contract: CreateDraft copies it into new drafts, and SelectAvgPositionByIndex
		/// overwrites it, setting it to null when its lookup fails.
		/// </summary>
		private Contract _Contract = null;
		private Commission _ContractCommission = null;
        private BaseContract _BaseContract = null;
        private Commission _BaseContractCommission = null;
		private Exchange _Exchange = null;
		private Currency _Currency = null;
        private User _User = null;
        private Channel _Channel = null;
		private Trader _Trader = null;
        private PitGroup _PitGroup = null;
        private ClearingHouse _ClearingHouse = null;
        private NewsMessage _New = null;
        private ChatMessage _Chat = null;
        private Subscription _Subscription = null;

		private TORLAFENClient Client
		{
			// Reads the process-wide client on each access, so every call sees whichever client is
			// current at that moment, or null.
			get	{ return TORLAFENClient.Global; }
		}

		private bool Connected
		{
			// Short-circuits on a null client, so callers get false rather than a null reference
			// before a client exists.
			get { return Client != null && Client.CompleteConnected; }
		}

		/// <summary>
		/// Enum.Parse here is case-sensitive and, for flag enumerations, accepts comma-separated
		/// names such as 'A, B'. Any failure, including empty or null text, is replaced by one
		/// exception naming the value and the enumeration.
		/// </summary>
		private T EnumParse<T>(string text)
		{
			try { return (T)Enum.Parse(typeof(T), text); }
			catch { throw new Exception(string.Format("Unknown value '{0}' of enumeration '{1}'", text, typeof(T).Name)); }
		}

		/// <summary>
		/// Builds a fresh draft from the selected account and contract, so selectors must run
		/// first. An unknown Side, Type or Flags name throws from EnumParse. An empty Type defaults
		/// to Market, and empty Flags leave the flags as created. The result is the stored text
		/// form with no extension data.
		/// </summary>
		[DisplayName("Client.CreateDraft")
			, Description("Create and fill out order draft")
			, Category("Orders")]
		public string CreateDraft(string Side, int Qty, string Type, double Price, double Price2, string Flags, string Comments)
		{
			if (Connected)
			{
				NewOrderDraft draft = Client.CreateDraft();
				draft.Account = _Account;
				draft.Contract = _Contract;
				draft.Side		= EnumParse<OrderSide> (Side);
				if (!string.IsNullOrEmpty(Type))
					draft.Type	= EnumParse<OrderType> (Type);
				else
					draft.Type	= TORLAFEN.Data.OrderType.Market;
				// Quantity and prices are copied without checks here; validity is only tested
				// later through GetInvalidParts.
				draft.Quantity	= Qty;
				draft.Price		= Price;
				draft.Price2	= Price2;
				if (!string.IsNullOrEmpty(Flags))
					draft.Flags	= EnumParse<OrderFlags> (Flags);
				draft.Comments	= Comments;

				return storeDraft (draft, string.Empty);
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Rebuilds the draft, changes only the times whose OLE Automation value is non-zero, and
		/// re-stores it with the extension data it came with, so a zero OLE date or an unset
		/// DateTime leaves that time unchanged. Any failure while restoring yields an empty string
		/// instead of an exception.
		/// </summary>
		[DisplayName("OrderDraft")
			, Description("Modify Start and End times of order draft")
			, Category("Orders")]
		public string SetDraftTime(string Draft, DateTime Start, DateTime End)
		{
			if (!Connected) return string.Empty;
			try
			{
				string extData = string.Empty;
				NewOrderDraft draft = restoreDraft (Draft, out extData);
				if (Start.ToOADate() != 0)
					draft.Start	= Start;
				if (End.ToOADate() != 0)
					draft.End	= End;

				return storeDraft (draft, extData);
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Replaces a draft's extension data. restoreDraft applies the old extension, ClearExtData
		/// removes it from the draft object, and the new extension is only written into the
		/// returned text; it takes effect when that text is next restored, for example by
		/// SendOrder.
		/// </summary>
		private string setExtData(string Draft, string ExtData)
		{
			string extData;
			NewOrderDraft draft = restoreDraft (Draft, out extData);
			draft.ClearExtData();

			return storeDraft (draft, ExtData);
		}

		/// <summary>
		/// Stored as 'Iceberg,&lt;n&gt;', which restoreDraft accepts only as exactly two
		/// comma-separated parts; a failing restore returns an empty string.
		/// </summary>
		[DisplayName("OrderDraft.SetIceberg")
			, Description("OrderDraft.SetIceberg(Volume);")
			, Category("Orders")]
		public string SetDraftIceberg(string Draft, int Volume)
		{
			if (!Connected) return string.Empty;
			try
			{
				return setExtData (Draft, string.Format ("Iceberg,{0}", Volume));
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Both numbers use the invariant culture, so the decimal point is '.' and cannot clash
		/// with the ',' separator, matching the invariant parsing in restoreDraft; Reference 1.5
		/// and Delta 0.25 give 'TrailingStop,1.5,0.25'.
		/// </summary>
		[DisplayName("OrderDraft.SetTS")
			, Description("OrderDraft.SetTS(Reference,Delta);")
			, Category("Orders")]
		public string SetDraftTrailingStop(string Draft, double Reference, double Delta)
		{
			if (!Connected) return string.Empty;
			try
			{
				return setExtData (Draft, string.Format (CultureInfo.InvariantCulture, "TrailingStop,{0},{1}", Reference, Delta));
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Same shape as the iceberg extension, stored as 'VBS,&lt;n&gt;'.
		/// </summary>
		[DisplayName("OrderDraft.SetVBS")
			, Description("OrderDraft.SetVBS(Volume);")
			, Category("Orders")]
		public string SetDraftVBS(string Draft, int Volume)
		{
			if (!Connected) return string.Empty;
			try
			{
				return setExtData (Draft, string.Format ("VBS,{0}", Volume));
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Three outcomes. An empty Name clears the block, so restored drafts keep their own
		/// account. A Name with an empty list selects a pre-defined block from the hub. Otherwise
		/// Rule is parsed and a new block is built from the list. The chosen block affects every
		/// draft restored afterwards.
		/// </summary>
		[DisplayName("OrderDraft.AllocationBlock")
			, Description ("Initialize and reset allocation block before order sending. AccountLotsList is a comma-separated list like next one: ACC001=1,ACC002=3. Empty Name resets allocation block and selected account will be used for sending")
			, Category("Orders")]
		public void InitializeAllocationBlock(string Name, string Rule, string AccountLotsList)
		{
			if (!Connected) return;

			if (string.IsNullOrEmpty (Name))
			{
				_AllocationBlock = null;
				return;
			}

			if (string.IsNullOrEmpty (AccountLotsList))
			{
				// Rule is ignored on this path; an unknown name throws and leaves the block null,
				// since the failed lookup was already assigned.
				_AllocationBlock = Hub.Instance.AllocationBlocks.Value[Name];
				if (_AllocationBlock == null) throw new Exception ("Unknown pre-defined allocation block: " + Name);
				return;
			}

			// Parsed before any account is checked, so an unknown rule name throws first and the
			// current block stays selected.
			AllocationRule allocRule = EnumParse<AllocationRule> (Rule);
			AllocationBlock block = new AllocationBlock (Name, allocRule);
			// Entries are split on commas and spaces with empty pieces dropped, so 'ACC001=1,
			// ACC002=3' yields 'ACC001=1' and 'ACC002=3', giving ACC001 with 1 lot and ACC002 with
			// 3 lots.
			string[] accounts = AccountLotsList.Split (new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (accounts.Length == 0) throw new Exception ("Invalid account list: " + AccountLotsList);
			foreach (string account in accounts)
			{
				// Each entry must be exactly account=lots. An unknown account or non-numeric lots
				// throws before the new block is assigned, so the previous block stays selected.
				string[] accLot = account.Split (new char[] { '=', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (accLot.Length != 2) throw new Exception ("Invalid account-lot definition: " + account);
				Account acc = Client.Accounts[accLot[0]];
				if (acc == null) throw new Exception (string.Format ("Unknown account: {0}", accLot[0]));
				block.Add (acc, int.Parse (accLot[1]));
			}
			_AllocationBlock = block;
		}

		/// <summary>
		/// Inverse of storeDraft. An empty Draft returns a blank draft at once, before the
		/// allocation step. Otherwise the text before the first '|' goes to Client.CreateDraft. In
		/// the rest, text up to the first tab is the comments and what follows is extension data,
		/// so 'D|note\tIceberg,5' restores draft 'D' with comments 'note' and iceberg volume 5.
		/// </summary>
		private NewOrderDraft restoreDraft(string Draft, out string ExtData)
		{
			ExtData = string.Empty;
			if (string.IsNullOrEmpty (Draft)) return Client.CreateDraft();

			string orderDataBlock = string.Empty;
			int pos = Draft.IndexOf ("|");
			if (pos > -1)
			{
				orderDataBlock = Draft.Substring (pos + 1);
				Draft = Draft.Substring (0, pos);
			}

			NewOrderDraft result = Client.CreateDraft (Draft);

			string comments = string.Empty;
			if (!string.IsNullOrEmpty (orderDataBlock))
			{
				pos = orderDataBlock.IndexOf ("\t");
				// Without a tab the whole block is the comments and no extension is applied.
				if (pos == -1) 
					result.Comments = orderDataBlock;
				else
				{
					comments = orderDataBlock.Substring (0, pos);
					ExtData = orderDataBlock.Substring (pos + 1);

					// Split on ',' only, which is why trailing-stop values are written and read
					// with the invariant culture.
					string[] extDataParts = ExtData.Split (new char[] { ',' });

					if (extDataParts[0] == "Iceberg" && extDataParts.Length == 2)
						result.SetIcebergData (int.Parse (extDataParts[1]));
					else if (extDataParts[0] == "TrailingStop" && extDataParts.Length == 3)
						result.SetTSData (double.Parse (extDataParts[1], CultureInfo.InvariantCulture), double.Parse (extDataParts[2], CultureInfo.InvariantCulture));
					else if (extDataParts[0] == "VBS" && extDataParts.Length == 2)
						result.SetVBSData (int.Parse (extDataParts[1]));
					else
					{
						// An unrecognised kind or wrong part count drops the extension: ExtData is
						// cleared and the whole block, tab included, becomes the comments. A
						// recognised kind with non-numeric values throws from Parse instead.
						ExtData = string.Empty;
						comments = orderDataBlock;
					}	
					result.Comments = comments;
				}
			}

			// Runs after the draft text is parsed, so the selected allocation block overrides
			// whatever account the stored draft carried, with Account cleared and the block set in
			// its place.
			if (_AllocationBlock != null)
			{
				result.Account = null;
				result.AllocationBlock = _AllocationBlock;
			}

			return result;
		}

		/// <summary>
		/// Uses NewOrderDraft's conversion to string for the draft part, then appends '|', the
		/// comments and, only for non-empty extData, a tab and the extension. Draft text 'D' with
		/// comments 'note' and extension 'VBS,10' becomes 'D|note\tVBS,10'; with no extension it is
		/// 'D|note'.
		/// </summary>
		private string storeDraft(NewOrderDraft draft, string extData)
		{
			return string.Format ("{0}|{1}{2}",
				(string) draft, draft.Comments, string.IsNullOrEmpty (extData) ? string.Empty : "\t" + extData);
		}

		/// <summary>
		/// Restores each text in order and returns an empty array as soon as one has invalid parts.
		/// Callers compare the length with the count they passed, so nothing is sent unless all
		/// drafts are valid. Extension text is discarded because restoreDraft has already applied
		/// it.
		/// </summary>
		private OrderDraft[] getDrafts(params string[] Drafts)
		{
			OrderDraft[] orderDrafts = new OrderDraft[Drafts.Length];
			for (int i = 0; i < Drafts.Length; i++)
			{
				string extData;
				orderDrafts[i] = restoreDraft (Drafts[i], out extData);
				if (orderDrafts[i].GetInvalidParts() != OrderParts.None)
					return new OrderDraft[0];
			}
			return orderDrafts;
		}

		/// <summary>
		/// False means disconnected or an invalid draft; true only means the send call was made.
		/// Parse errors in the draft text are not caught here.
		/// </summary>
		[DisplayName("Client.SendOrder")
			, Description("Client.SendOrder(Draft);")
			, Category("Orders")]
		public bool SendOrder(string Draft)
		{
			if (!Connected) return false;

			OrderDraft[] drafts = getDrafts (Draft);
			if (drafts.Length == 0) return false;

			Client.SendOrder (drafts[0]);
			return true;
		}

		/// <summary>
		/// Returns the names of the invalid parts, or empty when none are invalid and an account is
		/// set. A draft with no invalid parts but a null Account reports 'Account', which includes
		/// drafts restored while an allocation block is selected. No connection check is made, and
		/// restore errors propagate.
		/// </summary>
		[DisplayName("OrderDraft.GetInvalidParts")
			, Description("return Draft.GetInvalidParts();")
			, Category("Orders")]
		public string CheckDraft(string Draft)
		{
			string extData;
			OrderDraft draft = restoreDraft (Draft, out extData);
			OrderParts orderParts = draft.GetInvalidParts();
			if (orderParts == OrderParts.None)
			{
				if (draft.Account == null)
					return OrderParts.Account.ToString();
				else
					return string.Empty;
			}

			return orderParts.ToString();
		}

		/// <summary>
		/// Both drafts must be valid; they are then passed together to Client.SendOCOOrders.
		/// </summary>
		[DisplayName("Client.SendOCOOrders")
			, Description("Client.SendOCOOrders(Draft1,Draft2);")
			, Category("Orders")]
		public bool SendOCO(string Draft1, string Draft2)
		{
			if (!Connected) return false;

			OrderDraft[] drafts = getDrafts (Draft1, Draft2);
			if (drafts.Length != 2) return false;

			Client.SendOCOOrders (new OrderDraft[] {drafts[0], drafts[1]});
			return true;
		}

		/// <summary>
		/// The first draft is the main order and the second is passed as its single linked order;
		/// nothing is sent unless both are valid.
		/// </summary>
		[DisplayName("Client.SendLinked")
			, Description("Client.SendLinked(MainDraft,LinkedDraft);")
			, Category("Orders")]
		public bool SendLinked(string MainDraft, string LinkedDraft)
		{
			if (!Connected) return false;

			OrderDraft[] drafts = getDrafts (MainDraft, LinkedDraft);
			if (drafts.Length != 2) return false;

			Client.SendLinkedOrders (drafts[0], new OrderDraft[] { drafts[1]});
			return true;
		}

		/// <summary>
		/// Like SendLinked, but with two linked drafts after the main one, all three required to be
		/// valid.
		/// </summary>
		[DisplayName("Client.SendLinked2")
			, Description("Client.SendLinked2(MainDraft,LinkedDraft1,LinkedDraft2);")
			, Category("Orders")]
		public bool SendLinked2(string MainDraft, string LinkedDraft1, string LinkedDraft2)
		{
			if (!Connected) return false;

			OrderDraft[] drafts = getDrafts (MainDraft, LinkedDraft1, LinkedDraft2);
			if (drafts.Length != 3) return false;

			Client.SendLinkedOrders (drafts[0], new OrderDraft[] { drafts[1], drafts[2] });
			return true;
		}

		/// <summary>
		/// True means the cancel request was passed to the client, not that the order is already
		/// cancelled.
		/// </summary>
		[DisplayName("Client.CancelOrder")
			, Description("Client.CancelOrder(_Order.ID);")
			, Category("Orders")]
		public bool CancelOrder()
		{
			if (Connected
				&& _Order != null
				&& !_Order.IsFinalState )
			{
				Client.CancelOrder(_Order);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts from a modify draft of the selected order and overrides only the given values.
		/// Quantity and prices must be above zero and Type non-empty to take effect, so Modify(0,
		/// "", 12.5, 0) changes only the price to 12.5. An unknown Type name throws before anything
		/// is sent.
		/// </summary>
		[DisplayName("Client.ModifyOrder")
			, Description("Modifies order by non-empty and non-zero parameters")
			, Category("Orders")]
		public bool Modify(int Quantity, string Type, double Price, double Price2)
		{
			if (Connected
				&& _Order != null
				&& !_Order.IsFinalState)
			{
				ModifyOrderDraft draft = Client.CreateDraft (_Order);
				if (Quantity > 0 )
					draft.Quantity = Quantity;
				if (!string.IsNullOrEmpty(Type))
					draft.Type	= EnumParse<OrderType> (Type);
				if (Price > 0)
					draft.Price = Price;
				if (Price2 > 0)
					draft.Price2 = Price2;
				Client.ModifyOrder (draft);
				return true;
			}
			return false;
		}

		[DisplayName("TORLAFENTrader.Freeze")
			, Description("Freeze the main thread and TORLAFEN API of TORLAFEN Trader to provide data intergrity during strategy calculation. TORLAFEN Trader will be unfreeze automaically, if between calls of torlafenXXX() functions are less than 250 ms.")
			, Category("TORLAFEN Trader")]
		public void Freeze()
		{
		}

		[DisplayName("TORLAFENTrader.Unfreeze")
			, Description("Unfreeze the main thread and TORLAFEN API of TORLAFEN Trader. Should be called at the end of strategy calculations after torlafenFreeze().")
			, Category("TORLAFEN Trader")]
		public void Unfreeze()
		{
		}

		/// <summary>
		/// Selects the contract of the average position at the given index of the selected account.
		/// A null entry leaves the contract as it was, while any exception from the lookup, such as
		/// no selected account, clears it.
		/// </summary>
		[DisplayName("Client.Accounts.Account.AvgPositions")
			, Category("Selectors")]
		public void SelectAvgPositionByIndex(int AvgPositionIndex)
		{
			try
			{
				Position avgPosition = _Account.AvgPositions.Values[AvgPositionIndex];
				if (avgPosition != null)
					_Contract = avgPosition.Contract;
			}
			catch
			{
				_Contract = null;
			}
		}

		/// <summary>
		/// Turns a null lookup into an exception naming the symbol, so the subscription calls below
		/// throw instead of passing null to the client.
		/// </summary>
		private Contract GetCheckedContract(string Contract)
		{
			Contract contract = Client.Contracts[Contract];
			if (contract != null) return contract;
			else
				throw new Exception ("Unknown contract: " + Contract);
		}

		/// <summary>
		/// Subscription calls make no Connected check; an unknown contract throws from
		/// GetCheckedContract.
		/// </summary>
		[DisplayName("Client.Subscribe")
			, Description("Client.Subscribe(Contract);")
			, Category("Subscriptions")]
		public void Subscribe(string Contract)
		{
			Client.Subscribe (GetCheckedContract (Contract));
		}

		[DisplayName("Client.Unsubscribe")
			, Description("Client.Unsubscribe(Contract);")
			, Category("Subscriptions")]
		public void Unsubscribe(string Contract)
		{
			Client.Unsubscribe (GetCheckedContract (Contract));
		}

		[DisplayName("Client.SubscribeDOM")
			, Description("Client.SubscribeDOM(Contract);")
			, Category("Subscriptions")]
		public void SubscribeDOM(string Contract)
		{
			Client.SubscribeDOM (GetCheckedContract (Contract));
		}

		[DisplayName("Client.UnsubscribeDOM")
			, Description("Client.UnsubscribeDOM(Contract);")
			, Category("Subscriptions")]
		public void UnsubscribeDOM(string Contract)
		{
			Client.UnsubscribeDOM (GetCheckedContract (Contract));
		}

		/// <summary>
		/// Getters from here on return a neutral value (0, false, null or a default DateTime) when
		/// disconnected or when an object along the path is null, instead of failing on a missing
		/// selection.
		/// </summary>
		[DisplayName("Client. EventBatchInterval")
			, Description("return Client.EventBatchInterval;")
			, Category("Getters")]
		public int EventBatchInterval()
		{
			return Connected && Client != null ? Client.EventBatchInterval : 0;
		}

		[DisplayName("Client. ConnectionClosed")
			, Description("return Client.ConnectionClosed;")
			, Category("Getters")]
		public bool IsConnectionClosed()
		{
			return Connected && Client != null ? Client.ConnectionClosed : false;
		}

		[DisplayName("Client. CompleteConnected")
			, Description("return Client.CompleteConnected;")
			, Category("Getters")]
		public bool IsCompleteConnected()
		{
			return Connected && Client != null ? Client.CompleteConnected : false;
		}

		[DisplayName("Client. InAutoReconnect")
			, Description("return Client.InAutoReconnect;")
			, Category("Getters")]
		public bool IsInAutoReconnect()
		{
			return Connected && Client != null ? Client.InAutoReconnect : false;
		}

		[DisplayName("Client.Accounts.Account. Spec")
			, Description("return _Account.Spec;")
			, Category("Getters")]
		public string Account()
		{
			return Connected && _Account != null ? _Account.Spec : null;
		}

		[DisplayName("Client.Accounts.Account.CH. Name")
			, Description("return _Account.CH.Name;")
			, Category("Getters")]
		public string AccountCH()
		{
			return Connected && _Account != null && _Account.CH != null ? _Account.CH.Name : null;
		}

		[DisplayName("Client.Accounts.Account. Type")
			, Description("return _Account.Type;")
			, Category("Getters")]
		public string AccountType()
		{
			return Connected && _Account != null ? _Account.Type.ToString() : null;
		}

		/// <summary>
		/// Average position getters read the selected average position. The Long, Short, Net and
		/// Prev getters also require that side to be present; a missing side reads as 0 volume, 0
		/// price and a default time.
		/// </summary>
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. Detailed")
			, Description("return _AvgPosition.Detailed;")
			, Category("Getters")]
		public bool IsAvgPositionDetailed()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.Detailed : false;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Contract. Symbol")
			, Description("return _AvgPosition.Contract.Symbol;")
			, Category("Getters")]
		public string AvgPositionContract()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Contract != null ? _AvgPosition.Contract.Symbol : null;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Long. Volume")
			, Description("return _AvgPosition.Long.Volume;")
			, Category("Getters")]
		public int AvgPositionLongVolume()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Long != null ? _AvgPosition.Long.Volume : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Long. Price")
			, Description("return _AvgPosition.Long.Price;")
			, Category("Getters")]
		public double AvgPositionLongPrice()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Long != null ? _AvgPosition.Long.Price : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Long. TimeStamp")
			, Description("return _AvgPosition.Long.TimeStamp;")
			, Category("Getters")]
		public DateTime AvgPositionLongTimeStamp()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Long != null ? _AvgPosition.Long.TimeStamp : default(DateTime);
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Short. Volume")
			, Description("return _AvgPosition.Short.Volume;")
			, Category("Getters")]
		public int AvgPositionShortVolume()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Short != null ? _AvgPosition.Short.Volume : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Short. Price")
			, Description("return _AvgPosition.Short.Price;")
			, Category("Getters")]
		public double AvgPositionShortPrice()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Short != null ? _AvgPosition.Short.Price : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Short. TimeStamp")
			, Description("return _AvgPosition.Short.TimeStamp;")
			, Category("Getters")]
		public DateTime AvgPositionShortTimeStamp()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Short != null ? _AvgPosition.Short.TimeStamp : default(DateTime);
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Net. Volume")
			, Description("return _AvgPosition.Net.Volume;")
			, Category("Getters")]
		public int AvgPositionNetVolume()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Net != null ? _AvgPosition.Net.Volume : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Net. Price")
			, Description("return _AvgPosition.Net.Price;")
			, Category("Getters")]
		public double AvgPositionNetPrice()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Net != null ? _AvgPosition.Net.Price : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Net. TimeStamp")
			, Description("return _AvgPosition.Net.TimeStamp;")
			, Category("Getters")]
		public DateTime AvgPositionNetTimeStamp()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Net != null ? _AvgPosition.Net.TimeStamp : default(DateTime);
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Prev. Volume")
			, Description("return _AvgPosition.Prev.Volume;")
			, Category("Getters")]
		public int AvgPositionPrevVolume()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Prev != null ? _AvgPosition.Prev.Volume : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Prev. Price")
			, Description("return _AvgPosition.Prev.Price;")
			, Category("Getters")]
		public double AvgPositionPrevPrice()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Prev != null ? _AvgPosition.Prev.Price : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Prev. TimeStamp")
			, Description("return _AvgPosition.Prev.TimeStamp;")
			, Category("Getters")]
		public DateTime AvgPositionPrevTimeStamp()
		{
			return Connected && _AvgPosition != null && _AvgPosition.Prev != null ? _AvgPosition.Prev.TimeStamp : default(DateTime);
		}

		/// <summary>
		/// Gain and PnL getters return the position's values directly, or 0 when disconnected or
		/// nothing is selected, so a returned 0 alone does not show which case applies.
		/// </summary>
		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CurrencyNetGain")
			, Description("return _AvgPosition.CurrencyNetGain;")
			, Category("Getters")]
		public double AvgPositionCurrencyNetGain()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.CurrencyNetGain : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. NetGain")
			, Description("return _AvgPosition.NetGain;")
			, Category("Getters")]
		public double AvgPositionNetGain()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.NetGain : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CurrencyOTE")
			, Description("return _AvgPosition.CurrencyOTE;")
			, Category("Getters")]
		public double AvgPositionCurrencyOTE()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.CurrencyOTE : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. OTE")
			, Description("return _AvgPosition.OTE;")
			, Category("Getters")]
		public double AvgPositionOTE()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.OTE : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CurrencyGain")
			, Description("return _AvgPosition.CurrencyGain;")
			, Category("Getters")]
		public double AvgPositionCurrencyGain()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.CurrencyGain : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. Gain")
			, Description("return _AvgPosition.Gain;")
			, Category("Getters")]
		public double AvgPositionGain()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.Gain : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. CurrencySettlePnL")
			, Description("return _AvgPosition.CurrencySettlePnL;")
			, Category("Getters")]
		public double AvgPositionCurrencySettlePnL()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.CurrencySettlePnL : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position. SettlePnL")
			, Description("return _AvgPosition.SettlePnL;")
			, Category("Getters")]
		public double AvgPositionSettlePnL()
		{
			return Connected && _AvgPosition != null ? _AvgPosition.SettlePnL : 0;
		}

		/// <summary>
		/// Fill getters read through the selected position fill; those going through SourceFill
		/// also need a source fill and return neutral values without one.
		/// </summary>
		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill. AbsQuantity")
			, Description("return _AvgPositionFill.AbsQuantity;")
			, Category("Getters")]
		public int AvgPositionFillAbsQuantity()
		{
			return Connected && _AvgPositionFill != null ? _AvgPositionFill.AbsQuantity : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Quantity")
			, Description("return _AvgPositionFill.SourceFill.Quantity;")
			, Category("Getters")]
		public int AvgPositionFillSourceFillQuantity()
		{
			return Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null ? _AvgPositionFill.SourceFill.Quantity : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Price")
			, Description("return _AvgPositionFill.SourceFill.Price;")
			, Category("Getters")]
		public double AvgPositionFillSourceFillPrice()
		{
			return Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null ? _AvgPositionFill.SourceFill.Price : 0;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Comments")
			, Description("return _AvgPositionFill.SourceFill.Comments;")
			, Category("Getters")]
		public string AvgPositionFillSourceFillComments()
		{
			return Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null ? _AvgPositionFill.SourceFill.Comments : null;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Timestamp")
			, Description("return _AvgPositionFill.SourceFill.Timestamp;")
			, Category("Getters")]
		public DateTime AvgPositionFillSourceFillTimestamp()
		{
			return Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null ? _AvgPositionFill.SourceFill.Timestamp : default(DateTime);
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Active")
			, Description("return _AvgPositionFill.SourceFill.Active;")
			, Category("Getters")]
		public bool IsAvgPositionFillSourceFillActive()
		{
			// Returns false both for an inactive fill and when no source fill is available, so
			// this value alone cannot tell them apart.
			return Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null ? _AvgPositionFill.SourceFill.Active : false;
		}

		[DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills.PositionFill.SourceFill. Commission")
			, Description("return _AvgPositionFill.SourceFill.Commission;")
			, Category("Getters")]
		public double AvgPositionFillSourceFillCommission()
		{
			return Connected && _AvgPositionFill != null && _AvgPositionFill.SourceFill != null ? _AvgPositionFill.SourceFill.Commission : 0;
		}
	}
}

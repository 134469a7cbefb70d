/*
 * Exposes read-only values of trading-client state through an object that derives from
 * MarshalByRefObject, so remote callers reach this one instance through a proxy. Each public
 * method reads one value from the order, command, contract, contract group or contract commission
 * held in fields shared across this partial class, or from the Client's own collections. Every
 * getter first checks Connected, then walks the object chain from left to right with short-circuit
 * null checks, and returns the value only when every link is present. Otherwise it returns the
 * type's default (0, 0.0, false, '\0', null or DateTime.MinValue), so a missing object looks the
 * same as a real zero or empty value. What a getter returns depends on where those shared fields
 * point at the moment of the call, so two calls can see different objects.
 */
using System;
using System.ComponentModel;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TORLAFEN.API.Remoting;

public partial class Functions : MarshalByRefObject
{
	/// <summary>
	/// The three System.ComponentModel attributes are metadata read through reflection and do not
	/// change the result. Description repeats the expression being read, DisplayName gives its
	/// dotted path under Client, and Category puts every method here under Getters.
	/// </summary>
	[Description("return _Order.Commands.Pending.Version.Start;")]
	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands.Pending.Version. Start")]
	public DateTime CommandsPendingVersionStart()
	{
		// The && chain stops at the first false term, so each member is dereferenced only after
		// its parent has been checked. Reordering the terms, for example testing Pending before
		// Commands, would throw NullReferenceException on a null Commands instead of falling
		// through to the default.
		if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null && _Order.Commands.Pending.Version != null)
		{
			return _Order.Commands.Pending.Version.Start;
		}
		// DateTime cannot be null, so default(DateTime), which equals DateTime.MinValue, marks the
		// case where there is no connection or no pending version. Callers compare against it
		// rather than treating it as a real start time.
		return default(DateTime);
	}

	[DisplayName("Client.Orders.Order.Commands.Pending.Version. End")]
	[Category("Getters")]
	[Description("return _Order.Commands.Pending.Version.End;")]
	public DateTime CommandsPendingVersionEnd()
	{
		// Uses the same guard as CommandsPendingVersionStart but re-reads the chain on its own
		// call. A Start and End fetched in two calls therefore match only if Pending.Version has
		// not changed in between.
		if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null && _Order.Commands.Pending.Version != null)
		{
			return _Order.Commands.Pending.Version.End;
		}
		return default(DateTime);
	}

	[DisplayName("Client.Orders.Order.Commands.Pending.Version. ID")]
	[Category("Getters")]
	[Description("return _Order.Commands.Pending.Version.ID;")]
	public int CommandsPendingVersionID()
	{
		if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null && _Order.Commands.Pending.Version != null)
		{
			return _Order.Commands.Pending.Version.ID;
		}
		// 0 covers every missing link, including Connected being false, so a pending version whose
		// real ID is 0 looks the same as no version at all.
		return 0;
	}

	[DisplayName("Client.Orders.Order.Commands.Pending. TypeState")]
	[Category("Getters")]
	[Description("return _Order.Commands.Pending.TypeState;")]
	public string CommandsPendingTypeState()
	{
		// Stops one level higher than the Version getters because only Pending must exist, so
		// TypeState can still be read when Pending.Version is null.
		if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
		{
			return _Order.Commands.Pending.TypeState;
		}
		// null here means either no pending command or a TypeState that is itself null; the two
		// cases cannot be told apart from the result.
		return null;
	}

	[DisplayName("Client.Orders.Order.Commands.Pending. ID")]
	[Category("Getters")]
	[Description("return _Order.Commands.Pending.ID;")]
	public int CommandsPendingID()
	{
		if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
		{
			return _Order.Commands.Pending.ID;
		}
		// Returns 0 both when there is no connection and when the chain is broken at _Order,
		// Commands or Pending.
		return 0;
	}

	[DisplayName("Client.Orders.Order.Commands.Command. Timestamp")]
	[Category("Getters")]
	[Description("return _Command.Timestamp;")]
	public DateTime CommandTimestamp()
	{
		// _Command is a field of its own, separate from _Order.Commands.Pending, so the Command
		// getters read whichever command that field holds, not necessarily the pending command of
		// _Order.
		if (Connected && _Command != null)
		{
			return _Command.Timestamp;
		}
		return default(DateTime);
	}

	[DisplayName("Client.Orders.Order.Commands.Command. Type")]
	[Category("Getters")]
	[Description("return _Command.Type;")]
	public string CommandType()
	{
		if (Connected && _Command != null)
		{
			// The guard keeps ToString from running on a null _Command. The caller receives Type
			// as text rather than as the member's own type.
			return _Command.Type.ToString();
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands.Command. State")]
	[Description("return _Command.State;")]
	public string CommandState()
	{
		if (Connected && _Command != null)
		{
			// Like CommandType, State is returned as its ToString text and never as the value
			// itself.
			return _Command.State.ToString();
		}
		return null;
	}

	[DisplayName("Client.Orders.Order.Commands.Command. ResultComments")]
	[Category("Getters")]
	[Description("return _Command.ResultComments;")]
	public string CommandResultComments()
	{
		if (Connected && _Command != null)
		{
			// Returned unchanged, so null can mean no command or a command whose ResultComments is
			// null.
			return _Command.ResultComments;
		}
		return null;
	}

	[DisplayName("Client.Orders.Order.Commands.Command. ResultTimestamp")]
	[Category("Getters")]
	[Description("return _Command.ResultTimestamp;")]
	public DateTime CommandResultTimestamp()
	{
		if (Connected && _Command != null)
		{
			return _Command.ResultTimestamp;
		}
		// DateTime.MinValue here also covers a command that exists but is read while Connected is
		// false.
		return default(DateTime);
	}

	[DisplayName("Client.Orders.Order.Commands.Command.Version. Quantity")]
	[Category("Getters")]
	[Description("return _Command.Version.Quantity;")]
	public int CommandVersionQuantity()
	{
		// The Version getters also need _Command.Version. When _Command exists without a Version,
		// they return defaults while the getters above still return real values.
		if (Connected && _Command != null && _Command.Version != null)
		{
			return _Command.Version.Quantity;
		}
		return 0;
	}

	[DisplayName("Client.Orders.Order.Commands.Command.Version. Type")]
	[Category("Getters")]
	[Description("return _Command.Version.Type;")]
	public string CommandVersionType()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			// Version.Type is converted to text with ToString, the same way as CommandType.
			return _Command.Version.Type.ToString();
		}
		return null;
	}

	[DisplayName("Client.Orders.Order.Commands.Command.Version. Price")]
	[Category("Getters")]
	[Description("return _Command.Version.Price;")]
	public double CommandVersionPrice()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			// 0.0 also signals no connection, no command or no version, so a real price of zero
			// cannot be told apart from a missing one.
			return _Command.Version.Price;
		}
		return 0.0;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands.Command.Version. Price2")]
	[Description("return _Command.Version.Price2;")]
	public double CommandVersionPrice2()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			// Uses the same three-step guard as Price; Price and Price2 come from one Version only
			// if _Command does not change between the two calls.
			return _Command.Version.Price2;
		}
		return 0.0;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands.Command.Version. Comments")]
	[Description("return _Command.Version.Comments;")]
	public string CommandVersionComments()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			return _Command.Version.Comments;
		}
		// null covers both a missing version and a version whose Comments is null.
		return null;
	}

	[DisplayName("Client.Orders.Order.Commands.Command.Version. Flags")]
	[Category("Getters")]
	[Description("return _Command.Version.Flags;")]
	public string CommandVersionFlags()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			// Flags reaches the caller only as its ToString text, never as the value itself.
			return _Command.Version.Flags.ToString();
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands.Command.Version. Start")]
	[Description("return _Command.Version.Start;")]
	public DateTime CommandVersionStart()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			return _Command.Version.Start;
		}
		// Returns DateTime.MinValue when any link is missing, the same way as the pending-version
		// Start.
		return default(DateTime);
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands.Command.Version. End")]
	[Description("return _Command.Version.End;")]
	public DateTime CommandVersionEnd()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			return _Command.Version.End;
		}
		return default(DateTime);
	}

	[DisplayName("Client.Orders.Order.Commands.Command.Version. ID")]
	[Category("Getters")]
	[Description("return _Command.Version.ID;")]
	public int CommandVersionID()
	{
		if (Connected && _Command != null && _Command.Version != null)
		{
			return _Command.Version.ID;
		}
		// 0 is both the default and a possible real ID; callers that need to know a version exists
		// check CommandVersionType for null.
		return 0;
	}

	[DisplayName("Client.Orders.Order.Commands.Command. TypeState")]
	[Category("Getters")]
	[Description("return _Command.TypeState;")]
	public string CommandTypeState()
	{
		if (Connected && _Command != null)
		{
			// Needs only _Command, not its Version, so TypeState is available even when the
			// Version getters return defaults.
			return _Command.TypeState;
		}
		return null;
	}

	[DisplayName("Client.Orders.Order.Commands.Command. ID")]
	[Category("Getters")]
	[Description("return _Command.ID;")]
	public int CommandID()
	{
		if (Connected && _Command != null)
		{
			return _Command.ID;
		}
		return 0;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order.Commands. Count")]
	[Description("return _Order.Commands.Count;")]
	public int CommandsCount()
	{
		// Needs only Commands and not Pending, so it can return a count while the Pending getters
		// above return defaults.
		if (Connected && _Order != null && _Order.Commands != null)
		{
			return _Order.Commands.Count;
		}
		return 0;
	}

	[DisplayName("Client.Orders.Order. IsMarketOrder")]
	[Category("Getters")]
	[Description("return _Order.IsMarketOrder;")]
	public bool IsOrderIsMarketOrder()
	{
		if (Connected && _Order != null)
		{
			return _Order.IsMarketOrder;
		}
		// false is returned both for a non-market order and when there is no connection or no
		// _Order; this also holds for IsFinalState and IsFilled below.
		return false;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order. IsFinalState")]
	[Description("return _Order.IsFinalState;")]
	public bool IsOrderIsFinalState()
	{
		if (Connected && _Order != null)
		{
			return _Order.IsFinalState;
		}
		// Same guard and default as IsOrderIsMarketOrder, so false does not prove that the order
		// is still active.
		return false;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders.Order. IsFilled")]
	[Description("return _Order.IsFilled;")]
	public bool IsOrderIsFilled()
	{
		if (Connected && _Order != null)
		{
			return _Order.IsFilled;
		}
		return false;
	}

	[DisplayName("Client.Orders.Order. ID")]
	[Category("Getters")]
	[Description("return _Order.ID;")]
	public int Order()
	{
		// Order returns only _Order.ID as an int, and 0 when there is no connection or _Order is
		// null.
		if (Connected && _Order != null)
		{
			return _Order.ID;
		}
		return 0;
	}

	[Category("Getters")]
	[DisplayName("Client.Orders. Count")]
	[Description("return Client.Orders.Count;")]
	public int OrdersCount()
	{
		// Reads Client directly instead of a selected field, checking Client and Orders before
		// counting; 0 also means not connected.
		if (Connected && Client != null && Client.Orders != null)
		{
			return Client.Orders.Count;
		}
		return 0;
	}

	[DisplayName("Client.ContractGroups.ContractGroup. Name")]
	[Category("Getters")]
	[Description("return _ContractGroup.Name;")]
	public string ContractGroup()
	{
		if (Connected && _ContractGroup != null)
		{
			// ContractGroup returns the Name of _ContractGroup, not the group object; null covers
			// both a missing group and a null Name.
			return _ContractGroup.Name;
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.ContractGroups.ContractGroup. ID")]
	[Description("return _ContractGroup.ID;")]
	public int ContractGroupID()
	{
		if (Connected && _ContractGroup != null)
		{
			return _ContractGroup.ID;
		}
		return 0;
	}

	[DisplayName("Client.ContractGroups. Count")]
	[Description("return Client.ContractGroups.Count;")]
	[Category("Getters")]
	public int ContractGroupsCount()
	{
		if (Connected && Client != null && Client.ContractGroups != null)
		{
			// Counts Client.ContractGroups, which is independent of whichever group _ContractGroup
			// points to.
			return Client.ContractGroups.Count;
		}
		return 0;
	}

	[DisplayName("Client.Contracts.Contract. ID")]
	[Category("Getters")]
	[Description("return _Contract.ID;")]
	public int ContractID()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.ID;
		}
		return 0;
	}

	[DisplayName("Client.Contracts.Contract. Symbol")]
	[Category("Getters")]
	[Description("return _Contract.Symbol;")]
	public string Contract()
	{
		if (Connected && _Contract != null)
		{
			// Contract returns only the Symbol text of _Contract.
			return _Contract.Symbol;
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract. BaseSymbol")]
	[Description("return _Contract.BaseSymbol;")]
	public string ContractBaseSymbol()
	{
		if (Connected && _Contract != null)
		{
			// Reads the contract's own BaseSymbol member and needs no BaseContract object, unlike
			// ContractBaseContract below.
			return _Contract.BaseSymbol;
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.BaseContract. Symbol")]
	[Description("return _Contract.BaseContract.Symbol;")]
	public string ContractBaseContract()
	{
		if (Connected && _Contract != null && _Contract.BaseContract != null)
		{
			// Reads Symbol from the linked BaseContract object, so it returns null whenever
			// BaseContract is null even if BaseSymbol has a value.
			return _Contract.BaseContract.Symbol;
		}
		return null;
	}

	[DisplayName("Client.Contracts.Contract. Name")]
	[Category("Getters")]
	[Description("return _Contract.Name;")]
	public string ContractName()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.Name;
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.Currency. Name")]
	[Description("return _Contract.Currency.Name;")]
	public string ContractCurrency()
	{
		if (Connected && _Contract != null && _Contract.Currency != null)
		{
			// Currency must also exist; a contract without one yields null here while its other
			// getters still return values.
			return _Contract.Currency.Name;
		}
		return null;
	}

	[DisplayName("Client.Contracts.Contract.Exchange. Name")]
	[Category("Getters")]
	[Description("return _Contract.Exchange.Name;")]
	public string ContractExchange()
	{
		if (Connected && _Contract != null && _Contract.Exchange != null)
		{
			// Exchange must be non-null as well; its Name is returned unchanged.
			return _Contract.Exchange.Name;
		}
		return null;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract. TickSize")]
	[Description("return _Contract.TickSize;")]
	public double ContractTickSize()
	{
		if (Connected && _Contract != null)
		{
			// 0.0 is also returned with no connection or contract, so callers should not divide by
			// this value without checking it first.
			return _Contract.TickSize;
		}
		return 0.0;
	}

	[Category("Getters")]
	[Description("return _Contract.ContractSize;")]
	[DisplayName("Client.Contracts.Contract. ContractSize")]
	public double ContractContractSize()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.ContractSize;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract. PriceFormat")]
	[Category("Getters")]
	[Description("return _Contract.PriceFormat;")]
	public int ContractPriceFormat()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.PriceFormat;
		}
		return 0;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract. PriceMultiplier")]
	[Description("return _Contract.PriceMultiplier;")]
	public int ContractPriceMultiplier()
	{
		if (Connected && _Contract != null)
		{
			// Returns the int member unchanged, with 0 when there is no connection or contract.
			return _Contract.PriceMultiplier;
		}
		return 0;
	}

	[Category("Getters")]
	[Description("return _Contract.ExpirationDate;")]
	[DisplayName("Client.Contracts.Contract. ExpirationDate")]
	public DateTime ContractExpirationDate()
	{
		if (Connected && _Contract != null)
		{
			// DateTime.MinValue marks the case where there is no contract or no connection.
			return _Contract.ExpirationDate;
		}
		return default(DateTime);
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract. ExpirationMonth")]
	[Description("return _Contract.ExpirationMonth;")]
	public int ContractExpirationMonth()
	{
		if (Connected && _Contract != null)
		{
			// ExpirationMonth and Month below are separate members and are read independently;
			// each returns 0 when nothing is selected.
			return _Contract.ExpirationMonth;
		}
		return 0;
	}

	[Description("return _Contract.Month;")]
	[DisplayName("Client.Contracts.Contract. Month")]
	[Category("Getters")]
	public int ContractMonth()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.Month;
		}
		return 0;
	}

	[DisplayName("Client.Contracts.Contract. MonthChar")]
	[Category("Getters")]
	[Description("return _Contract.MonthChar;")]
	public char ContractMonthChar()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.MonthChar;
		}
		// '\0', the default char, is what callers get when there is no connection or no contract.
		return '\0';
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract. Year")]
	[Description("return _Contract.Year;")]
	public int ContractYear()
	{
		if (Connected && _Contract != null)
		{
			return _Contract.Year;
		}
		return 0;
	}

	[Category("Getters")]
	[Description("return _Contract.MonthYear;")]
	[DisplayName("Client.Contracts.Contract. MonthYear")]
	public string ContractMonthYear()
	{
		if (Connected && _Contract != null)
		{
			// null covers both a missing contract and a MonthYear that is itself null.
			return _Contract.MonthYear;
		}
		return null;
	}

	[DisplayName("Client.Contracts.Contract.ContractGroup. Name")]
	[Category("Getters")]
	[Description("return _Contract.ContractGroup.Name;")]
	public string ContractContractGroup()
	{
		if (Connected && _Contract != null && _Contract.ContractGroup != null)
		{
			// Reads the group linked from the contract, which need not be the same object as the
			// separately held _ContractGroup that ContractGroup() reads.
			return _Contract.ContractGroup.Name;
		}
		return null;
	}

	[Description("return _ContractCommission.Commissions;")]
	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.Commissions.Commission. Commissions")]
	public double ContractCommissionCommissions()
	{
		if (Connected && _ContractCommission != null)
		{
			// _ContractCommission is checked on its own, without _Contract or its Commissions, so
			// a value can come back even when no contract is selected.
			return _ContractCommission.Commissions;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract.Commissions. Count")]
	[Category("Getters")]
	[Description("return _Contract.Commissions.Count;")]
	public int ContractCommissionsCount()
	{
		if (Connected && _Contract != null && _Contract.Commissions != null)
		{
			// Needs Commissions to be non-null; 0 then means either an empty list or a missing
			// one.
			return _Contract.Commissions.Count;
		}
		return 0;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract. Type")]
	[Description("return _Contract.Type;")]
	public string ContractType()
	{
		if (Connected && _Contract != null)
		{
			// Returns the contract's Type as its ToString text.
			return _Contract.Type.ToString();
		}
		return null;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. LastPrice")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.LastPrice;")]
	public double CurrentPriceLastPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			// Every CurrentPrice getter also needs _Contract.CurrentPrice. 0.0 marks a missing
			// quote as well, so a missing quote cannot be told apart from a zero last price.
			return _Contract.CurrentPrice.LastPrice;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. LastVol")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.LastVol;")]
	public int CurrentPriceLastVol()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.LastVol;
		}
		return 0;
	}

	[Description("return _Contract.CurrentPrice.AskPrice;")]
	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. AskPrice")]
	public double CurrentPriceAskPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			// Each getter reads _Contract.CurrentPrice again, so if it changes between calls, an
			// AskPrice and a BidPrice fetched separately need not come from the same update.
			return _Contract.CurrentPrice.AskPrice;
		}
		return 0.0;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. AskVol")]
	[Description("return _Contract.CurrentPrice.AskVol;")]
	public int CurrentPriceAskVol()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.AskVol;
		}
		return 0;
	}

	[Description("return _Contract.CurrentPrice.BidPrice;")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. BidPrice")]
	[Category("Getters")]
	public double CurrentPriceBidPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.BidPrice;
		}
		return 0.0;
	}

	[Description("return _Contract.CurrentPrice.BidVol;")]
	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. BidVol")]
	public int CurrentPriceBidVol()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.BidVol;
		}
		return 0;
	}

	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.TotalVol;")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. TotalVol")]
	public int CurrentPriceTotalVol()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.TotalVol;
		}
		return 0;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. LastDateTime")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.LastDateTime;")]
	public DateTime CurrentPriceLastDateTime()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.LastDateTime;
		}
		// DateTime.MinValue here means there is no quote, contract or connection.
		return default(DateTime);
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. OpenPrice")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.OpenPrice;")]
	public double CurrentPriceOpenPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.OpenPrice;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. HighPrice")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.HighPrice;")]
	public double CurrentPriceHighPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.HighPrice;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. LowPrice")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.LowPrice;")]
	public double CurrentPriceLowPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.LowPrice;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. Change")]
	[Description("return _Contract.CurrentPrice.Change;")]
	[Category("Getters")]
	public double CurrentPriceChange()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.Change;
		}
		return 0.0;
	}

	[Description("return _Contract.CurrentPrice.ChangePercent;")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. ChangePercent")]
	[Category("Getters")]
	public double CurrentPriceChangePercent()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			// Returns ChangePercent unchanged with no scaling; 0.0 also covers a missing quote.
			return _Contract.CurrentPrice.ChangePercent;
		}
		return 0.0;
	}

	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.PrevPrice;")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. PrevPrice")]
	public double CurrentPricePrevPrice()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.PrevPrice;
		}
		return 0.0;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. Settlement")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.Settlement;")]
	public double CurrentPriceSettlement()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.Settlement;
		}
		return 0.0;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. OpenInterest")]
	[Description("return _Contract.CurrentPrice.OpenInterest;")]
	public int CurrentPriceOpenInterest()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.OpenInterest;
		}
		return 0;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.CurrentPrice. Hidden")]
	[Description("return _Contract.CurrentPrice.Hidden;")]
	public bool IsCurrentPriceHidden()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			return _Contract.CurrentPrice.Hidden;
		}
		// false is returned both for a quote that is not hidden and for a missing quote or
		// contract.
		return false;
	}

	[DisplayName("Client.Contracts.Contract.CurrentPrice. Fields")]
	[Category("Getters")]
	[Description("return _Contract.CurrentPrice.Fields;")]
	public string CurrentPriceFields()
	{
		if (Connected && _Contract != null && _Contract.CurrentPrice != null)
		{
			// Fields is sent as its ToString text, in the same way as the other text conversions
			// in this class.
			return _Contract.CurrentPrice.Fields.ToString();
		}
		return null;
	}

	[DisplayName("Client.Contracts.Contract.DOM.BidSizes. Length")]
	[Description("return _Contract.DOM.BidSizes.Length;")]
	[Category("Getters")]
	public int DOMBidSizesLength()
	{
		if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.BidSizes != null)
		{
			// Needs DOM and BidSizes. 0 is returned both for an empty BidSizes and a missing one,
			// and in either case no Index is valid for DOMBidSizes.
			return _Contract.DOM.BidSizes.Length;
		}
		return 0;
	}

	[DisplayName("Client.Contracts.Contract.DOM.BidSizes. Item")]
	[Category("Getters")]
	[Description("return _Contract.DOM.BidSizes[Index];")]
	public uint DOMBidSizes(int Index)
	{
		if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.BidSizes != null)
		{
			// Index is passed to BidSizes without any range check. For example, with a Length of 5
			// only indexes 0 through 4 are valid, and any other index goes on to BidSizes
			// unchanged instead of falling back to the 0u default.
			return _Contract.DOM.BidSizes[Index];
		}
		// 0u covers only a missing connection, contract, DOM or BidSizes; it is never the result
		// of a bad Index.
		return 0u;
	}

	[Description("return _Contract.DOM.AskSizes.Length;")]
	[DisplayName("Client.Contracts.Contract.DOM.AskSizes. Length")]
	[Category("Getters")]
	public int DOMAskSizesLength()
	{
		if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.AskSizes != null)
		{
			// AskSizes has its own length, checked separately from BidSizes, so callers bound ask
			// indexes with this value and not with DOMBidSizesLength.
			return _Contract.DOM.AskSizes.Length;
		}
		return 0;
	}

	[DisplayName("Client.Contracts.Contract.DOM.AskSizes. Item")]
	[Category("Getters")]
	[Description("return _Contract.DOM.AskSizes[Index];")]
	public uint DOMAskSizes(int Index)
	{
		if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.AskSizes != null)
		{
			// As in DOMBidSizes, Index reaches AskSizes unchecked; keep it between 0 and
			// DOMAskSizesLength minus one.
			return _Contract.DOM.AskSizes[Index];
		}
		return 0u;
	}

	[DisplayName("Client.Contracts.Contract.DOM.BidLevels. Length")]
	[Description("return _Contract.DOM.BidLevels.Length;")]
	[Category("Getters")]
	public int DOMBidLevelsLength()
	{
		if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.BidLevels != null)
		{
			// BidLevels is checked apart from BidSizes, so pairing a level with a size at the same
			// index depends on both lengths, read through DOMBidLevelsLength and
			// DOMBidSizesLength.
			return _Contract.DOM.BidLevels.Length;
		}
		return 0;
	}

	[Category("Getters")]
	[DisplayName("Client.Contracts.Contract.DOM.BidLevels. Item")]
	[Description("return _Contract.DOM.BidLevels[Index];")]
	public float DOMBidLevels(int Index)
	{
		if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.BidLevels != null)
		{
			// Returns the float at Index with no range check; 0f is returned only when the
			// connection or an object in the chain is missing.
			return _Contract.DOM.BidLevels[Index];
		}
		return 0f;
	}
}

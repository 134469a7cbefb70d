/*
 * Exposes a connected trading client's reference data through remote-callable methods on a
 * MarshalByRefObject, so a caller in another application domain or process works through a proxy
 * and gets back only ints, floats, doubles, strings, bools and DateTimes. Getters read either the
 * Client collections or a field of a current selection such as _Contract, _BaseContract or
 * _Account, held in state shared by the whole partial class. Each getter returns 0, null, false or
 * DateTime.MinValue unless Connected is true and every object on its path is non-null. Selectors
 * fill the selection fields by lookup, turn any failure into a null selection and report success
 * as a bool, so a selector must run before the getters that depend on its field. The
 * ComponentModel attributes group the methods as Getters or Selectors and record the client path
 * each one maps to.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Remoting;
using TORLAFEN.API;

namespace TORLAFEN.API.Remoting
{
    public partial class Functions : MarshalByRefObject
    {
        /// <summary>
        /// Length of the ask-side depth array of the selected contract. Callers use it as the upper
        /// bound when looping DOMAskLevels(i) from 0 to Length-1. A result of 0 stands for an empty
        /// book and also for no connection, no contract or no DOM.
        /// </summary>
        [Category("Getters")]
        [Description("return _Contract.DOM.AskLevels.Length;")]
        [DisplayName("Client.Contracts.Contract.DOM.AskLevels. Length")]
        public int DOMAskLevelsLength()
        {
            // The null checks run left to right and stop at the first false one, so _Contract.DOM
            // is only dereferenced once _Contract is known to be non-null. Dropping any link lets
            // a half-filled contract raise NullReferenceException across the remoting boundary
            // instead of returning 0.
            if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.AskLevels != null)
                return _Contract.DOM.AskLevels.Length;
            return 0;
        }

        /// <summary>
        /// Reads one ask level by position. The guard checks only that the array exists, not Index.
        /// With Length 5, for example, Index 5 goes straight to the indexer and is not turned into
        /// 0 here, so callers keep Index within 0..DOMAskLevelsLength()-1.
        /// </summary>
        [Description("return _Contract.DOM.AskLevels[Index];")]
        [Category("Getters")]
        [DisplayName("Client.Contracts.Contract.DOM.AskLevels. Item")]
        public float DOMAskLevels(int Index)
        {
            if (Connected && _Contract != null && _Contract.DOM != null && _Contract.DOM.AskLevels != null)
                return _Contract.DOM.AskLevels[Index];
            // 0f is also what a disconnected or unselected session sees, so a caller cannot tell a
            // real zero price from a missing book by this value alone.
            return 0f;
        }

        /// <summary>
        /// Returns null rather than an empty string when disconnected or when no contract is
        /// selected, the same fallback every string getter in this file uses.
        /// </summary>
        [Category("Getters")]
        [Description("return _Contract.PositionSymbol;")]
        [DisplayName("Client.Contracts.Contract. PositionSymbol")]
        public string ContractPositionSymbol()
        {
            if (Connected && _Contract != null)
                return _Contract.PositionSymbol;
            return null;
        }

        /// <summary>
        /// The four histogram getters share the same three-part guard, so all of them fall back to
        /// zero together once either the contract or its histogram is absent.
        /// </summary>
        [Description("return _Contract.Histogram.Count;")]
        [Category("Getters")]
        [DisplayName("Client.Contracts.Contract.Histogram. Count")]
        public int ContractHistogramCount()
        {
            if (Connected && _Contract != null && _Contract.Histogram != null)
                return _Contract.Histogram.Count;
            return 0;
        }

        [Description("return _Contract.Histogram.TotalVolume;")]
        [DisplayName("Client.Contracts.Contract.Histogram. TotalVolume")]
        [Category("Getters")]
        public int ContractHistogramTotalVolume()
        {
            if (Connected && _Contract != null && _Contract.Histogram != null)
                return _Contract.Histogram.TotalVolume;
            return 0;
        }

        /// <summary>
        /// The 0D fallback is also a possible computed average, so pair this getter with
        /// ContractHistogramCount() or ContractHistogramTotalVolume() when the difference matters.
        /// </summary>
        [Description("return _Contract.Histogram.WeighedAverage;")]
        [Category("Getters")]
        [DisplayName("Client.Contracts.Contract.Histogram. WeighedAverage")]
        public double ContractHistogramWeighedAverage()
        {
            if (Connected && _Contract != null && _Contract.Histogram != null)
                return _Contract.Histogram.WeighedAverage;
            return 0D;
        }

        [Category("Getters")]
        [Description("return _Contract.Histogram.MaxVolume;")]
        [DisplayName("Client.Contracts.Contract.Histogram. MaxVolume")]
        public int ContractHistogramMaxVolume()
        {
            if (Connected && _Contract != null && _Contract.Histogram != null)
                return _Contract.Histogram.MaxVolume;
            return 0;
        }
        /// <summary>
        /// Counts read the Client collections directly rather than a selected item, so no selector
        /// call is needed first. Client itself is part of the guard, so a null Client yields 0
        /// rather than an exception.
        /// </summary>
        [Description("return Client.Contracts.Count;")]
        [Category("Getters")]
        [DisplayName("Client.Contracts. Count")]
        public int ContractsCount()
        {
            if (Connected && Client != null && Client.Contracts != null)
                return Client.Contracts.Count;
            return 0;
        }

        /// <summary>
        /// From here the getters read _BaseContract, the current base contract selection in the
        /// class's shared state. They return defaults until that field holds an object, so the
        /// selection must come before these calls.
        /// </summary>
        [DisplayName("Client.BaseContracts.BaseContract. Symbol")]
        [Description("return _BaseContract.Symbol;")]
        [Category("Getters")]
        public string BaseContract()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.Symbol;
            return null;
        }

        [Description("return _BaseContract.Name;")]
        [Category("Getters")]
        [DisplayName("Client.BaseContracts.BaseContract. Name")]
        public string BaseContractName()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.Name;
            return null;
        }

        /// <summary>
        /// Currency and Exchange names go through a second null check on the nested object, so a
        /// base contract with no currency or exchange attached yields null rather than throwing.
        /// </summary>
        [DisplayName("Client.BaseContracts.BaseContract.Currency. Name")]
        [Description("return _BaseContract.Currency.Name;")]
        [Category("Getters")]
        public string BaseContractCurrency()
        {
            if (Connected && _BaseContract != null && _BaseContract.Currency != null)
                return _BaseContract.Currency.Name;
            return null;
        }

        [DisplayName("Client.BaseContracts.BaseContract.Exchange. Name")]
        [Description("return _BaseContract.Exchange.Name;")]
        [Category("Getters")]
        public string BaseContractExchange()
        {
            if (Connected && _BaseContract != null && _BaseContract.Exchange != null)
                return _BaseContract.Exchange.Name;
            return null;
        }

        /// <summary>
        /// TickSize and ContractSize fall back to 0D. A caller that divides by either, such as a
        /// price difference over TickSize, should test for 0 first, because disconnection also
        /// produces it.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.BaseContracts.BaseContract. TickSize")]
        [Description("return _BaseContract.TickSize;")]
        public double BaseContractTickSize()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.TickSize;
            return 0D;
        }

        [Description("return _BaseContract.ContractSize;")]
        [DisplayName("Client.BaseContracts.BaseContract. ContractSize")]
        [Category("Getters")]
        public double BaseContractContractSize()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.ContractSize;
            return 0D;
        }

        /// <summary>
        /// PriceFormat and PriceMultiplier come back as int and also fall back to 0, which the
        /// caller must not mistake for a real format or multiplier.
        /// </summary>
        [DisplayName("Client.BaseContracts.BaseContract. PriceFormat")]
        [Category("Getters")]
        [Description("return _BaseContract.PriceFormat;")]
        public int BaseContractPriceFormat()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.PriceFormat;
            return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.BaseContracts.BaseContract. PriceMultiplier")]
        [Description("return _BaseContract.PriceMultiplier;")]
        public int BaseContractPriceMultiplier()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.PriceMultiplier;
            return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.BaseContracts.BaseContract.ContractGroup. Name")]
        [Description("return _BaseContract.ContractGroup.Name;")]
        public string BaseContractContractGroup()
        {
            if (Connected && _BaseContract != null && _BaseContract.ContractGroup != null)
                return _BaseContract.ContractGroup.Name;
            return null;
        }

        /// <summary>
        /// Reads _BaseContractCommission, a selection separate from _BaseContract, so changing the
        /// base contract does not by itself change what this getter reports.
        /// </summary>
        [Description("return _BaseContractCommission.Commissions;")]
        [DisplayName("Client.BaseContracts.BaseContract.Commissions.Commission. Commissions")]
        [Category("Getters")]
        public double BaseContractCommissionCommissions()
        {
            if (Connected && _BaseContractCommission != null)
                return _BaseContractCommission.Commissions;
            return 0D;
        }

        /// <summary>
        /// Counts the commission entries of the selected base contract, giving callers the bound
        /// for walking them. It is 0 when the contract or its Commissions collection is null.
        /// </summary>
        [Category("Getters")]
        [Description("return _BaseContract.Commissions.Count;")]
        [DisplayName("Client.BaseContracts.BaseContract.Commissions. Count")]
        public int BaseContractCommissionsCount()
        {
            if (Connected && _BaseContract != null && _BaseContract.Commissions != null)
                return _BaseContract.Commissions.Count;
            return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.BaseContracts.BaseContract. Type")]
        [Description("return _BaseContract.Type;")]
        public string BaseContractType()
        {
            // Type is converted with ToString(), so the remote caller receives text rather than
            // the type's own value.
            if (Connected && _BaseContract != null)
                return _BaseContract.Type.ToString();
            return null;
        }

        [Description("return _BaseContract.ID;")]
        [DisplayName("Client.BaseContracts.BaseContract. ID")]
        [Category("Getters")]
        public string BaseContractID()
        {
            if (Connected && _BaseContract != null)
                return _BaseContract.Symbol;
            return null;
        }

        [DisplayName("Client.BaseContracts. Count")]
        [Category("Getters")]
        [Description("return Client.BaseContracts.Count;")]
        public int BaseContractsCount()
        {
            if (Connected && Client != null && Client.BaseContracts != null)
                return Client.BaseContracts.Count;
            return 0;
        }

        /// <summary>
        /// The exchange, currency, user, channel, trader, pit group and clearing house getters
        /// follow one pattern. Name returns null and ID returns 0 when disconnected or when nothing
        /// is selected, so check the selection before treating an ID of 0 as a real record key.
        /// </summary>
        [Category("Getters")]
        [Description("return _Exchange.Name;")]
        [DisplayName("Client.Exchanges.Exchange. Name")]
        public string Exchange()
        {
            if (Connected && _Exchange != null)
                return _Exchange.Name;
            return null;
        }

        [Description("return _Exchange.ID;")]
        [DisplayName("Client.Exchanges.Exchange. ID")]
        [Category("Getters")]
        public int ExchangeID()
        {
            if (Connected && _Exchange != null)
                return _Exchange.ID;
            return 0;
        }

        [Description("return Client.Exchanges.Count;")]
        [Category("Getters")]
        [DisplayName("Client.Exchanges. Count")]
        public int ExchangesCount()
        {
            if (Connected && Client != null && Client.Exchanges != null)
                return Client.Exchanges.Count;
            return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Currencies.Currency. CurrentPrice")]
        [Description("return _Currency.CurrentPrice;")]
        public double CurrencyCurrentPrice()
        {
            if (Connected && _Currency != null)
                return _Currency.CurrentPrice;
            return 0D;
        }

        /// <summary>
        /// The bool getters fold the guard and the flag into one expression. False therefore covers
        /// three cases: not connected, no currency selected, or IsDefault really false.
        /// </summary>
        [Description("return _Currency.IsDefault;")]
        [DisplayName("Client.Currencies.Currency. IsDefault")]
        [Category("Getters")]
        public bool IsCurrencyIsDefault()
        {
            // Short-circuit evaluation keeps _Currency.IsDefault from being read when _Currency is
            // null.
            return (Connected && _Currency != null && _Currency.IsDefault);
        }

        [Description("return _Currency.Name;")]
        [Category("Getters")]
        [DisplayName("Client.Currencies.Currency. Name")]
        public string Currency()
        {
            if (Connected && _Currency != null)
                return _Currency.Name;
            return null;
        }

        [Description("return _Currency.ID;")]
        [Category("Getters")]
        [DisplayName("Client.Currencies.Currency. ID")]
        public int CurrencyID()
        {
            if (Connected && _Currency != null)
                return _Currency.ID;
            return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Currencies. Count")]
        [Description("return Client.Currencies.Count;")]
        public int CurrenciesCount()
        {
            if (Connected && Client != null && Client.Currencies != null)
                return Client.Currencies.Count;
            return 0;
        }

        /// <summary>
        /// This uses the same folding as IsCurrencyIsDefault: a user who is online still reads
        /// false while Connected is false.
        /// </summary>
        [Category("Getters")]
        [Description("return _User.Online;")]
        [DisplayName("Client.Users.User. Online")]
        public bool IsUserOnline()
        {
            return (Connected && _User != null && _User.Online);
        }

        [Description("return _User.Name;")]
        [Category("Getters")]
        [DisplayName("Client.Users.User. Name")]
        public string User()
        {
            if (Connected && _User != null)
                return _User.Name;
            return null;
        }

        [Description("return _User.ID;")]
        [Category("Getters")]
        [DisplayName("Client.Users.User. ID")]
        public int UserID()
        {
            if (Connected && _User != null)
                return _User.ID;
            return 0;
        }

        [Description("return Client.Users.Count;")]
        [Category("Getters")]
        [DisplayName("Client.Users. Count")]
        public int UsersCount()
        {
            if (Connected && Client != null && Client.Users != null)
                return Client.Users.Count;
            return 0;
        }

        [Category("Getters")]
        [Description("return _Channel.Name;")]
        [DisplayName("Client.Channels.Channel. Name")]
        public string Channel()
        {
            if (Connected && _Channel != null)
                return _Channel.Name;
            return null;
        }

        [Description("return _Channel.ID;")]
        [Category("Getters")]
        [DisplayName("Client.Channels.Channel. ID")]
        public int ChannelID()
        {
            if (Connected && _Channel != null)
                return _Channel.ID;
            return 0;
        }

        [Description("return Client.Channels.Count;")]
        [Category("Getters")]
        [DisplayName("Client.Channels. Count")]
        public int ChannelsCount()
        {
            if (Connected && Client != null && Client.Channels != null)
                return Client.Channels.Count;
            return 0;
        }

        /// <summary>
        /// Trader category getters check _Trader and then _Trader.Category, so a trader with no
        /// category gives null and 0 rather than an exception.
        /// </summary>
        [DisplayName("Client.Traders.Trader.Category. Name")]
        [Category("Getters")]
        [Description("return _Trader.Category.Name;")]
        public string TraderCategoryName()
        {
            if (Connected && _Trader != null && _Trader.Category != null)
                return _Trader.Category.Name;
            return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Traders.Trader.Category. ID")]
        [Description("return _Trader.Category.ID;")]
        public int TraderCategoryID()
        {
            if (Connected && _Trader != null && _Trader.Category != null)
                return _Trader.Category.ID;
            return 0;
        }

        [Description("return _Trader.Name;")]
        [Category("Getters")]
        [DisplayName("Client.Traders.Trader. Name")]
        public string Trader()
        {
            if (Connected && _Trader != null)
                return _Trader.Name;
            return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Traders.Trader. ID")]
        [Description("return _Trader.ID;")]
        public int TraderID()
        {
            if (Connected && _Trader != null)
                return _Trader.ID;
            return 0;
        }

        [Category("Getters")]
        [Description("return Client.Traders.Count;")]
        [DisplayName("Client.Traders. Count")]
        public int TradersCount()
        {
            if (Connected && Client != null && Client.Traders != null)
                return Client.Traders.Count;
            return 0;
        }

        /// <summary>
        /// Pit group and clearing house getters read their own selection fields. Each Count getter
        /// beside them reads the Client collection and is unaffected by which item is selected.
        /// </summary>
        [Category("Getters")]
        [Description("return _PitGroup.Name;")]
        [DisplayName("Client.PitGroups.PitGroup. Name")]
        public string PitGroup()
        {
            if (Connected && _PitGroup != null)
                return _PitGroup.Name;
            return null;
        }

        [Description("return _PitGroup.ID;")]
        [Category("Getters")]
        [DisplayName("Client.PitGroups.PitGroup. ID")]
        public int PitGroupID()
        {
            if (Connected && _PitGroup != null)
                return _PitGroup.ID;
            return 0;
        }

        [Category("Getters")]
        [Description("return Client.PitGroups.Count;")]
        [DisplayName("Client.PitGroups. Count")]
        public int PitGroupsCount()
        {
            if (Connected && Client != null && Client.PitGroups != null)
                return Client.PitGroups.Count;
            return 0;
        }

        [Category("Getters")]
        [Description("return _ClearingHouse.Name;")]
        [DisplayName("Client.ClearingHouses.ClearingHouse. Name")]
        public string ClearingHouse()
        {
            if (Connected && _ClearingHouse != null)
                return _ClearingHouse.Name;
            return null;
        }

        [Description("return _ClearingHouse.ID;")]
        [Category("Getters")]
        [DisplayName("Client.ClearingHouses.ClearingHouse. ID")]
        public int ClearingHouseID()
        {
            if (Connected && _ClearingHouse != null)
                return _ClearingHouse.ID;
            return 0;
        }

        [Category("Getters")]
        [Description("return Client.ClearingHouses.Count;")]
        [DisplayName("Client.ClearingHouses. Count")]
        public int ClearingHousesCount()
        {
            if (Connected && Client != null && Client.ClearingHouses != null)
                return Client.ClearingHouses.Count;
            return 0;
        }

        /// <summary>
        /// Looks up a client property by string key. The guard covers only the connection and the
        /// collection. What the indexer returns for a key it does not hold is left to that
        /// collection.
        /// </summary>
        [Description("return Client.Properties[Index];")]
        [Category("Getters")]
        [DisplayName("Client.Properties. Item")]
        public string Properties(string Index)
        {
            if (Connected && Client != null && Client.Properties != null)
                return Client.Properties[Index];
            return null;
        }

        [Category("Getters")]
        [Description("return Client.Properties.Count;")]
        [DisplayName("Client.Properties. Count")]
        public int PropertiesCount()
        {
            if (Connected && Client != null && Client.Properties != null)
                return Client.Properties.Count;
            return 0;
        }

        /// <summary>
        /// First and Last read the same Properties collection as the indexer. Both give null when
        /// the connection, the Client or the collection is absent.
        /// </summary>
        [Description("return Client.Properties.First;")]
        [Category("Getters")]
        [DisplayName("Client.Properties. First")]
        public string PropertiesFirst()
        {
            if (Connected && Client != null && Client.Properties != null)
                return Client.Properties.First;
            return null;
        }

        [DisplayName("Client.Properties. Last")]
        [Description("return Client.Properties.Last;")]
        [Category("Getters")]
        public string PropertiesLast()
        {
            if (Connected && Client != null && Client.Properties != null)
                return Client.Properties.Last;
            return null;
        }

        /// <summary>
        /// The news getters read the message currently held in _New. Channel and Message are
        /// returned as plain strings, with null when nothing is selected.
        /// </summary>
        [Description("return _New.Channel;")]
        [Category("Getters")]
        [DisplayName("Client.News.NewsMessage. Channel")]
        public string NewChannel()
        {
            if (Connected && _New != null)
                return _New.Channel;
            return null;
        }

        [Category("Getters")]
        [Description("return _New.Message;")]
        [DisplayName("Client.News.NewsMessage. Message")]
        public string NewMessage()
        {
            if (Connected && _New != null)
                return _New.Message;
            return null;
        }

        [Description("return _New.Timestamp;")]
        [Category("Getters")]
        [DisplayName("Client.News.NewsMessage. Timestamp")]
        public DateTime NewTimestamp()
        {
            if (Connected && _New != null)
                return _New.Timestamp;
            // new DateTime() equals DateTime.MinValue, the fallback for every DateTime getter
            // here. Callers can compare against DateTime.MinValue to detect the no-connection or
            // no-selection case.
            return new DateTime();
        }

        [Category("Getters")]
        [Description("return Client.News.Count;")]
        [DisplayName("Client.News. Count")]
        public int NewsCount()
        {
            if (Connected && Client != null && Client.News != null)
                return Client.News.Count;
            return 0;
        }

        /// <summary>
        /// _Chat.User is guarded separately, so a chat message whose User is null gives a null name
        /// rather than an exception.
        /// </summary>
        [Description("return _Chat.User.Name;")]
        [Category("Getters")]
        [DisplayName("Client.Chat.ChatMessage.User. Name")]
        public string ChatUser()
        {
            if (Connected && _Chat != null && _Chat.User != null)
                return _Chat.User.Name;
            return null;
        }

        [Category("Getters")]
        [Description("return _Chat.Message;")]
        [DisplayName("Client.Chat.ChatMessage. Message")]
        public string ChatMessage()
        {
            if (Connected && _Chat != null)
                return _Chat.Message;
            return null;
        }

        [Category("Getters")]
        [Description("return _Chat.Timestamp;")]
        [DisplayName("Client.Chat.ChatMessage. Timestamp")]
        public DateTime ChatTimestamp()
        {
            if (Connected && _Chat != null)
                return _Chat.Timestamp;
            return new DateTime();
        }

        /// <summary>
        /// False here also covers disconnection and having no chat message selected, not only
        /// outgoing messages.
        /// </summary>
        [Description("return _Chat.Incoming;")]
        [Category("Getters")]
        [DisplayName("Client.Chat.ChatMessage. Incoming")]
        public bool IsChatIncoming()
        {
            return (Connected && _Chat != null && _Chat.Incoming);
        }

        [Category("Getters")]
        [Description("return Client.Chat.Count;")]
        [DisplayName("Client.Chat. Count")]
        public int ChatCount()
        {
            if (Connected && Client != null && Client.Chat != null)
                return Client.Chat.Count;
            return 0;
        }

        /// <summary>
        /// Returns the selected subscription's ID as an int, not the subscription itself, with 0
        /// when disconnected or when none is selected.
        /// </summary>
        [Description("return _Subscription.ID;")]
        [DisplayName("Client.Subscriptions.Subscription. ID")]
        [Category("Getters")]
        public int Subscription()
        {
            if (Connected && _Subscription != null)
                return _Subscription.ID;
            return 0;
        }

        /// <summary>
        /// Returns the symbol of the contract attached to the subscription. It is null if either
        /// the subscription or its contract is missing.
        /// </summary>
        [Description("return _Subscription.Contract.Symbol;")]
        [Category("Getters")]
        [DisplayName("Client.Subscriptions.Subscription.Contract. Symbol")]
        public string SubscriptionContract()
        {
            if (Connected && _Subscription != null && _Subscription.Contract != null)
                return _Subscription.Contract.Symbol;
            return null;
        }

        /// <summary>
        /// Start and End share the DateTime.MinValue fallback. With no subscription selected, Start
        /// equals End and a duration computed as End minus Start is zero rather than an error.
        /// </summary>
        [Category("Getters")]
        [Description("return _Subscription.Start;")]
        [DisplayName("Client.Subscriptions.Subscription. Start")]
        public DateTime SubscriptionStart()
        {
            if (Connected && _Subscription != null)
                return _Subscription.Start;
            return new DateTime();
        }

        [Category("Getters")]
        [Description("return _Subscription.End;")]
        [DisplayName("Client.Subscriptions.Subscription. End")]
        public DateTime SubscriptionEnd()
        {
            if (Connected && _Subscription != null)
                return _Subscription.End;
            return new DateTime();
        }

        [Description("return _Subscription.Updatable;")]
        [Category("Getters")]
        [DisplayName("Client.Subscriptions.Subscription. Updatable")]
        public bool IsSubscriptionUpdatable()
        {
            return (Connected && _Subscription != null && _Subscription.Updatable);
        }

        /// <summary>
        /// The subscription Type is turned into text with ToString(), as BaseContractType does for
        /// base contracts.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Subscriptions.Subscription. Type")]
        [Description("return _Subscription.Type;")]
        public string SubscriptionType()
        {
            if (Connected && _Subscription != null)
                return _Subscription.Type.ToString();
            return null;
        }

        [Description("return Client.Subscriptions.Count;")]
        [DisplayName("Client.Subscriptions. Count")]
        [Category("Getters")]
        public int SubscriptionsCount()
        {
            if (Connected && Client != null && Client.Subscriptions != null)
                return Client.Subscriptions.Count;
            return 0;
        }

        /// <summary>
        /// Selectors replace the shared selection fields that the getters read. They do not check
        /// Connected, and the bool result reports whether a non-null object ended up selected. This
        /// one looks the account up by a string key.
        /// </summary>
        [Description("_Account = Client.Accounts[Account];")]
        [Category("Selectors")]
        [DisplayName("Client.Accounts")]
        public bool SelectAccount(string Account)
        {
            // Any exception from the lookup is caught, including a NullReferenceException when
            // Client or Client.Accounts is null, so the remote caller gets false instead of a
            // remoting fault.
            try
            {
                _Account = Client.Accounts[Account];
            }
            catch
            {
                // A failed lookup clears the previous account instead of keeping it. Getters that
                // read _Account then fall back to their defaults rather than reporting a stale
                // account.
                _Account = null;
            }
            // Covers both failure paths: a lookup that threw and a lookup that returned null
            // without throwing.
            return (_Account != null);
        }

        /// <summary>
        /// Depends on an earlier selection of _AvgPosition. If that field is null, the dereference
        /// throws, the catch clears _AvgPositionFill, and the method returns false.
        /// </summary>
        [Category("Selectors")]
        [Description("_AvgPositionFill = _AvgPosition.Fills[PositionFillID];")]
        [DisplayName("Client.Accounts.Account.AvgPositions.Position.Fills")]
        public bool SelectAvgPositionFillByID(int PositionFillID)
        {
            try
            {
                _AvgPositionFill = _AvgPosition.Fills[PositionFillID];
            }
            catch
            {
                _AvgPositionFill = null;
            }
            return (_AvgPositionFill != null);
        }

        /// <summary>
        /// Indexes _DetailedPositionList by PositionID, so a position list must be selected first.
        /// Selecting a new position here leaves _DetailedPositionFill as it was, so reselect the
        /// fill afterwards.
        /// </summary>
        [Description("_DetailedPosition = _DetailedPositionList[PositionID];")]
        [DisplayName("Client.Accounts.Account.DetailedPositions.PositionList")]
        [Category("Selectors")]
        public bool SelectDetailedPositionByID(int PositionID)
        {
            try
            {
                _DetailedPosition = _DetailedPositionList[PositionID];
            }
            catch
            {
                _DetailedPosition = null;
            }
            return (_DetailedPosition != null);
        }

        /// <summary>
        /// Reads Fills of whatever _DetailedPosition currently holds. If the last
        /// SelectDetailedPositionByID failed, that field is null and this call returns false.
        /// </summary>
        [Category("Selectors")]
        [Description("_DetailedPositionFill = _DetailedPosition.Fills[PositionFillID];")]
        [DisplayName("Client.Accounts.Account.DetailedPositions.PositionList.Position.Fills")]
        public bool SelectDetailedPositionFillByID(int PositionFillID)
        {
            try
            {
                _DetailedPositionFill = _DetailedPosition.Fills[PositionFillID];
            }
            catch
            {
                _DetailedPositionFill = null;
            }
            return (_DetailedPositionFill != null);
        }

        /// <summary>
        /// Sets the same _Account field as SelectAccount, but through the int-keyed Accounts lookup
        /// rather than the string key.
        /// </summary>
        [DisplayName("Client.Accounts")]
        [Description("_Account = Client.Accounts[AccountID];")]
        [Category("Selectors")]
        public bool SelectAccountByID(int AccountID)
        {
            try
            {
                _Account = Client.Accounts[AccountID];
            }
            catch
            {
                _Account = null;
            }
            return (_Account != null);
        }

        /// <summary>
        /// Picks by position in Accounts.Values rather than by key. With three accounts, indexes 0
        /// to 2 select one; an index such as 3 or -1 that the lookup rejects ends with _Account
        /// null and a false result.
        /// </summary>
        [DisplayName("Client.Accounts")]
        [Category("Selectors")]
        [Description("_Account = Client.Accounts.Values[AccountIndex];")]
        public bool SelectAccountByIndex(int AccountIndex)
        {
            try
            {
                _Account = Client.Accounts.Values[AccountIndex];
            }
            catch
            {
                _Account = null;
            }
            return (_Account != null);
        }

        /// <summary>
        /// Selects an order by ID. The allocation-block selectors below read _Order, so this must
        /// run before them.
        /// </summary>
        [Description("_Order = Client.Orders[OrderID];")]
        [DisplayName("Client.Orders")]
        [Category("Selectors")]
        public bool SelectOrderByID(int OrderID)
        {
            try
            {
                _Order = Client.Orders[OrderID];
            }
            catch
            {
                _Order = null;
            }
            return (_Order != null);
        }

        /// <summary>
        /// Looks up an allocation block item of the selected order by string key. A null _Order or
        /// a null AllocationBlock throws inside the try and ends with a false result.
        /// </summary>
        [Category("Selectors")]
        [Description("_OrderAllocationBlockItem = _Order.AllocationBlock.Items[AllocationBlockItem];")]
        [DisplayName("Client.Orders.Order.AllocationBlock.Items")]
        public bool SelectOrderAllocationBlockItem(string AllocationBlockItem)
        {
            try
            {
                _OrderAllocationBlockItem = _Order.AllocationBlock.Items[AllocationBlockItem];
            }
            catch
            {
                _OrderAllocationBlockItem = null;
            }
            return (_OrderAllocationBlockItem != null);
        }

        /// <summary>
        /// Fills the same _OrderAllocationBlockItem field through the int-keyed lookup, so either
        /// selector overwrites the item chosen by the other.
        /// </summary>
        [Category("Selectors")]
        [DisplayName("Client.Orders.Order.AllocationBlock.Items")]
        [Description("_OrderAllocationBlockItem = _Order.AllocationBlock.Items[AllocationBlockItemID];")]
        public bool SelectOrderAllocationBlockItemByID(int AllocationBlockItemID)
        {
            try
            {
                _OrderAllocationBlockItem = _Order.AllocationBlock.Items[AllocationBlockItemID];
            }
            catch
            {
                _OrderAllocationBlockItem = null;
            }
            return (_OrderAllocationBlockItem != null);
        }
    }
}

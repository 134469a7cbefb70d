/*
 * Selects "current" objects for later calls. Each public method looks up one item in a collection,
 * either on Client or on an object chosen earlier, and stores it in a private field. It returns
 * true only when that field ends up non-null. Any exception in the lookup is caught and turns into
 * null and false: a missing key, a bad position, a null parent or a bad enum name. Child selectors
 * read their parent field, so the parent must be selected first (for example SelectOrderByIndex
 * before SelectOrderFillByID). The trailing private properties use the selected contract or
 * currency to look up account data.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Cryptography;
using TORLAFEN;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.API.Remoting;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.Remoting
{
	public partial class Functions : MarshalByRefObject
	{
		#region
		/// <summary>
		/// The ID is a key into the current order's Fills, not a position. If no order is selected,
		/// reading _Order.Fills throws, the catch sets _OrderFill to null, and the method returns
		/// false.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.Fills"), Description("_OrderFill = _Order.Fills[FillID];")]
		public bool SelectOrderFillByID(int FillID)
		{
			try{_OrderFill = _Order.Fills[FillID];}
			catch{_OrderFill = null;}
			return (_OrderFill != null);
		}
		/// <summary>
		/// The index counts entries in Fills.Values from zero. With three fills, 0 to 2 succeed,
		/// while 3 or -1 throw and return false. A failure also clears whatever fill was selected
		/// before.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.Fills"), Description("_OrderFill = _Order.Fills.Values[FillIndex];")]
		public bool SelectOrderFillByIndex(int FillIndex)
		{
			try{_OrderFill = _Order.Fills.Values[FillIndex];}
			catch{_OrderFill = null;}
			return (_OrderFill != null);
		}
		/// <summary>
		/// A failed lookup overwrites the previously selected state with null rather than keeping
		/// it. Callers must check the result before reading _OrderState.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.States"), Description("_OrderState = _Order.States[StateID];")]
		public bool SelectOrderStateByID(int StateID)
		{
			try{_OrderState = _Order.States[StateID];}
			catch{_OrderState = null;}
			return (_OrderState != null);
		}
		/// <summary>
		/// Same positional rule as the fill index: the position is checked only by the Values
		/// indexer, and an out-of-range value ends in false.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.States"), Description("_OrderState = _Order.States.Values[StateIndex];")]
		public bool SelectOrderStateByIndex(int StateIndex)
		{
			try{_OrderState = _Order.States.Values[StateIndex];}
			catch{_OrderState = null;}
			return (_OrderState != null);
		}
		/// <summary>
		/// Versions are reached through the current _Order, so this returns false until an order
		/// has been selected.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.Versions"), Description("_Version = _Order.Versions[VersionID];")]
		public bool SelectVersionByID(int VersionID)
		{
			try{_Version = _Order.Versions[VersionID];}
			catch{_Version = null;}
			return (_Version != null);
		}
		/// <summary>
		/// Positional counterpart of SelectVersionByID. Version ID and position can differ, so a
		/// caller holding an ID must use the ID overload.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.Versions"), Description("_Version = _Order.Versions.Values[VersionIndex];")]
		public bool SelectVersionByIndex(int VersionIndex)
		{
			try{_Version = _Order.Versions.Values[VersionIndex];}
			catch{_Version = null;}
			return (_Version != null);
		}
		/// <summary>
		/// Commands, like fills, states and versions, hang off _Order, and this selector fails the
		/// same way when no order is selected.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.Commands"), Description("_Command = _Order.Commands[CommandID];")]
		public bool SelectCommandByID(int CommandID)
		{
			try{_Command = _Order.Commands[CommandID];}
			catch{_Command = null;}
			return (_Command != null);
		}
		/// <summary>
		/// Index into Commands.Values. A failure leaves _Command null, not at its earlier value.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders.Order.Commands"), Description("_Command = _Order.Commands.Values[CommandIndex];")]
		public bool SelectCommandByIndex(int CommandIndex)
		{
			try{_Command = _Order.Commands.Values[CommandIndex];}
			catch{_Command = null;}
			return (_Command != null);
		}
		/// <summary>
		/// Orders can only be chosen by position here. Replacing _Order does not reset _OrderFill,
		/// _OrderState, _Version or _Command, so those keep pointing into the previous order until
		/// they are selected again.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Orders"), Description("_Order = Client.Orders.Values[OrderIndex];")]
		public bool SelectOrderByIndex(int OrderIndex)
		{
			try{_Order = Client.Orders.Values[OrderIndex];}
			catch{_Order = null;}
			return (_Order != null);
		}
		/// <summary>
		/// The string goes to the ContractGroups indexer that takes a name. The int overload below
		/// uses the indexer that takes an ID.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.ContractGroups"), Description("_ContractGroup = Client.ContractGroups[ContractGroup];")]
		public bool SelectContractGroup(string ContractGroup)
		{
			try{_ContractGroup = Client.ContractGroups[ContractGroup];}
			catch{_ContractGroup = null;}
			return (_ContractGroup != null);
		}
		/// <summary>
		/// The int is treated as an ID key through the collection's indexer, unlike the ByIndex
		/// variant, which counts positions in Values.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.ContractGroups"), Description("_ContractGroup = Client.ContractGroups[ContractGroupID];")]
		public bool SelectContractGroupByID(int ContractGroupID)
		{
			try{_ContractGroup = Client.ContractGroups[ContractGroupID];}
			catch{_ContractGroup = null;}
			return (_ContractGroup != null);
		}
		[Category("Selectors"), DisplayName("Client.ContractGroups"), Description("_ContractGroup = Client.ContractGroups.Values[ContractGroupIndex];")]
		public bool SelectContractGroupByIndex(int ContractGroupIndex)
		{
			try{_ContractGroup = Client.ContractGroups.Values[ContractGroupIndex];}
			catch{_ContractGroup = null;}
			return (_ContractGroup != null);
		}
		/// <summary>
		/// The symbol becomes _Contract. That field feeds both commission selectors and the
		/// _AvgPosition and _DetailedPositionList lookups below.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Contracts"), Description("_Contract = Client.Contracts[symbol];")]
		public bool SelectContract(string symbol)
		{
			try{_Contract = Client.Contracts[symbol];}
			catch{_Contract = null;}
			return (_Contract != null);
		}
		/// <summary>
		/// Enum.Parse here is case-sensitive and also accepts a numeric string such as "2". A wrong
		/// name throws ArgumentException and a null one throws ArgumentNullException, and the catch
		/// turns either into false. A parsed type that Commissions lacks also ends as false,
		/// whether its indexer throws or returns null.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Contracts.Contract.Commissions"), Description("_ContractCommission = _Contract.Commissions[(TORLAFEN.Data.CommissionType)Enum.Parse(typeof(TORLAFEN.Data.CommissionType),CommissionType)];")]
		public bool SelectContractCommission(string CommissionType)
		{
			try{_ContractCommission = _Contract.Commissions[(TORLAFEN.Data.CommissionType)Enum.Parse(typeof(TORLAFEN.Data.CommissionType),CommissionType)];}
			catch{_ContractCommission = null;}
			return (_ContractCommission != null);
		}
		/// <summary>
		/// Works on _Contract, so a contract must be selected first. Selecting a different contract
		/// later does not clear _ContractCommission.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Contracts.Contract.Commissions"), Description("_ContractCommission = _Contract.Commissions.Values[CommissionIndex];")]
		public bool SelectContractCommissionByIndex(int CommissionIndex)
		{
			try{_ContractCommission = _Contract.Commissions.Values[CommissionIndex];}
			catch{_ContractCommission = null;}
			return (_ContractCommission != null);
		}
		/// <summary>
		/// Selecting by position changes _Contract for the position lookups as well. Any commission
		/// chosen earlier still belongs to the old contract.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Contracts"), Description("_Contract = Client.Contracts.Values[ContractIndex];")]
		public bool SelectContractByIndex(int ContractIndex)
		{
			try{_Contract = Client.Contracts.Values[ContractIndex];}
			catch{_Contract = null;}
			return (_Contract != null);
		}
		/// <summary>
		/// Base contracts are kept separately from _Contract. Selecting one here has no effect on
		/// the position properties.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.BaseContracts"), Description("_BaseContract = Client.BaseContracts[BaseContract];")]
		public bool SelectBaseContract(string BaseContract)
		{
			try{_BaseContract = Client.BaseContracts[BaseContract];}
			catch{_BaseContract = null;}
			return (_BaseContract != null);
		}
		/// <summary>
		/// Same parsing and failure rules as SelectContractCommission, but applied to
		/// _BaseContract. One of the base contract selectors must therefore succeed first.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.BaseContracts.BaseContract.Commissions"), Description("_BaseContractCommission = _BaseContract.Commissions[(TORLAFEN.Data.CommissionType)Enum.Parse(typeof(TORLAFEN.Data.CommissionType),CommissionType)];")]
		public bool SelectBaseContractCommission(string CommissionType)
		{
			try{_BaseContractCommission = _BaseContract.Commissions[(TORLAFEN.Data.CommissionType)Enum.Parse(typeof(TORLAFEN.Data.CommissionType),CommissionType)];}
			catch{_BaseContractCommission = null;}
			return (_BaseContractCommission != null);
		}
		/// <summary>
		/// Positional lookup in the base contract's Commissions.Values. A null _BaseContract or a
		/// bad index returns false.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.BaseContracts.BaseContract.Commissions"), Description("_BaseContractCommission = _BaseContract.Commissions.Values[CommissionIndex];")]
		public bool SelectBaseContractCommissionByIndex(int CommissionIndex)
		{
			try{_BaseContractCommission = _BaseContract.Commissions.Values[CommissionIndex];}
			catch{_BaseContractCommission = null;}
			return (_BaseContractCommission != null);
		}
		[Category("Selectors"), DisplayName("Client.BaseContracts"), Description("_BaseContract = Client.BaseContracts.Values[BaseContractIndex];")]
		public bool SelectBaseContractByIndex(int BaseContractIndex)
		{
			try{_BaseContract = Client.BaseContracts.Values[BaseContractIndex];}
			catch{_BaseContract = null;}
			return (_BaseContract != null);
		}
		/// <summary>
		/// Exchanges, like currencies, users, channels, traders, pit groups and clearing houses
		/// below, offer three ways to select: by name key, by int ID key, or by position in Values.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Exchanges"), Description("_Exchange = Client.Exchanges[Exchange];")]
		public bool SelectExchange(string Exchange)
		{
			try{_Exchange = Client.Exchanges[Exchange];}
			catch{_Exchange = null;}
			return (_Exchange != null);
		}
		/// <summary>
		/// The int is passed to the Exchanges indexer as an ID. It is not a position.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Exchanges"), Description("_Exchange = Client.Exchanges[ExchangeID];")]
		public bool SelectExchangeByID(int ExchangeID)
		{
			try{_Exchange = Client.Exchanges[ExchangeID];}
			catch{_Exchange = null;}
			return (_Exchange != null);
		}
		[Category("Selectors"), DisplayName("Client.Exchanges"), Description("_Exchange = Client.Exchanges.Values[ExchangeIndex];")]
		public bool SelectExchangeByIndex(int ExchangeIndex)
		{
			try{_Exchange = Client.Exchanges.Values[ExchangeIndex];}
			catch{_Exchange = null;}
			return (_Exchange != null);
		}
		/// <summary>
		/// _Currency set here is the key that _Balance uses. Selecting a currency therefore also
		/// changes which balance that property returns.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Currencies"), Description("_Currency = Client.Currencies[Currency];")]
		public bool SelectCurrency(string Currency)
		{
			try{_Currency = Client.Currencies[Currency];}
			catch{_Currency = null;}
			return (_Currency != null);
		}
		[Category("Selectors"), DisplayName("Client.Currencies"), Description("_Currency = Client.Currencies[CurrencyID];")]
		public bool SelectCurrencyByID(int CurrencyID)
		{
			try{_Currency = Client.Currencies[CurrencyID];}
			catch{_Currency = null;}
			return (_Currency != null);
		}
		[Category("Selectors"), DisplayName("Client.Currencies"), Description("_Currency = Client.Currencies.Values[CurrencyIndex];")]
		public bool SelectCurrencyByIndex(int CurrencyIndex)
		{
			try{_Currency = Client.Currencies.Values[CurrencyIndex];}
			catch{_Currency = null;}
			return (_Currency != null);
		}
		/// <summary>
		/// A user name that is not found gives false and clears the previous _User.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Users"), Description("_User = Client.Users[User];")]
		public bool SelectUser(string User)
		{
			try{_User = Client.Users[User];}
			catch{_User = null;}
			return (_User != null);
		}
		[Category("Selectors"), DisplayName("Client.Users"), Description("_User = Client.Users[UserID];")]
		public bool SelectUserByID(int UserID)
		{
			try{_User = Client.Users[UserID];}
			catch{_User = null;}
			return (_User != null);
		}
		[Category("Selectors"), DisplayName("Client.Users"), Description("_User = Client.Users.Values[UserIndex];")]
		public bool SelectUserByIndex(int UserIndex)
		{
			try{_User = Client.Users.Values[UserIndex];}
			catch{_User = null;}
			return (_User != null);
		}
		/// <summary>
		/// Channel lookups follow the same name, ID and position pattern. A failure always leaves
		/// _Channel null.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Channels"), Description("_Channel = Client.Channels[Channel];")]
		public bool SelectChannel(string Channel)
		{
			try{_Channel = Client.Channels[Channel];}
			catch{_Channel = null;}
			return (_Channel != null);
		}
		[Category("Selectors"), DisplayName("Client.Channels"), Description("_Channel = Client.Channels[ChannelID];")]
		public bool SelectChannelByID(int ChannelID)
		{
			try{_Channel = Client.Channels[ChannelID];}
			catch{_Channel = null;}
			return (_Channel != null);
		}
		[Category("Selectors"), DisplayName("Client.Channels"), Description("_Channel = Client.Channels.Values[ChannelIndex];")]
		public bool SelectChannelByIndex(int ChannelIndex)
		{
			try{_Channel = Client.Channels.Values[ChannelIndex];}
			catch{_Channel = null;}
			return (_Channel != null);
		}
		/// <summary>
		/// Trader lookup by name. The ID and position overloads follow.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Traders"), Description("_Trader = Client.Traders[Trader];")]
		public bool SelectTrader(string Trader)
		{
			try{_Trader = Client.Traders[Trader];}
			catch{_Trader = null;}
			return (_Trader != null);
		}		
		[Category("Selectors"), DisplayName("Client.Traders"), Description("_Trader = Client.Traders[TraderID];")]
		public bool SelectTraderByID(int TraderID)
		{
			try{_Trader = Client.Traders[TraderID];}
			catch{_Trader = null;}
			return (_Trader != null);
		}
		[Category("Selectors"), DisplayName("Client.Traders"), Description("_Trader = Client.Traders.Values[TraderIndex];")]
		public bool SelectTraderByIndex(int TraderIndex)
		{
			try{_Trader = Client.Traders.Values[TraderIndex];}
			catch{_Trader = null;}
			return (_Trader != null);
		}
		/// <summary>
		/// Pit groups use the same three selection forms.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.PitGroups"), Description("_PitGroup = Client.PitGroups[PitGroup];")]
		public bool SelectPitGroup(string PitGroup)
		{
			try{_PitGroup = Client.PitGroups[PitGroup];}
			catch{_PitGroup = null;}
			return (_PitGroup != null);
		}
		[Category("Selectors"), DisplayName("Client.PitGroups"), Description("_PitGroup = Client.PitGroups[PitGroupID];")]
		public bool SelectPitGroupByID(int PitGroupID)
		{
			try{_PitGroup = Client.PitGroups[PitGroupID];}
			catch{_PitGroup = null;}
			return (_PitGroup != null);
		}
		[Category("Selectors"), DisplayName("Client.PitGroups"), Description("_PitGroup = Client.PitGroups.Values[PitGroupIndex];")]
		public bool SelectPitGroupByIndex(int PitGroupIndex)
		{
			try{_PitGroup = Client.PitGroups.Values[PitGroupIndex];}
			catch{_PitGroup = null;}
			return (_PitGroup != null);
		}
		/// <summary>
		/// Clearing houses by name. A missing name yields false.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.ClearingHouses"), Description("_ClearingHouse = Client.ClearingHouses[ClearingHouse];")]
		public bool SelectClearingHouse(string ClearingHouse)
		{
			try{_ClearingHouse = Client.ClearingHouses[ClearingHouse];}
			catch{_ClearingHouse = null;}
			return (_ClearingHouse != null);
		}
		[Category("Selectors"), DisplayName("Client.ClearingHouses"), Description("_ClearingHouse = Client.ClearingHouses[ClearingHouseID];")]
		public bool SelectClearingHouseByID(int ClearingHouseID)
		{
			try{_ClearingHouse = Client.ClearingHouses[ClearingHouseID];}
			catch{_ClearingHouse = null;}
			return (_ClearingHouse != null);
		}		
		[Category("Selectors"), DisplayName("Client.ClearingHouses"), Description("_ClearingHouse = Client.ClearingHouses.Values[ClearingHouseIndex];")]
		public bool SelectClearingHouseByIndex(int ClearingHouseIndex)
		{
			try{_ClearingHouse = Client.ClearingHouses.Values[ClearingHouseIndex];}
			catch{_ClearingHouse = null;}
			return (_ClearingHouse != null);
		}	
		/// <summary>
		/// News messages are selected only by message ID, used as a key into Client.News.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.News"), Description("_New = Client.News[NewsMessageID];")]
		public bool SelectNewByID(int NewsMessageID)
		{
			try{_New = Client.News[NewsMessageID];}
			catch{_New = null;}
			return (_New != null);
		}			
		/// <summary>
		/// Chat messages, like news, are selected only by ID. There is no positional variant here.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Chat"), Description("_Chat = Client.Chat[ChatMessageID];")]
		public bool SelectChatByID(int ChatMessageID)
		{
			try{_Chat = Client.Chat[ChatMessageID];}
			catch{_Chat = null;}
			return (_Chat != null);
		}			
		/// <summary>
		/// Subscriptions are selected by ID key or by position, with the same catch-to-false
		/// behaviour.
		/// </summary>
		[Category("Selectors"), DisplayName("Client.Subscriptions"), Description("_Subscription = Client.Subscriptions[SubscriptionID];")]
		public bool SelectSubscriptionByID(int SubscriptionID)
		{
			try{_Subscription = Client.Subscriptions[SubscriptionID];}
			catch{_Subscription = null;}
			return (_Subscription != null);
		}
		[Category("Selectors"), DisplayName("Client.Subscriptions"), Description("_Subscription = Client.Subscriptions.Values[SubscriptionIndex];")]
		public bool SelectSubscriptionByIndex(int SubscriptionIndex)
		{
			try{_Subscription = Client.Subscriptions.Values[SubscriptionIndex];}
			catch{_Subscription = null;}
			return (_Subscription != null);
		}
		#region
		/// <summary>
		/// Returns null unless the connection is up and a contract is selected. Otherwise it looks
		/// up AvgPositions in _Account using the contract object itself as the key. Unlike the
		/// selectors, it has no try/catch, so a failing lookup throws to the caller.
		/// </summary>
		private Position _AvgPosition
		{
			get
			{
				return this.Connected && _Contract != null ? _Account.AvgPositions[_Contract] : null;
			}
		}
		/// <summary>
		/// Same guards as _AvgPosition, but reads the DetailedPositions list for _Contract. It
		/// follows whichever contract was last selected successfully.
		/// </summary>
		private PositionList _DetailedPositionList
		{
			get
			{
				return this.Connected && _Contract != null ? _Account.DetailedPositions[_Contract] : null;
			}
		}
		/// <summary>
		/// Gives the account balance for the selected currency. With no connection or no _Currency,
		/// it returns null rather than throwing.
		/// </summary>
		private Balance _Balance
		{
			get
			{
				return this.Connected && _Currency != null ? _Account.Balances[_Currency] : null;
			}
		}
		#endregion
		#endregion
	}
}

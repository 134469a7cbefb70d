/*
 * Exposes getters that each copy one value out of an account, balance, detailed position, order,
 * allocation block item or order fill held in the instance fields of the partial Functions class,
 * which callers can reach through .NET remoting because the class derives from MarshalByRefObject.
 * Each getter tests Connected and then the objects leading to its value, and returns 0, false,
 * null or a default DateTime when any test fails. Which object is read depends on what the
 * underscore fields reference at the moment of the call, and none of these getters changes them.
 * Members such as Side, Type or CurrentState are passed back as text through ToString. Separate
 * calls are separate reads, so values read one after another can come from different states of the
 * same fields.
 */
using System;
using System.ComponentModel;
using TORLAFEN.API;
using TORLAFEN.API.Remoting;
using TORLAFEN.API.Bases;

namespace TORLAFEN.API.Remoting
{
	public partial class Functions : System.MarshalByRefObject
	{
		/// <summary>
		/// Category, DisplayName and Description are System.ComponentModel metadata that tools such
		/// as a property grid use to group and label members. Every getter here sits in the
		/// "Getters" category, and its DisplayName spells the object path from Client down to the
		/// member it reads. With Connected false or no position in _DetailedPosition this returns
		/// 0, which a caller cannot tell apart from a position that really has no open commissions.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. OpenCommissions"), Description(@"return _DetailedPosition.OpenCommissions;")]
		public double DetailedPositionOpenCommissions()
		{
			// Connected is tested before the field, so a position still left in _DetailedPosition
			// is not read once the connection is down.
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.OpenCommissions : 0;
		}


		#region user programming start (DetailedPosition^DetailedPositions^AccountList)
		/// <summary>
		/// The Currency-prefixed margin getters and the plain ones read separate members of the
		/// same position, and each pair falls back to 0 on its own tests.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. CurrencyMaintenanceMargin"), Description(@"return _DetailedPosition.CurrencyMaintenanceMargin;")]
		public double DetailedPositionCurrencyMaintenanceMargin()
		{
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.CurrencyMaintenanceMargin : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. MaintenanceMargin"), Description(@"return _DetailedPosition.MaintenanceMargin;")]
		public double DetailedPositionMaintenanceMargin()
		{
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.MaintenanceMargin : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. CurrencyInitialMargin"), Description(@"return _DetailedPosition.CurrencyInitialMargin;")]
		public double DetailedPositionCurrencyInitialMargin()
		{
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.CurrencyInitialMargin : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. InitialMargin"), Description(@"return _DetailedPosition.InitialMargin;")]
		public double DetailedPositionInitialMargin()
		{
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.InitialMargin : 0;
		}

		/// <summary>
		/// String getters use null as their fallback, so a null result means either no connection,
		/// no position, or a position whose symbol is itself null.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. DisplayContractSymbol"), Description(@"return _DetailedPosition.DisplayContractSymbol;")]
		public string DetailedPositionDisplayContractSymbol()
		{
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.DisplayContractSymbol : null;
		}

		/// <summary>
		/// Returns the Symbol of PositionContract, not the contract object. The extra
		/// PositionContract test means a position without a contract yields null instead of
		/// dereferencing a null reference.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position.PositionContract. Symbol"), Description(@"return _DetailedPosition.PositionContract.Symbol;")]
		public string DetailedPositionPositionContract()
		{
			return (Connected && (_DetailedPosition != null) && (_DetailedPosition.PositionContract != null)) ? _DetailedPosition.PositionContract.Symbol : null;
		}

		/// <summary>
		/// Reads Symbol from the position's ID object and guards ID the same way PositionContract
		/// is guarded above.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position.ID. Symbol"), Description(@"return _DetailedPosition.ID.Symbol;")]
		public string DetailedPositionID()
		{
			return (Connected && (_DetailedPosition != null) && (_DetailedPosition.ID != null)) ? _DetailedPosition.ID.Symbol : null;
		}

		/// <summary>
		/// new DateTime() is DateTime.MinValue. A caller should treat that value as "no timestamp"
		/// rather than as a real cut-off.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList.Position. CutOff"), Description(@"return _DetailedPosition.CutOff;")]
		public DateTime DetailedPositionCutOff()
		{
			return (Connected && (_DetailedPosition != null)) ? _DetailedPosition.CutOff : new DateTime();
		}

		/// <summary>
		/// Counts _DetailedPositionList, the list field itself, whereas DetailedPositionsCount
		/// below counts the DetailedPositions member of _Account. The two can differ when the
		/// fields reference unrelated objects.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions.PositionList. Count"), Description(@"return _DetailedPositionList.Count;")]
		public int DetailedPositionCount()
		{
			return (Connected && (_DetailedPositionList != null)) ? _DetailedPositionList.Count : 0;
		}

		/// <summary>
		/// Needs both _Account and its DetailedPositions collection. For example, with an account
		/// whose DetailedPositions is null, the result is 0 rather than an exception.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.DetailedPositions. Count"), Description(@"return _Account.DetailedPositions.Count;")]
		public int DetailedPositionsCount()
		{
			return (Connected && (_Account != null) && (_Account.DetailedPositions != null)) ? _Account.DetailedPositions.Count : 0;
		}

		/// <summary>
		/// Returns the trader's Name through _Account. A missing account and an account without a
		/// trader both give null.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Trader. Name"), Description(@"return _Account.Trader.Name;")]
		public string AccountTrader()
		{
			return (Connected && (_Account != null) && (_Account.Trader != null)) ? _Account.Trader.Name : null;
		}

		/// <summary>
		/// The Balance getters read the _Balance field directly and never test _Account. They can
		/// therefore return values while _Account is null, as long as a balance is referenced.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance.Currency. Name"), Description(@"return _Balance.Currency.Name;")]
		public string BalanceCurrency()
		{
			return (Connected && (_Balance != null) && (_Balance.Currency != null)) ? _Balance.Currency.Name : null;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance. RealizedPnL"), Description(@"return _Balance.RealizedPnL;")]
		public double BalanceRealizedPnL()
		{
			// Each PnL getter falls back to 0 independently, so a loss, a zero result and an
			// absent balance are distinguished only by checking BalanceID or BalancesCount first.
			return (Connected && (_Balance != null)) ? _Balance.RealizedPnL : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance. OpenPnL"), Description(@"return _Balance.OpenPnL;")]
		public double BalanceOpenPnL()
		{
			return (Connected && (_Balance != null)) ? _Balance.OpenPnL : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance. SettlePnL"), Description(@"return _Balance.SettlePnL;")]
		public double BalanceSettlePnL()
		{
			return (Connected && (_Balance != null)) ? _Balance.SettlePnL : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance. NetLiquidatingValue"), Description(@"return _Balance.NetLiquidatingValue;")]
		public double BalanceNetLiquidatingValue()
		{
			return (Connected && (_Balance != null)) ? _Balance.NetLiquidatingValue : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance. MaintenanceMargin"), Description(@"return _Balance.MaintenanceMargin;")]
		public double BalanceMaintenanceMargin()
		{
			return (Connected && (_Balance != null)) ? _Balance.MaintenanceMargin : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance. InitialMargin"), Description(@"return _Balance.InitialMargin;")]
		public double BalanceInitialMargin()
		{
			return (Connected && (_Balance != null)) ? _Balance.InitialMargin : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances.Balance.ID. Name"), Description(@"return _Balance.ID.Name;")]
		public string BalanceID()
		{
			return (Connected && (_Balance != null) && (_Balance.ID != null)) ? _Balance.ID.Name : null;
		}

		/// <summary>
		/// Counts the Balances collection of _Account. This says nothing about whether _Balance is
		/// set, since that field is read separately.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.Balances. Count"), Description(@"return _Account.Balances.Count;")]
		public int BalancesCount()
		{
			return (Connected && (_Account != null) && (_Account.Balances != null)) ? _Account.Balances.Count : 0;
		}

		/// <summary>
		/// Walks four links: Connected, _Account, TotalBalance and Currency. For example, an
		/// account with TotalBalance null returns null here, and the numeric TotalBalance getters
		/// below return 0 for the same account.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance.Currency. Name"), Description(@"return _Account.TotalBalance.Currency.Name;")]
		public string TotalBalanceCurrency()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null) && (_Account.TotalBalance.Currency != null)) ? _Account.TotalBalance.Currency.Name : null;
		}

		/// <summary>
		/// The TotalBalance getters mirror the Balance getters but go through _Account.TotalBalance
		/// instead of the _Balance field.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance. RealizedPnL"), Description(@"return _Account.TotalBalance.RealizedPnL;")]
		public double TotalBalanceRealizedPnL()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null)) ? _Account.TotalBalance.RealizedPnL : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance. OpenPnL"), Description(@"return _Account.TotalBalance.OpenPnL;")]
		public double TotalBalanceOpenPnL()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null)) ? _Account.TotalBalance.OpenPnL : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance. SettlePnL"), Description(@"return _Account.TotalBalance.SettlePnL;")]
		public double TotalBalanceSettlePnL()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null)) ? _Account.TotalBalance.SettlePnL : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance. NetLiquidatingValue"), Description(@"return _Account.TotalBalance.NetLiquidatingValue;")]
		public double TotalBalanceNetLiquidatingValue()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null)) ? _Account.TotalBalance.NetLiquidatingValue : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance. MaintenanceMargin"), Description(@"return _Account.TotalBalance.MaintenanceMargin;")]
		public double TotalBalanceMaintenanceMargin()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null)) ? _Account.TotalBalance.MaintenanceMargin : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance. InitialMargin"), Description(@"return _Account.TotalBalance.InitialMargin;")]
		public double TotalBalanceInitialMargin()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null)) ? _Account.TotalBalance.InitialMargin : 0;
		}

		/// <summary>
		/// Returns the Name of the total balance's ID object, guarded like Currency above.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account.TotalBalance.ID. Name"), Description(@"return _Account.TotalBalance.ID.Name;")]
		public string TotalBalanceID()
		{
			return (Connected && (_Account != null) && (_Account.TotalBalance != null) && (_Account.TotalBalance.ID != null)) ? _Account.TotalBalance.ID.Name : null;
		}

		[Category("Getters"), DisplayName(@"Client.Accounts.Account. Name"), Description(@"return _Account.Name;")]
		public string AccountName()
		{
			return (Connected && (_Account != null)) ? _Account.Name : null;
		}

		/// <summary>
		/// An int ID falls back to 0, so 0 should not be taken as a real account ID without first
		/// checking AccountName or AccountsCount.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts.Account. ID"), Description(@"return _Account.ID;")]
		public int AccountID()
		{
			return (Connected && (_Account != null)) ? _Account.ID : 0;
		}

		/// <summary>
		/// This is the one getter in the file that tests Client for null before using it. It
		/// reports 0 when disconnected, without a client, or when the client has no Accounts
		/// collection.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Accounts. Count"), Description(@"return Client.Accounts.Count;")]
		public int AccountsCount()
		{
			return (Connected && (Client != null) && (Client.Accounts != null)) ? Client.Accounts.Count : 0;
		}
		#endregion user programming end (DetailedPosition^DetailedPositions^AccountList)


		#region user programming start (Order; readonly)
		/// <summary>
		/// The order getters read the _Order field. The Spec string of the order's Account is null
		/// when there is no order or the order has no account.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Account. Spec"), Description(@"return _Order.Account.Spec;")]
		public string OrderAccount()
		{
			return (Connected && (_Order != null) && (_Order.Account != null)) ? _Order.Account.Spec : null;
		}

		/// <summary>
		/// Side is returned as its ToString text so the caller receives a string. A null result
		/// comes from the fallback branch: disconnected or no order.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. Side"), Description(@"return _Order.Side;")]
		public string OrderSide()
		{
			return (Connected && (_Order != null)) ? _Order.Side.ToString() : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Contract. Symbol"), Description(@"return _Order.Contract.Symbol;")]
		public string OrderContract()
		{
			return (Connected && (_Order != null) && (_Order.Contract != null)) ? _Order.Contract.Symbol : null;
		}

		/// <summary>
		/// Falls back to DateTime.MinValue, like the other timestamp getters in this file.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. Timestamp"), Description(@"return _Order.Timestamp;")]
		public DateTime OrderTimestamp()
		{
			return (Connected && (_Order != null)) ? _Order.Timestamp : new DateTime();
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order. Comments"), Description(@"return _Order.Comments;")]
		public string OrderComments()
		{
			return (Connected && (_Order != null)) ? _Order.Comments : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Trader. Name"), Description(@"return _Order.Trader.Name;")]
		public string OrderTrader()
		{
			return (Connected && (_Order != null) && (_Order.Trader != null)) ? _Order.Trader.Name : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Group. Name"), Description(@"return _Order.Group.Name;")]
		public string OrderGroup()
		{
			return (Connected && (_Order != null) && (_Order.Group != null)) ? _Order.Group.Name : null;
		}

		/// <summary>
		/// Converts the allocation block's Rule to text. It needs an order with an AllocationBlock;
		/// otherwise the result is null.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock. Rule"), Description(@"return _Order.AllocationBlock.Rule;")]
		public string OrderAllocationBlockRule()
		{
			return (Connected && (_Order != null) && (_Order.AllocationBlock != null)) ? _Order.AllocationBlock.Rule.ToString() : null;
		}

		/// <summary>
		/// The allocation item getters read _OrderAllocationBlockItem directly and never consult
		/// _Order. Their results follow whatever item that field references, regardless of which
		/// order is in _Order.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items.AllocationBlockItem. Lots"), Description(@"return _OrderAllocationBlockItem.Lots;")]
		public int OrderAllocationBlockItemLots()
		{
			return (Connected && (_OrderAllocationBlockItem != null)) ? _OrderAllocationBlockItem.Lots : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items.AllocationBlockItem.Account. Spec"), Description(@"return _OrderAllocationBlockItem.Account.Spec;")]
		public string OrderAllocationBlockItemAccount()
		{
			return (Connected && (_OrderAllocationBlockItem != null) && (_OrderAllocationBlockItem.Account != null)) ? _OrderAllocationBlockItem.Account.Spec : null;
		}

		/// <summary>
		/// Returns false both for an item whose Valid is false and when no item is referenced or
		/// the connection is down.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items.AllocationBlockItem. Valid"), Description(@"return _OrderAllocationBlockItem.Valid;")]
		public bool IsOrderAllocationBlockItemValid()
		{
			return (Connected && (_OrderAllocationBlockItem != null)) ? _OrderAllocationBlockItem.Valid : false;
		}

		/// <summary>
		/// The fallback is 0, so a 0 result on its own does not prove that an item with Index 0
		/// exists.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items.AllocationBlockItem. Index"), Description(@"return _OrderAllocationBlockItem.Index;")]
		public int OrderAllocationBlockItemIndex()
		{
			return (Connected && (_OrderAllocationBlockItem != null)) ? _OrderAllocationBlockItem.Index : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items.AllocationBlockItem. Name"), Description(@"return _OrderAllocationBlockItem.Name;")]
		public string OrderAllocationBlockItem()
		{
			return (Connected && (_OrderAllocationBlockItem != null)) ? _OrderAllocationBlockItem.Name : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items.AllocationBlockItem. ID"), Description(@"return _OrderAllocationBlockItem.ID;")]
		public int OrderAllocationBlockItemID()
		{
			return (Connected && (_OrderAllocationBlockItem != null)) ? _OrderAllocationBlockItem.ID : 0;
		}

		/// <summary>
		/// Counts the items of the current order's allocation block and needs _Order,
		/// AllocationBlock and Items all present; any missing link gives 0.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock.Items. Count"), Description(@"return _Order.AllocationBlock.Items.Count;")]
		public int OrderAllocationBlockItemsCount()
		{
			return (Connected && (_Order != null) && (_Order.AllocationBlock != null) && (_Order.AllocationBlock.Items != null)) ? _Order.AllocationBlock.Items.Count : 0;
		}

		/// <summary>
		/// Returns false when the order has no allocation block, the same result as a block whose
		/// Valid is false.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock. Valid"), Description(@"return _Order.AllocationBlock.Valid;")]
		public bool IsOrderAllocationBlockValid()
		{
			return (Connected && (_Order != null) && (_Order.AllocationBlock != null)) ? _Order.AllocationBlock.Valid : false;
		}

		/// <summary>
		/// TotalLots is read as a member of the block, not computed here from the items' Lots
		/// values.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock. TotalLots"), Description(@"return _Order.AllocationBlock.TotalLots;")]
		public int OrderAllocationBlockTotalLots()
		{
			return (Connected && (_Order != null) && (_Order.AllocationBlock != null)) ? _Order.AllocationBlock.TotalLots : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock. Name"), Description(@"return _Order.AllocationBlock.Name;")]
		public string OrderAllocationBlockName()
		{
			return (Connected && (_Order != null) && (_Order.AllocationBlock != null)) ? _Order.AllocationBlock.Name : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.AllocationBlock. ID"), Description(@"return _Order.AllocationBlock.ID;")]
		public int OrderAllocationBlockID()
		{
			return (Connected && (_Order != null) && (_Order.AllocationBlock != null)) ? _Order.AllocationBlock.ID : 0;
		}

		/// <summary>
		/// Returns false when there is no order, so false alone does not mean a writable order
		/// exists.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. ReadOnly"), Description(@"return _Order.ReadOnly;")]
		public bool IsOrderReadOnly()
		{
			return (Connected && (_Order != null)) ? _Order.ReadOnly : false;
		}

		/// <summary>
		/// Reads the order's own CurrentState member. CurrentOrderState below reads
		/// States.Current.OrderState instead, and the two getters have different null tests.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. CurrentState"), Description(@"return _Order.CurrentState;")]
		public string OrderCurrentState()
		{
			return (Connected && (_Order != null)) ? _Order.CurrentState.ToString() : null;
		}

		/// <summary>
		/// A ticket number of 0 is also the fallback for a disconnected client or a missing order.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. TicketNumber"), Description(@"return _Order.TicketNumber;")]
		public int OrderTicketNumber()
		{
			return (Connected && (_Order != null)) ? _Order.TicketNumber : 0;
		}
		#endregion user programming end (Order; readonly)


		#region user programming start (Order^OrderList)
		/// <summary>
		/// Reads the order's Quantity member. Filled amounts come from the Fills getters below,
		/// which need the Fills collection as well.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. Quantity"), Description(@"return _Order.Quantity;")]
		public int OrderQuantity()
		{
			return (Connected && (_Order != null)) ? _Order.Quantity : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order. Type"), Description(@"return _Order.Type;")]
		public string OrderType()
		{
			return (Connected && (_Order != null)) ? _Order.Type.ToString() : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order. Price"), Description(@"return _Order.Price;")]
		public double OrderPrice()
		{
			return (Connected && (_Order != null)) ? _Order.Price : 0;
		}

		/// <summary>
		/// Price2 is a separate member from Price, and both fall back to 0 independently.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. Price2"), Description(@"return _Order.Price2;")]
		public double OrderPrice2()
		{
			return (Connected && (_Order != null)) ? _Order.Price2 : 0;
		}

		/// <summary>
		/// Flags is returned as its ToString text, and null only through the fallback branch.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order. Flags"), Description(@"return _Order.Flags;")]
		public string OrderFlags()
		{
			return (Connected && (_Order != null)) ? _Order.Flags.ToString() : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order. TypePriceString"), Description(@"return _Order.TypePriceString;")]
		public string OrderTypePriceString()
		{
			return (Connected && (_Order != null)) ? _Order.TypePriceString : null;
		}

		/// <summary>
		/// AvgPrice is read from the Fills collection of the order. For example, an order with no
		/// Fills collection returns 0, the same value as a collection whose average is 0.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills. AvgPrice"), Description(@"return _Order.Fills.AvgPrice;")]
		public double OrderFillsAvgPrice()
		{
			return (Connected && (_Order != null) && (_Order.Fills != null)) ? _Order.Fills.AvgPrice : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills. TotalQuantity"), Description(@"return _Order.Fills.TotalQuantity;")]
		public int OrderFillsTotalQuantity()
		{
			return (Connected && (_Order != null) && (_Order.Fills != null)) ? _Order.Fills.TotalQuantity : 0;
		}

		/// <summary>
		/// The fill getters read _OrderFill directly, without going through _Order. They describe
		/// whichever fill that field references.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Quantity"), Description(@"return _OrderFill.Quantity;")]
		public int OrderFillQuantity()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Quantity : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Price"), Description(@"return _OrderFill.Price;")]
		public double OrderFillPrice()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Price : 0;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Comments"), Description(@"return _OrderFill.Comments;")]
		public string OrderFillComments()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Comments : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Timestamp"), Description(@"return _OrderFill.Timestamp;")]
		public DateTime OrderFillTimestamp()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Timestamp : new DateTime();
		}

		/// <summary>
		/// Returns false for an inactive fill as well as for no fill or no connection.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Active"), Description(@"return _OrderFill.Active;")]
		public bool IsOrderFillActive()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Active : false;
		}
		
		/// <summary>
		/// The commission of a single fill falls back to 0 when no fill is referenced.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Commission"), Description(@"return _OrderFill.Commission;")]
		public double OrderFillCommission()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Commission : 0;
		}

		/// <summary>
		/// The fill's Type is returned as text, in the same way as the order's Type.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. Type"), Description(@"return _OrderFill.Type;")]
		public string OrderFillType()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.Type.ToString() : null;
		}

		/// <summary>
		/// Returns the Symbol of the fill's Contract, with null when the fill has no contract.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill.Contract. Symbol"), Description(@"return _OrderFill.Contract.Symbol;")]
		public string OrderFillContract()
		{
			return (Connected && (_OrderFill != null) && (_OrderFill.Contract != null)) ? _OrderFill.Contract.Symbol : null;
		}

		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills.Fill. ID"), Description(@"return _OrderFill.ID;")]
		public int OrderFillID()
		{
			return (Connected && (_OrderFill != null)) ? _OrderFill.ID : 0;
		}

		/// <summary>
		/// Counts entries in the order's Fills collection, whereas OrderFillsTotalQuantity reads a
		/// separate TotalQuantity member of the same collection.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.Fills. Count"), Description(@"return _Order.Fills.Count;")]
		public int OrderFillsCount()
		{
			return (Connected && (_Order != null) && (_Order.Fills != null)) ? _Order.Fills.Count : 0;
		}

		/// <summary>
		/// Walks _Order, States and States.Current before reading OrderState, so an order without a
		/// current state entry gives null rather than an exception.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.States.Current. OrderState"), Description(@"return _Order.States.Current.OrderState;")]
		public string CurrentOrderState()
		{
			return (Connected && (_Order != null) && (_Order.States != null) && (_Order.States.Current != null)) ? _Order.States.Current.OrderState.ToString() : null;
		}
		/// <summary>
		/// Uses the same four tests as CurrentOrderState and falls back to DateTime.MinValue.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.States.Current. Timestamp"), Description(@"return _Order.States.Current.Timestamp;")]
		public DateTime CurrentTimestamp()
		{
			return (Connected && (_Order != null) && (_Order.States != null) && (_Order.States.Current != null)) ? _Order.States.Current.Timestamp : new DateTime();
		}
		/// <summary>
		/// Reads the comments stored on the current state entry, which are separate from the
		/// order's own Comments returned by OrderComments.
		/// </summary>
		[Category("Getters"), DisplayName(@"Client.Orders.Order.States.Current. Comments"), Description(@"return _Order.States.Current.Comments;")]
		public string CurrentComments()
		{
			return (Connected && (_Order != null) && (_Order.States != null) && (_Order.States.Current != null)) ? _Order.States.Current.Comments : null;
		}
		#endregion user programming end (Order^OrderList)
	}
}

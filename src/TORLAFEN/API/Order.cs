using System;
using TORLAFEN.API.Bases;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>
	/// An order of the session: its identity from the server and its versions, commands, states and
	/// fills. Its terms are those of the current version.
	/// </summary>
	public partial class Order : IDObject<int>
	{
		internal Data.Order data;

		internal Order(Data.Order data, Account account, Contract contract)
		{
			this.data = data;
			Account = account;
			Contract = contract;
		}

		/// <summary>Negative (the client's own) until the server confirms the order.</summary>
		public override int ID => data.ID;
		public Account Account { get; }
		public Contract Contract { get; }
		public Data.OrderSide Side => data.Side;
		public DateTime Timestamp => data.Timestamp;
		public int TicketNumber
		{
			get
			{
				int number;
				int.TryParse(data.TicketNumber, out number);
				return number;
			}
		}

		public VersionList Versions { get; } = new VersionList();
		public CommandList Commands { get; } = new CommandList();
		public StateList States { get; } = new StateList();
		public FillList Fills { get; } = new FillList();

		public Data.ExtendedData ExtData { get; internal set; }
		/// <summary>The main order this one is linked to (sent when the main one fills).</summary>
		public Order Parent { get; internal set; }
		/// <summary>The first order linked to this one.</summary>
		public Order Linked { get; internal set; }
		/// <summary>The order cancelled when this one fills, and the other way round.</summary>
		public Order OCO { get; internal set; }
		/// <summary>The block the order is for (placed in the block's wash account), or null.</summary>
		public AllocationBlock AllocationBlock { get; internal set; }
		/// <summary>The block order this one takes an account's share of, or null.</summary>
		public Order ABParent { get; internal set; }
		/// <summary>The orders of the block's accounts (a block order's only), or null.</summary>
		public OrderList ABChildren { get; internal set; }

		public int Quantity => Versions.Current.Quantity;
		public Data.OrderType Type => Versions.Current.Type;
		public double Price => Versions.Current.Price;
		public double Price2 => Versions.Current.Price2;
		public Data.OrderFlags Flags => Versions.Current.Flags;
		public string Comments => Versions.Current.Comments;
		public Data.TradingSession TradingSession => Versions.Current.TradingSession;
		public string TypePriceString => Versions.Current.GetTypePriceString();

		public Data.OrderState CurrentState
		{
			get
			{
				var state = States.Current;
				return state != null ? state.OrderState : Data.OrderState.Initiated;
			}
		}

		/// <summary>The states from Filled on are the ones an order ends in.</summary>
		public bool IsFinalState => CurrentState >= Data.OrderState.Filled;
		public bool IsFilled => Fills.TotalQuantity >= Quantity;
		public bool IsBuySide => Side.IsBuySide();
		public bool IsMarketOrder => OrderDraft.GetPriceCount(Type) == 0;
		public bool IsIceberg => ExtData is IcebergData;
		public bool IsTrailingStop => ExtData is TrailingStopData || ExtData is EquityTrailingStopData;
		public bool IsVolumeBasedStop => ExtData is VolumeBasedStopData;

		public override string ToString()
		{
			return string.Format("#{0} {1} {2} {3} {4}", ID, Side, Quantity, Contract != null ? Contract.Symbol : null, TypePriceString);
		}
	}
}

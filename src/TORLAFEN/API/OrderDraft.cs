using System;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>The terms of an order being written: a new one or a change of a working one.</summary>
	public abstract partial class OrderDraft : IFormattable
	{
		AllocationBlock allocationBlock;

		public Account Account { get; set; }
		/// <summary>The block the order is for; its wash account, where the order fills, becomes the draft's account.</summary>
		public AllocationBlock AllocationBlock
		{
			get { return allocationBlock; }
			set
			{
				allocationBlock = value;
				if (value != null)
					Account = TORLAFENClient.Global.WashAccount(value);
			}
		}
		public Contract Contract { get; set; }
		public Data.OrderSide Side { get; set; }
		public Data.OrderType Type { get; set; }
		public int Quantity { get; set; }
		public double Price { get; set; }
		public double Price2 { get; set; }
		public Data.OrderFlags Flags { get; set; }
		public string Comments { get; set; }
		public DateTime Start { get; set; } = Version.MinimumStart;
		public DateTime End { get; set; } = Version.MaximumEnd;
		public Data.ExecInst ExecInst { get; set; }
		public Data.TradingSession TradingSession { get; set; }
		public Data.ExtendedData ExtData { get; set; }

		public void ClearExtData()
		{
			ExtData = null;
		}

		public void SetIcebergData(int showVolume)
		{
			ExtData = new IcebergData { ShowVolume = showVolume };
		}

		public void SetTSData(double referencePrice, double delta)
		{
			ExtData = new TrailingStopData { ReferencePrice = referencePrice, Delta = delta };
		}

		public void SetEquityTSData(double amount, bool isPercentAmount, Data.TriggerType triggerType)
		{
			ExtData = new EquityTrailingStopData { Amount = amount, IsPercentAmount = isPercentAmount, TriggerType = triggerType };
		}

		public void SetGtxData(int minQty, int maxFloor, int matchIncrement, Data.PegScope pegScope, Data.TriggerPriceType triggerPriceType, bool rightHand, Data.AvgPxLimitType avgPxLimit)
		{
			ExtData = new Data.GtxOrderExtData { MinQty = minQty, MaxFloor = maxFloor, MatchIncrement = matchIncrement, PegScope = pegScope, TriggerPriceType = triggerPriceType, RightHand = rightHand, AvgPxLimit = avgPxLimit };
		}

		public void SetVBSData(int volume)
		{
			ExtData = new VolumeBasedStopData { Volume = volume };
		}

		public int GetPriceCount()
		{
			return GetPriceCount(Type);
		}

		/// <summary>How many prices an order of the type takes: Price, then Price2.</summary>
		public static int GetPriceCount(Data.OrderType type)
		{
			switch (type)
			{
				case Data.OrderType.Limit:
				case Data.OrderType.Stop:
				case Data.OrderType.MarketIfTouched:
				case Data.OrderType.TrailingStopLoss:
				case Data.OrderType.Iceberg:
				case Data.OrderType.FOK:
				case Data.OrderType.IOC:
				case Data.OrderType.G_C:
				case Data.OrderType.SpreadStop:
				case Data.OrderType.CashMarkerLimit:
				case Data.OrderType.StopOnTrade:
				case Data.OrderType.StopLit:
				case Data.OrderType.StopOrderM:
				case Data.OrderType.StopOrdConM:
				case Data.OrderType.QuickDrip:
				case Data.OrderType.NQX_QuoteImprovement:
				case Data.OrderType.TheStreetLimitCross:
					return 1;
				case Data.OrderType.StopLimit:
				case Data.OrderType.TrailingStopLimit:
				case Data.OrderType.LMT_MARKET:
				case Data.OrderType.LMT_MKT_TIMED:
				case Data.OrderType.SpreadStopLimit:
				case Data.OrderType.MarketDeal:
					return 2;
				default:
					return 0;
			}
		}

		/// <summary>The parts the draft lacks before it can be sent; None when it is complete.</summary>
		public OrderParts GetInvalidParts()
		{
			var parts = OrderParts.None;
			if (Account == null && AllocationBlock == null)
				parts |= OrderParts.Account;
			if (Contract == null && CustomCompound == null)
				parts |= OrderParts.Contract;
			if (Side == Data.OrderSide.Undefined)
				parts |= OrderParts.Side;
			if (Quantity <= 0)
				parts |= OrderParts.Quantity;
			int prices = GetPriceCount();
			if (prices > 0 && (Price == 0 || double.IsNaN(Price)))
				parts |= OrderParts.Price;
			if (prices > 1 && (Price2 == 0 || double.IsNaN(Price2)))
				parts |= OrderParts.Price2;
			if (Type == Data.OrderType.Iceberg && !(ExtData is IcebergData)
				|| (Type == Data.OrderType.TrailingStopLoss || Type == Data.OrderType.TrailingStopLimit) && !(ExtData is TrailingStopData || ExtData is EquityTrailingStopData))
				parts |= OrderParts.ExtData;
			return parts;
		}

		/// <summary>The draft's terms as a new version of an order (ID given by the caller).</summary>
		internal Data.OrderVersion ToVersion(int id, int orderID)
		{
			return new Data.OrderVersion
			{
				ID = id, OrderID = orderID, Type = Type, Quantity = Quantity, Price = Price, Price2 = Price2,
				Comments = Comments, Flags = Flags, Start = Start, End = End, ExecInst = ExecInst,
				TradingSession = TradingSession, Timestamp = DateTime.UtcNow
			};
		}

		/// <summary>
		/// Parts of the draft by format code: ST side and type, L the lots still to place with
		/// the contract and prices, Q the whole quantity, F the lots filled (of the order a change
		/// is for), EU how long it works (flags and the end time); other codes give ToString().
		/// </summary>
		public string ToString(string format)
		{
			return ToString(format, null);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			var modify = this as ModifyOrderDraft;
			int filled = modify != null && modify.Order != null ? modify.Order.Fills.TotalQuantity : 0;
			switch (format)
			{
				case "ST":
					return Enum<Data.OrderSide>.GetName(Side) + " " + Strings.OrderTypeNames[(int)Type];
				case "L":
				{
					string text = (Quantity - filled) + " " + Symbol;
					int prices = GetPriceCount();
					if (prices > 0 && Contract != null)
						text += " @ " + Contract.PriceToString(Price);
					if (prices > 1 && Contract != null)
						text += " " + Contract.PriceToString(Price2);
					return text;
				}
				case "Q":
					return Quantity.ToString(formatProvider);
				case "F":
					return filled.ToString(formatProvider);
				case "EU":
					return End == Version.MaximumEnd ? Enum<Data.OrderFlags>.GetName(Flags) : Enum<Data.OrderFlags>.GetName(Flags) + " " + End.ToLocalTime().ToString("g", formatProvider);
				default:
					return ToString();
			}
		}

		/// <summary>The contract's symbol, or a custom compound's legs (+bought -sold) before it has its contract.</summary>
		string Symbol
		{
			get
			{
				if (Contract != null)
					return Contract.Symbol;
				return CustomCompound == null ? string.Empty : string.Join(" ", CustomCompound.Legs.ConvertAll(l => (l.Side.IsBuySide() ? "+" : "-") + l.Contract.Symbol));
			}
		}

		/// <summary>Side, quantity, symbol, type and the prices the type takes.</summary>
		public override string ToString()
		{
			string text = string.Format("{0} {1} {2} {3}", Enum<Data.OrderSide>.GetName(Side), Quantity, Symbol, Enum<Data.OrderType>.GetName(Type));
			int prices = GetPriceCount();
			if (prices > 0)
				text += " " + Price;
			if (prices > 1)
				text += " " + Price2;
			return text;
		}
	}
}

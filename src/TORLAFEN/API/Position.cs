using System;

namespace TORLAFEN.API
{
	/// <summary>
	/// The account's position in a contract: the average one (all lots netted at their average
	/// price) or, when Detailed, one open lot. P/L is in the contract's currency; the plain and the
	/// Currency-prefixed figures are the same, as the session carries no currency rates.
	/// </summary>
	public class Position
	{
		internal Position(Account account, Contract contract, bool detailed)
		{
			Account = account;
			Contract = contract;
			Detailed = detailed;
			Net = Long = Short = Prev = new VolPrice(0, 0);
		}

		public Account Account { get; }
		public Contract Contract { get; }
		/// <summary>The key of the position in the account's lists: its contract.</summary>
		public Contract ID => Contract;
		public Contract PositionContract => Contract;
		public string DisplayContractSymbol => Contract.Symbol;
		public bool Detailed { get; }

		public VolPrice Net { get; internal set; }
		/// <summary>Bought today (detailed: the lot when long).</summary>
		public VolPrice Long { get; internal set; }
		/// <summary>Sold today (detailed: the lot when short).</summary>
		public VolPrice Short { get; internal set; }
		/// <summary>The position at the start of the day.</summary>
		public VolPrice Prev { get; internal set; }
		public DateTime Date { get; internal set; }
		public DateTime CutOff => Date.Date;
		public PositionTime Time { get; internal set; }
		public PositionFillList Fills { get; } = new PositionFillList();

		public double RealizedCommissions { get; internal set; }
		public double OpenCommissions { get; internal set; }
		/// <summary>Realized P/L.</summary>
		public double CurrencyNetGain { get; internal set; }
		public double NetGain => CurrencyNetGain;

		double LastPrice => Contract.CurrentPrice != null ? Contract.CurrentPrice.LastPrice : 0;

		/// <summary>Open trade equity: the open volume valued at the last price against its average price.</summary>
		public double CurrencyOTE => LastPrice == 0 || Net.Volume == 0 ? 0 : (LastPrice - Net.Price) * Net.Volume * Contract.ContractSize;
		public double OTE => CurrencyOTE;
		public double CurrencyGain => CurrencyNetGain + CurrencyOTE;
		public double Gain => CurrencyGain;
		/// <summary>P/L of the open volume since the last settlement.</summary>
		public double CurrencySettlePnL
		{
			get
			{
				var price = Contract.CurrentPrice;
				return price == null || price.Settlement == 0 || price.LastPrice == 0 ? 0 : (price.LastPrice - price.Settlement) * Net.Volume * Contract.ContractSize;
			}
		}
		public double SettlePnL => CurrencySettlePnL;
		public double CurrencyInitialMargin => Math.Abs(Net.Volume) * Contract.InitialMargin;
		public double InitialMargin => CurrencyInitialMargin;
		public double CurrencyMaintenanceMargin => Math.Abs(Net.Volume) * Contract.MaintenanceMargin;
		public double MaintenanceMargin => CurrencyMaintenanceMargin;

		/// <summary>
		/// The size of one lot of the contract in the account's positions. The server sizes lots
		/// by contract alone, so every account and block gets the contract's size.
		/// </summary>
		public static double GetContractSize(Contract contract, Account account)
		{
			return contract.ContractSize;
		}

		public static double GetContractSize(Contract contract, AllocationBlock block)
		{
			return contract.ContractSize;
		}

		public override string ToString()
		{
			return Account.Spec + " " + Contract.Symbol + " " + Net.Volume + " @ " + Contract.PriceToString(Net.Price);
		}
	}
}

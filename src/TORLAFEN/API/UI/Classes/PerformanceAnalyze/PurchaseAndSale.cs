/*
 * Presents one matched round trip, a service Pair with its buy and sell transactions, as a row for
 * the purchase-and-sale views. Entry is whichever transaction came first and exit is the other.
 * When both timestamps are equal, the sell counts as entry and the buy as exit, so the two
 * properties never pick the same transaction. Entry and exit times are converted to local time at
 * construction, and Duration is their difference. Symbol, profit and quantity come from the pair.
 * The base contract is looked up once and cached.
 */
using System;
using TORLAFEN.API.UI.PerformanceAnalyzeService;

namespace TORLAFEN.API.UI.Classes.PerformanceAnalyze
{
	internal class PurchaseAndSale
	{
		private readonly Pair pair;
		private readonly Transaction buyTransaction;
		private readonly Transaction sellTransaction;
		public PurchaseAndSale( Pair pair, Transaction buyTransaction, Transaction sellTransaction )
		{
			this.pair = pair;
			this.buyTransaction = buyTransaction;
			this.sellTransaction = sellTransaction;

			EntryTime = EntryTransaction.Timestamp.ToLocalTime();
			ExitTime = ExitTransaction.Timestamp.ToLocalTime();
		}

		private Transaction EntryTransaction
		{
			get
			{
				return buyTransaction.Timestamp >= sellTransaction.Timestamp
					? sellTransaction
					: buyTransaction;
			}
		}

		private Transaction ExitTransaction
		{
			get
			{
				return sellTransaction.Timestamp <= buyTransaction.Timestamp
					? buyTransaction
					: sellTransaction;
			}
		}

		public string Symbol
		{
			get { return pair.Symbol; }
		}

		public DateTime EntryTime
		{
			get; private set;
		}

		public DateTime ExitTime
		{
			get; private set;
		}

		public TimeSpan Duration
		{
			get { return ExitTime - EntryTime; }
		}

		public double EntryPrice
		{
			get { return EntryTransaction.Price; }
		}

		public double ExitPrice
		{
			get { return ExitTransaction.Price; }
		}

		public double PnS
		{
			get { return pair.PurchaseAndSale; }
		}

		public int Quantity
		{
			get { return pair.Quantity; }
		}

		private BaseContract baseContract;
		public BaseContract BaseContract
		{
			get { return baseContract ?? ( baseContract = TORLAFENClient.Global.BaseContracts[ pair.BaseContractID ] ); }
		}

		public double TickSize
		{
			get { return EntryTransaction.TickSize; }
		}

	}
}

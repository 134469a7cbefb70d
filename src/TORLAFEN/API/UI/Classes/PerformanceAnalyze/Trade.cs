/*
 * Computes profit and loss for a trade, which is either a pair of buy and sell transactions or a
 * single transaction still open. With no exit transaction, PnL marks to LastPrice, which the
 * caller must set. CloseTimestamp is fixed at construction by Initialize, and DateTime.MaxValue
 * marks an open trade. Commission is subtracted only when a pair is present.
 */
using System;
using TORLAFEN.API.UI.PerformanceAnalyzeService;

namespace TORLAFEN.API.UI.Classes.PerformanceAnalyze
{
	internal class Trade : ITrade
	{
		private readonly Pair pair;
		private readonly Transaction buyTransaction;
		private readonly Transaction sellTransaction;

		public Trade( Transaction transaction )
		{
			this.pair = null;
			if( transaction.Quantity > 0 )
			{
				buyTransaction = transaction;
				sellTransaction = null;
			}
			else
			{
				sellTransaction = null;
				buyTransaction = transaction;
			}
			Initialize();
		}

		public Trade( Pair pair, Transaction buyTransaction, Transaction sellTransaction )
		{
			this.pair = pair;
			this.buyTransaction = buyTransaction;
			this.sellTransaction = sellTransaction;
			Initialize();
		}

		private int Quantity
		{
			// A lone transaction uses the absolute quantity, and the direction comes from
			// EntrySideSign instead.
			get { return pair != null ? pair.Quantity : Math.Abs( EntryTransaction.Quantity ); }
		}

		private int EntrySideSign
		{
			get { return EntryTransaction.Quantity > 0 ? 1 : -1; }
		}


		private double Commission
		{
			get { return pair != null ? pair.Commission : 0.0; }
		}

		private Transaction EntryTransaction
		{
			get
			{
				if( buyTransaction == null )
				{
					return sellTransaction;
				}
				if( sellTransaction == null )
				{
					return buyTransaction;
				}
				// With both transactions present, the earlier one is entry. On equal timestamps
				// the sell counts as entry.
				return buyTransaction.Timestamp >= sellTransaction.Timestamp
					? sellTransaction
					: buyTransaction;
			}
		}

		private Transaction ExitTransaction
		{
			get
			{
				// With either side missing there is no exit, so Closed is false and ExitPrice uses
				// LastPrice.
				if( buyTransaction == null || sellTransaction == null )
				{
					return null;
				}

				return sellTransaction.Timestamp <= buyTransaction.Timestamp
					? buyTransaction
					: sellTransaction;
			}
		}

		private double EntryPrice
		{
			get { return EntryTransaction.Price; }
		}

		private double ExitPrice
		{
			get { return Closed ? ExitTransaction.Price : LastPrice; }
		}

		internal double LastPrice
		{
			get; set;
		}

		public bool Closed
		{
			get { return ExitTransaction != null; }
		}

		public DateTime CloseTimestamp
		{
			get; private set;
		}

		public double PnL
		{
			// For a long entry at 100 and exit at 105, quantity 2, contract size 50: 5*2*50*1 =
			// 500. For a short entry at 100 with exit at 95, the sign is -1: (-5)*2*50*(-1) = 500.
			get { return ( ExitPrice - EntryPrice ) * Quantity * EntryTransaction.ContractSize * EntrySideSign; }
		}

		public double AdjustedPnL
		{
			get { return this.PnL - Commission; }
		}

		private void Initialize()
		{
			CloseTimestamp = Closed ? ExitTransaction.Timestamp.ToLocalTime() : DateTime.MaxValue;
		}
	}
}

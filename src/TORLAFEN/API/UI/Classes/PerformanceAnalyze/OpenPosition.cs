/*
 * Wraps a service transaction as an open position for the performance views, exposing the part of
 * its quantity not yet paired with opposite fills. The timestamp is converted to local time once,
 * at construction. The base contract is looked up in the client's global table on first access and
 * then cached. PurchaseAndSale stays zero until UpdatePrice receives a quote.
 */
using System;
using TORLAFEN.API.UI.PerformanceAnalyzeService;

namespace TORLAFEN.API.UI.Classes.PerformanceAnalyze
{
	internal class OpenPosition
	{
		private readonly Transaction transaction;
		public OpenPosition( Transaction transaction )
		{
			this.transaction = transaction;
			Timestamp = transaction.Timestamp.ToLocalTime();
			PurchaseAndSale = 0;
		}

		public int TransactionID
		{
			get { return transaction.FillID; }
		}

		public string Symbol
		{
			get { return transaction.Symbol; }
		}

		public DateTime Timestamp
		{
			get; private set;
		}

		public double Price
		{
			get { return transaction.Price; }
		}

		public double CurrentPrice
		{
			get; private set;
		}

		public double PurchaseAndSale
		{
			get; private set;
		}

		public int Quantity
		{
			// Subtracts the paired amount while keeping the side's sign. For example, a quantity
			// of -5 with PairedQty 2 gives -5 - (-1)*2 = -3.
			get { return transaction.Quantity - Math.Sign( transaction.Quantity ) * transaction.PairedQty; }
		}

		public int ContractID
		{
			get { return transaction.ContractID; }
		}

		private BaseContract baseContract;

		public BaseContract BaseContract
		{
			get { return baseContract ?? ( baseContract = TORLAFENClient.Global.BaseContracts[ transaction.BaseContractID ] ); }
		}

		public double TickSize
		{
			get { return transaction.TickSize; }
		}

		public void UpdatePrice( Price price )
		{
			CurrentPrice = price.LastPrice;
			var sign = Math.Sign( transaction.Quantity );
			// For a long of 3 with entry 100, last 102, contract size 50 and rate 1: (-100 + 102)
			// * 50 * 3 * 1 = 300.
			PurchaseAndSale = ( Price * - sign + CurrentPrice * sign ) * transaction.ContractSize * Quantity * transaction.Rate;
		}
		
	}
}

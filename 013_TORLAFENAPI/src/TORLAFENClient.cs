using System;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	/// <summary>
	/// The client's session with the trading server: 001's messages over its framed socket. The
	/// other partial files add the orders, the money and the market data of the session.
	/// </summary>
	public partial class TORLAFENClient
	{
		public static TORLAFENClient Global { get; private set; }

		public TORLAFENClient()
		{
			Global = this;
		}

		/// <summary>Sends one request to the server.</summary>
		internal void Send(ClientRequest request)
		{
			throw new NotImplementedException();
		}

		/// <summary>Raises an event on the thread the callers expect.</summary>
		internal void Raise(Action raise)
		{
			raise();
		}

		internal Contract FindContract(int id)
		{
			return null;
		}

		internal Account FindAccount(int id)
		{
			return null;
		}

		// Each response part goes to the partial file that keeps that part of the session.
		partial void InitOrders(APIData data);
		partial void InitMoney(APIData data);
		partial void ProcessOrder(OrderRequest response);
		partial void ProcessAccount(AccountRequest response);
		partial void ProcessPrice(PriceResponse response);
		partial void ResetOrders();
		partial void ResetMoney();
	}
}

// Stand-in for the trading server (it can't be had here): one client connection, the other end of
// the client API's socket. The other partial files answer the orders and the market data.
using System;
using TORLAFEN.Protocol;

namespace TradingServer
{
	partial class Session
	{
		/// <summary>Sends one response to this client.</summary>
		internal void Send(ClientResponse response)
		{
			throw new NotImplementedException();
		}

		// Each request part goes to the partial file that answers it.
		partial void HandleOrder(OrderRequest request);
		partial void HandlePrice(PriceRequest request);
		partial void HandleAccount(AccountRequest request);
	}
}

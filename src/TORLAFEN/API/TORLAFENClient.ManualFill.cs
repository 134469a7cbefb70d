using System;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
	public partial class TORLAFENClient
	{
		/// <summary>
		/// An administrator's fill of an order entered by hand: the server books it as the order's
		/// fill and reports it as any other fill.
		/// </summary>
		public void AddFill(Order order, int quantity, double price, string comments)
		{
			Send(new ClientRequest
			{
				Order = new OrderRequest
				{
					Fill = new Data.Fill
					{
						OrderID = order.ID, ContractID = order.Contract.ID, Quantity = quantity, Price = price,
						Timestamp = DateTime.UtcNow, Type = Data.FillType.General, Active = true, Comments = comments
					}
				}
			});
		}
	}
}

/*
 * Plain data carriers: which side of a quote was clicked with its price, and a side, contract and
 * quantity triple.
 */
using System;
using TORLAFEN.API;
using TORLAFEN.Data;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.API.UI.Panels
{
	public class BidAskClickedHandlerEventArgs : System.EventArgs
	{
		public bool IsBid { get; set; }
		public double Price { get; set; }
	}

	public class PricerItem
	{
		public OrderSide Side { get; set; }
		public Contract Contract { get; set; }
		public int Qty { get; set; }
	}
}

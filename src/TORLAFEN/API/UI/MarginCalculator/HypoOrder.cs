/*
 * Hypothetical order row for the margin calculator UI, saved as XML and turned into an API order
 * by looking up its symbol in the client's contract table.
 */
using System;
using System.Xml.Serialization;

using TORLAFEN.UI;
using AData = TORLAFEN.Data;

namespace TORLAFEN.API.UI.MarginCalculator
{
	[XmlSerializable]
	public class HypoOrder : HypoBase
	{
		/// <summary>
		/// The prefix increment runs first, so the first order gets ID 2 and the next gets 3;
		/// CompareTo sorts by this creation order.
		/// </summary>
		public int ID = ++_counter;
		private static int _counter = 1;

		public HypoOrder()
		{
		}

		public HypoOrder( Contract contract ) : base( contract )
		{
		}

		public HypoOrder( string symbol ) : base ( symbol )
		{
		}

		[XmlAttribute]
		public AData.OrderSide Side { get; set; }

		public int CompareTo( HypoOrder other )
		{
			return ID.CompareTo( other.ID );
		}

		public TORLAFEN.API.MarginCalculator.HypoOrder ToAPI()
		{
			return new TORLAFEN.API.MarginCalculator.HypoOrder()
			{
				Contract = Hub.Instance.Client.Contracts[ this.Symbol ],
				Qty = this.Qty,
				Side = this.Side
			};
		}

		public HypoOrder Clone()
		{
			return this.MemberwiseClone() as HypoOrder;
		}
	}
}

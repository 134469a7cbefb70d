using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API.MarginCalculator
{
	/// <summary>The hypothetical orders and positions of an account whose margin the server is to work out.</summary>
	public class MarginCalculatorRequest
	{
		static int s_lastRequestID;

		public MarginCalculatorRequest(Account account)
		{
			Account = account;
			RequestID = Interlocked.Increment(ref s_lastRequestID);
		}

		/// <summary>The response to this request carries the same ID.</summary>
		public int RequestID { get; }
		internal Account Account { get; }
		public List<HypoOrder> Orders { get; } = new List<HypoOrder>();
		public List<HypoPosition> Positions { get; } = new List<HypoPosition>();

		/// <summary>Throws when an order or a position names no contract the session knows.</summary>
		public void Check()
		{
			if (Orders.Any(o => o.Contract == null) || Positions.Any(p => p.Contract == null))
				throw new InvalidOperationException("Unknown contract");
		}

		internal Data.MarginCalculator ToData()
		{
			return new Data.MarginCalculator
			{
				RequestID = RequestID,
				AccountID = Account.ID,
				Orders = Orders.Select(o => new Data.MarginCalculator.HypoOrder { ContractID = o.Contract.ID, Side = o.Side, Qty = o.Qty }).ToList(),
				Positions = Positions.Select(p => new Data.MarginCalculator.HypoPosition { ContractID = p.Contract.ID, MinHypoNet = p.MinHypoNet, MaxHypoNet = p.MaxHypoNet }).ToList(),
			};
		}
	}
}

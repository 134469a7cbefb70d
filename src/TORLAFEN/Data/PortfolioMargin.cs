/*
 * Margin figures for one account, serialized by tag, where AccountID is another name for the ID
 * inherited from IDEntity. Add sums another margin into this one field by field. ToString formats
 * the totals as currency and prints Unknown for any option or pre-trade value whose magnitude is
 * above half of InfiniteOptionsCost.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PortfolioMargin : IDEntity
	{
		public int AccountID { get { return ID; } set { ID = value; } }

		[Tag(2)]
		public double Initial;

		[Tag(3)]
		public double Maintenance;

		[Tag(4)]
		public double NetOptionValue;

		[Tag(5)]
		public bool Hypothetical;

		[Tag(6)]
		public double PreTradeCashReq;
		
		[Tag(7)]
		public double RiskValue;

		public const double InfiniteOptionsCost = 1e9;

		public double OpenTradeNetOptionValue; // ib only

		public override string ToString()
		{
			// Example: a NetOptionValue of 6e8 is above the 5e8 cutoff and prints Unknown, while
			// 4e8 prints as currency.
			string netOptionStr	= Math.Abs(NetOptionValue) > InfiniteOptionsCost/2 ? "Unknown" : NetOptionValue.ToString("c");
			string preTradeStr	= Math.Abs(PreTradeCashReq) > InfiniteOptionsCost/2 ? "Unknown" : PreTradeCashReq.ToString("c");

			return string.Format("Initial: {1:c} Maintenance: {2:c} NetOptionValue {3} PreTradeCashReq {4}", AccountID, Initial, Maintenance, netOptionStr, preTradeStr);
		}

		/// <summary>
		/// Hypothetical is not combined and keeps this object's value; the untagged
		/// OpenTradeNetOptionValue is summed like the others.
		/// </summary>
		public void Add(PortfolioMargin another)
		{
			Initial += another.Initial;
			Maintenance += another.Maintenance;

			NetOptionValue += another.NetOptionValue;
			PreTradeCashReq += another.PreTradeCashReq;
			RiskValue += another.RiskValue;
			OpenTradeNetOptionValue += another.OpenTradeNetOptionValue;
		}
	}
}

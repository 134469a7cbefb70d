/*
 * One strike row of an option chain, holding an optional call and put plus a group label; both
 * strike properties read the call first, then the put, and give zero when neither is set, and rows
 * sort by the float strike.
 */
using System;
using System.Runtime.CompilerServices;
namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	public class ChainItem : IComparable<ChainItem>
	{
		public Contract CallContract;
		public Contract PutContract;
		public String GroupName;
		public ChainItem Clone()
		{
			// This is a shallow copy, so the clone shares the same Contract objects.
			return this.MemberwiseClone() as ChainItem;
		}
		public double DisplayStrike
		{
			get
			{
				if (this.CallContract != null)
					return this.CallContract.Strike * this.CallContract.BaseContract.StrikeDisplayFactor;
				if (this.PutContract != null)
					return this.PutContract.Strike * this.PutContract.BaseContract.StrikeDisplayFactor;
				return 0.0;
			}
		}
		public float Strike
		{
			get
			{
				if (this.CallContract != null)
					return (float)this.CallContract.Strike;
				if (this.PutContract != null)
					return (float)this.PutContract.Strike;
				return 0f;
			}
		}
		public int CompareTo(ChainItem other)
		{
			return this.Strike.CompareTo(other.Strike);
		}
	}
}

/*
 * Pairs a call and a put contract into one row of an options chain and reads the strike, symbols
 * and current prices from them. Strike comes only from the call contract, so Strike and CompareTo
 * throw while that contract is null. CompareTo sorts rows by strike, highest first.
 */
using System;

namespace TORLAFEN.API.UI.Classes
{
	public class OptionsChainItem : IComparable<OptionsChainItem>
	{
		public bool IsLower = false;

		public Contract ParentContract = null;

		public OptionsChainItem()
		{
		}

		public OptionsChainItem(Contract callContract, Contract putContract)
		{
			m_callContract = callContract;
			m_putContract = putContract;
		}

		// needed for comparisons
		public double Strike
		{
			get
			{
				return m_callContract.Strike;
			}
		}
		public string CallSymbol
		{
			get
			{
				return m_callContract.Symbol;
			}
		}
		public string PutSymbol
		{
			get
			{
				return m_putContract.Symbol;
			}
		}
		public Price CallPrice
		{
			get
			{
				return m_callContract.CurrentPrice;
			}
		}
		public Price PutPrice
		{
			get
			{
				return m_putContract.CurrentPrice;
			}
		}

		public Contract CallContract
		{
			get
			{
				return m_callContract;
			}
			set
			{
				m_callContract = value;
			}
		}
		public Contract PutContract
		{
			get
			{
				return m_putContract;
			}
			set
			{
				m_putContract = value;
			}
		}

		public int CompareTo(OptionsChainItem other)
		{
			// The comparison is reversed (other against this), so strikes 50 and 60 sort as 60,
			// then 50.
			return other.Strike.CompareTo(Strike);
		}

		#region member variables

		private Contract m_callContract;
		private Contract m_putContract;

		#endregion
	}
}

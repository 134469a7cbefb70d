/*
 * Building blocks for sorting compound legs by a single key. Asc and Desc are the two sort
 * directions, passing the key selector to OrderThenBy or OrderThenByDescending. Implementation
 * gets its direction object from Singleton and supplies its own GetKey as the selector.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
	internal class ByPropertyBase
	{
		internal interface ISortExecution<in TKey>
		{
			IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, TKey> keySelector);
		}

		internal class Asc<TKey> : ISortExecution<TKey>
		{
			public IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, TKey> keySelector)
			{
				return source.OrderThenBy(keySelector);
			}
		}

		internal class Desc<TKey> : ISortExecution<TKey>
		{
			public IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, TKey> keySelector)
			{
				return source.OrderThenByDescending(keySelector);
			}
		}

		internal abstract class Implementation<TExecution, TKey> : ISortPolicy where TExecution : ISortExecution<TKey>, new()
		{
			public IEnumerable<T> Sort<T>(IEnumerable<T> source) where T : ICompoundLeg
			{
				var execution = Singleton<TExecution>.Instance;
				return execution.Sort(source, GetKey);
			}

			/// <summary>
			/// Derived sorters return the one value each leg is ordered by; the ICompoundLeg
			/// constraint lets them read the leg and its contract.
			/// </summary>
			protected abstract TKey GetKey<T>(T leg) where T : ICompoundLeg;
		}
	}
}

using System.Collections.Generic;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>An order's post-allocation: the block of each contract allocated, and how far it has got.</summary>
	public class PostAllocationInstructions
	{
		readonly Dictionary<Contract, PostAllocationBlock> blocks = new Dictionary<Contract, PostAllocationBlock>();

		public Data.PostAllocationState State { get; internal set; } = Data.PostAllocationState.NotRequired;

		/// <summary>The contract's block, or null while none is allocated.</summary>
		public PostAllocationBlock this[Contract contract]
		{
			get
			{
				lock (blocks)
				{
					PostAllocationBlock block;
					return contract != null && blocks.TryGetValue(contract, out block) ? block : null;
				}
			}
		}

		internal void Set(Contract contract, PostAllocationBlock block, Data.PostAllocationState state)
		{
			if (contract == null) return;
			lock (blocks)
				blocks[contract] = block;
			State = state;
		}
	}
}

using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	/// <summary>Allocation blocks found by their name.</summary>
	public class AllocationBlockList : KeyedList<string, AllocationBlock>
	{
		public void Add(AllocationBlock block)
		{
			// The key is the block's name at the time it is added.
			Add(block.Name, block);
		}

		public AllocationBlock Add(string name, AllocationRule rule)
		{
			var block = new AllocationBlock(name, rule);
			Add(block);
			return block;
		}
	}
}

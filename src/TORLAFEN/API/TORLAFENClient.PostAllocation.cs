using TORLAFEN.Protocol;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	public delegate void OnPostAllocationEvent(Order order, Contract contract, PostAllocationBlock allocationBlock, Data.PostAllocationCheckResult result);

	/// <summary>Post-allocation: an order's fills in a contract given out to accounts after the trade.</summary>
	public partial class TORLAFENClient
	{
		public event OnPostAllocationEvent OnPostAllocation;

		/// <summary>Sends the block of the order's fills in the contract; the server's check result comes with OnPostAllocation.</summary>
		public void PostAllocate(Order order, Contract contract, PostAllocationBlock block)
		{
			Send(new ClientRequest { Order = new OrderRequest { PostAllocation = new Data.PostAllocationRequest { OrderID = order.ID, ContractID = contract.ID, Block = block.ToData() } } });
		}

		/// <summary>The server's answer: an accepted block becomes the order's instructions for the contract.</summary>
		partial void ProcessPostAllocation(Data.PostAllocationRequest response)
		{
			Order order = Orders[response.OrderID];
			Contract contract = FindContract(response.ContractID);
			if (order == null || contract == null)
				return;
			var block = PostAllocationBlock.FromData(response.Block ?? new Data.PostAllocationBlock(), this);
			if (response.Result == Data.PostAllocationCheckResult.OK)
				order.PostAllocationInstructions.Set(contract, block, Data.PostAllocationState.Complete);
			Raise(() => OnPostAllocation?.Invoke(order, contract, block, response.Result));
		}
	}
}

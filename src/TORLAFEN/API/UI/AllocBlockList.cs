/*
 * Lists allocation blocks from the global client and loads nothing when TORLAFENClient.Global is
 * null.
 */
using BRIRETO.Filtering.Fields;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockList : BaseExtList<AllocationBlock>
	{
		public AllocBlockList()
		{
			if (TORLAFENClient.Global != null)
				Load(TORLAFENClient.Global.AllocationBlocks);
		}
	}
}

/*
 * Shows allocation blocks in a single name column, colored red when a block is not valid.
 */
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockView : ExtView<AllocationBlock>
	{
		public AllocBlockView()
			: base(Singleton<AllocBlockColorer>.Instance)
		{
			AddColumns(new Column<string>("Allocation Name", "Name"));
		}
	}
}

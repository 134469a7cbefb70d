/*
 * Colors allocation block items red when not valid, otherwise in the system window text color.
 */
using System.Drawing;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockItemsColorer : Colorer<AllocationBlockItem>
	{
		public override Color Get(AllocationBlockItem item)
		{
			return (!item.Valid) ? Color.Red : SystemColors.WindowText;
		}
	}
}

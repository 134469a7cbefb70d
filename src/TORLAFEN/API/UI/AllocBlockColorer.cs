/*
 * Colors allocation blocks red when not valid, otherwise in the system window text color.
 */
using System.Drawing;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class AllocBlockColorer : Colorer<AllocationBlock>
	{
		public override Color Get(AllocationBlock item)
		{
			return (!item.Valid) ? Color.Red : SystemColors.WindowText;
		}
	}
}

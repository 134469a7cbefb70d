/*
 * Typed list of UpdateJob items that backs the update list view.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI
{
	public class UpdateJobList : BaseExtList<UpdateJob>
	{
	}
}

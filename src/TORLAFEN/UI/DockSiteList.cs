using System.Collections.Generic;

namespace TORLAFEN.UI
{
	/// <summary>
	/// The dock sites of one container.
	/// </summary>
	public class DockSiteList : List<DockSite>
	{
		public DockSite Find(DockPlace place)
		{
			return Find(site => site.Place == place);
		}
	}
}

using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
	public class Dashboard
	{
		/// <summary>
		/// Tag 1 is the serialized field number of Messages.
		/// </summary>
		[Tag(1)]
		public List<DashboardMessage> Messages;
	}
}

using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The sessions the user has open.</summary>
	public class LoggedUserClientList : List<LoggedUserClient>
	{
	}
}

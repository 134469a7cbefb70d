using System;

namespace TORLAFEN.API
{
	/// <summary>One of the sessions the user has open, this one among them.</summary>
	public class LoggedUserClient
	{
		internal LoggedUserClient(Data.LoggedUserSession item)
		{
			ID = item.ID;
			ApplicationName = item.ApplicationName;
			LoginTime = item.LoginTime;
			Host = item.Host;
		}

		public int ID { get; }
		public string ApplicationName { get; }
		public DateTime LoginTime { get; }
		public string Host { get; }
	}
}

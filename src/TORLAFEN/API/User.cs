using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	/// <summary>Another user the server relates this one to (chat, status).</summary>
	public class User : NamedObject
	{
		internal User(Data.UserStatus item)
		{
			ID = item.UserID;
			Name = item.Name;
			Online = item.Online;
		}

		public bool Online { get; internal set; }
	}
}

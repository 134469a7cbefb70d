namespace TORLAFEN.API
{
	/// <summary>What the session may do as an administrator.</summary>
	public class Administrator
	{
		readonly TORLAFENClient m_client;

		internal Administrator(TORLAFENClient client)
		{
			m_client = client;
		}

		/// <summary>An administrator is related to the system's user (the one emergency messages go to).</summary>
		public bool IsAdmin
		{
			get { return m_client.Users[Data.ChatMessage.SystemID] != null; }
		}
	}
}

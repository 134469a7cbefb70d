namespace TORLAFEN.API.Strategies
{
	public class ServerStrategyList : IDList<ServerStrategy>
	{
		/// <summary>
		/// Keyed by ID, which stays negative for a locally started strategy until the server
		/// confirms it.
		/// </summary>
		protected override int GetID(ServerStrategy item)
		{
			return item.ID;
		}
	}
}

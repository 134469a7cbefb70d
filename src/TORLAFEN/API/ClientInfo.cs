namespace TORLAFEN.API
{
	/// <summary>What the program tells the server about itself at log-on.</summary>
	public class ClientInfo
	{
		public int BrandId;
		public string PluginsInfo;
	}
}

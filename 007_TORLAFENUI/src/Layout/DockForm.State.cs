namespace TORLAFEN.UI.Layout
{
	/// <summary>Whether the program is logged on to the trading server.</summary>
	public enum ConnectionState
	{
		Disconnected,
		Connected
	}

	public partial class DockForm
	{
		/// <summary>The connection state the hub keeps for the windows.</summary>
		public static readonly TrackedProperty<ConnectionState> ConnectionState = new TrackedProperty<ConnectionState>();

		/// <summary>The server's disclaimer for the logged user; empty while logged off.</summary>
		public static readonly TrackedProperty<string> Disclaimer = new TrackedProperty<string>();
	}
}

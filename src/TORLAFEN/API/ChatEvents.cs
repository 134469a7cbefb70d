namespace TORLAFEN.API
{
	/// <summary>The users, their relations or the traders changed.</summary>
	public delegate void OnConfigChangedEvent();
	public delegate void OnUserMessageEvent(User user, string message);
	public delegate void OnNewsMessageEvent(string channel, string message);
	public delegate void OnUserStatusChangedEvent(User user);
}

namespace TORLAFEN.API
{
	public partial class Command
	{
		/// <summary>The application of the user's session that sent the command, when the server told it.</summary>
		public string AppSoftware { get; internal set; }
	}
}

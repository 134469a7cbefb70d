namespace TORLAFEN.API
{
	public partial class Account
	{
		public int ID { get; internal set; }
	}
}

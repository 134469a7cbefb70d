namespace TORLAFEN.API
{
	public partial class Contract
	{
		public int ID { get; internal set; }
	}
}

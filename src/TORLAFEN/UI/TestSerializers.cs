namespace TORLAFEN.UI
{
	/// <summary>
	/// The type Tools.VerifyDotNetCorrupted builds an XmlSerializer for, to probe the runtime.
	/// </summary>
	public class TestSerializers
	{
		public string Text;
		public int Number;
	}
}

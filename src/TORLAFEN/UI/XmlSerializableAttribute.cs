namespace TORLAFEN.UI
{
	/// <summary>
	/// TORLAFEN.XmlSerializableAttribute as the UI's settings classes name it: marks a member the
	/// storage serializer writes.
	/// </summary>
	public class XmlSerializableAttribute : TORLAFEN.XmlSerializableAttribute
	{
	}
}

/*
 * Settings that hold two boolean flags, both true by default.
 */
using System.Xml.Serialization;

namespace TORLAFEN.DDE
{
	[XmlSerializable()]
	public class DDEConfig
	{
		public bool AllowDDE = true;
		public bool IB = true;
	}
}

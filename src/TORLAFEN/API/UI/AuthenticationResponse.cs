/*
 * Maps an AutochartistAPI authentication response into a session id, an error message and an
 * integer time zone offset, which the shared Autochartist deserializer reads.
 */
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	[XmlRoot("AutochartistAPI")]
	public class AuthenticationResponse : Autochartist<Authentication>
	{
	}

	public class Authentication : PartialComparable<Authentication>
	{
		[XmlElement("sessionid")] public string SessionID;
		[XmlElement("errormessage")] public string ErrorMessage;
		[XmlElement("mt4timezoneoffset")] public int TimeZoneOffset;
	}
}

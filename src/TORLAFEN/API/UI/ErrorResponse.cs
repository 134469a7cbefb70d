/*
 * Maps an AutochartistAPI error response, made of a numeric id, a message and an integer time zone
 * offset, for the shared Autochartist deserializer.
 */
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
	[XmlRoot("AutochartistAPI")]
	public class ErrorResponse : Autochartist<Error>
	{
	}

	public class Error : PartialComparable<Error>
	{
		[XmlElement("id")]
		public int ErrorID;
		[XmlElement("message")]
		public string Message;
		[XmlElement("mt4timezoneoffset")]
		public int TimeZoneOffset;
	}
}

/*
 * Base for profiles identified by Name. Clone copies a profile by writing it to XML text with the
 * serializer for its runtime type and reading that text back, so a subclass comes back as its own
 * type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.API.UI
{
	public class NamedProfile : IDisposable
	{
		[XmlSerializable]
		public string Name { get { return _name; } set { _name = value; } }
		private string _name = String.Empty;

		public override string ToString() { return Name; }

		public NamedProfile Clone()
		{
			StringWriter output = new StringWriter();
			XmlSerializer serializer = Serializer.Get(GetType());
			serializer.Serialize(output, this);
			StringReader input = new StringReader(output.ToString());
			return serializer.Deserialize(input) as NamedProfile;
		}

		public void Dispose() { }
	}
}

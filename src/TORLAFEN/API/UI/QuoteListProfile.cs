/*
 * A named profile that adds a serialized list of stored contract strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TORLAFEN.API.UI.Panels;

namespace TORLAFEN.API.UI
{
	public class QuoteListProfile : NamedProfile
	{
		[XmlSerializable]
		public List<string> StoredContracts = new List<string>();
	}

}

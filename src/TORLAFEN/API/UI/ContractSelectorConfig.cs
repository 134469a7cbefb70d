/*
 * Holds a contract selector's layout sizes and its only-preferred filter, serialized as XML
 * attributes with the defaults shown.
 */
namespace TORLAFEN.API.UI
{
	using System.Xml.Serialization;
	using TORLAFEN.UI;

	[XmlSerializableAttribute]
	public class ContractSelectorConfig : PrefContractConfig
	{
		[XmlAttribute]
		public int SplitterDistance = 256;
		[XmlAttribute]
		public int ContractPropertiesWidth = 180;
		[XmlAttribute]
		public int LegsViewHeight = 119;
		[XmlAttribute]
		public bool IsOnlyPreferred = true;
	}
}

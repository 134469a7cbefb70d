using System.Drawing;
using System.Xml.Serialization;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Branding of the application: titles from the labeling XML, images set in code.
	/// </summary>
	// Its own XML type name: the API's labeling derives from it under the same class name.
	[XmlType("UILabelingConfig")]
	public class LabelingConfig
	{
		public string AppTitle, ShortAppTitle;

		[XmlIgnore]
		public Icon Icon;

		[XmlIgnore]
		public Image Logo;
	}
}

using System.Xml;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>The description of one parameter an algorithm takes.</summary>
	public class AlgoParam
	{
		internal AlgoParam(XmlElement element)
		{
			Name = element.GetAttribute("Name");
			Description = element.GetAttribute("Description");
			DataDomain = new DataDomain(element);
			Enabled = element.GetAttribute("Enabled") != "false";
			Modifiable = element.GetAttribute("Modifiable") != "false";
			var others = element.SelectNodes("*");
			Others = new XmlElement[others.Count];
			for (int i = 0; i < others.Count; i++)
				Others[i] = (XmlElement)others[i];
		}

		public string Name { get; }
		public string Description { get; }
		public DataDomain DataDomain { get; }
		public bool Enabled { get; }
		/// <summary>Whether a working order's value may be changed.</summary>
		public bool Modifiable { get; }
		/// <summary>The parameter's other elements in the list (e.g. Category).</summary>
		public XmlElement[] Others { get; }
	}
}

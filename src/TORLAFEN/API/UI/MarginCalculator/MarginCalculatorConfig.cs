/*
 * XML-serialisable settings for the margin calculator: named portfolios, each holding hypothetical
 * orders and positions, reachable through a shared static instance.
 */
using System.Collections.Generic;

namespace TORLAFEN.API.UI.MarginCalculator
{
	[XmlSerializable]
	public class PortfolioDescription
	{
		[System.Xml.Serialization.XmlAttribute]
		public string Name;
		public List<HypoOrder> Orders = new List<HypoOrder>();
		public List<HypoPosition> Positions = new List<HypoPosition>();
	}

	[XmlSerializable]
	public class MarginCalculatorConfig
	{
		public List<PortfolioDescription> Portfolios = new List<PortfolioDescription>();
		public static MarginCalculatorConfig Instance = new MarginCalculatorConfig();
	}
}

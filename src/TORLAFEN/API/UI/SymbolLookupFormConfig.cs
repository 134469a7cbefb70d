namespace TORLAFEN.API.UI
{
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using TORLAFEN.UI.View;

	/// <summary>
	/// The symbol lookup dialog's layout kept between sessions: its contract columns, the splitter
	/// and the height of the legs view (0 until the dialog was first closed).
	/// </summary>
	[XmlSerializableAttribute]
	public class SymbolLookupFormConfig
	{
		[XmlSerializable]
		public List<ColumnState> ColumnStates = new List<ColumnState>();
		[XmlAttribute]
		public int SplitterDistance;
		[XmlAttribute]
		public int LegsViewHeight;
	}
}

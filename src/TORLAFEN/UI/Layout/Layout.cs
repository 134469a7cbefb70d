using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TORLAFEN.UI.Layout
{
	/// <summary>
	/// A named screen layout: the ViewManager's state (an element named Layout) kept to be loaded
	/// again. Internal marks a layout shipped with the program.
	/// </summary>
	public class Layout
	{
		[XmlAttribute]
		public string Name;

		[XmlAttribute]
		public bool Internal;

		[XmlAnyElement(ViewManager.LayoutXmlNode)]
		public XmlElement State;

		public void SaveCurrent()
		{
			State = Parse(ViewManager.Manager.Layout);
		}

		public void LoadCurrent()
		{
			ViewManager.Manager.ReadState(State);
			// Its floating windows are shown, as Restore Default shows them.
			ViewManager.Manager.ShowAllWindows();
		}

		public static Layout LoadFromFile(string fileName)
		{
			return new Layout
			{
				Name = Path.GetFileNameWithoutExtension(fileName),
				State = Parse(File.ReadAllText(fileName))
			};
		}

		public static XmlElement Parse(string text)
		{
			var doc = new XmlDocument { XmlResolver = null };
			doc.LoadXml(text);
			return doc.DocumentElement;
		}
	}
}

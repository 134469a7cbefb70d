using System.Xml;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A control of the layout tree that writes its state under its own element and reads it back.
	/// </summary>
	public interface IViewState
	{
		void WriteState(XmlWriter state);
		void ReadState(XmlElement state);
	}
}

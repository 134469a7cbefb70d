using System.Xml;

namespace TORLAFEN.UI
{
    /// <summary>
    /// A part of the layout that writes its state to the workspace and reads it back.
    /// </summary>
    public interface IViewState
    {
        void WriteState(XmlWriter state);
        void ReadState(XmlElement state);
    }
}

/*
 * Keeps MultiBracketConfig entries sorted by string key and stores them in XML as pairs: a Name
 * element followed by the serialized config. ReadXml reads those pairs back until it reaches the
 * closing MultiBracketConfigList tag.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Strategy
{
    [XmlSerializable]
    public class MultiBracketConfigList : SortedList<string, MultiBracketConfig>,
        IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // remove the start tag
            var isEmpty = reader.IsEmptyElement;
            reader.Read();

            // An empty element has no content and no end tag, so there is nothing to read.
            if (isEmpty || reader.NodeType == XmlNodeType.None)
                return;

            // Each pass reads one Name element and the config after it; a repeated name makes
            // SortedList.Add throw.
            while (reader.Name != "MultiBracketConfigList" ||
                reader.NodeType != XmlNodeType.EndElement)
            {
                var name = reader.ReadElementString("Name");
                var item = Serializer.Deserialize<MultiBracketConfig>(reader);

                Add(name, item);
            }

            // consume the closing MultiBracketConfigList tag
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var item in this)
            {
                writer.WriteElementString("Name", item.Key);
                Serializer.Serialize(writer, item.Value);
            }
        }
    }
}

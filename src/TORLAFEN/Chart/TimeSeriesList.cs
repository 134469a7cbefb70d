/*
 * Holds a chart area's time series and reads and writes them as XML, one child element per series.
 * Reading rewrites deprecated chart type values and legacy "ES"-prefixed element names as text,
 * then deserializes each element with the serializer for the type found by name. RestoreLinks sets
 * the AreaProfile on the list and on every series, including any read before the profile was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Chart {
    public class TimeSeriesList : List<TimeSeriesBase>, IXmlSerializable {
        public void RestoreLinks(AreaProfile AreaProfile) {
            this.AreaProfile = AreaProfile;
            foreach (var i in this) i.AreaProfile = AreaProfile;
        }
        internal AreaProfile AreaProfile;

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema(){
            return null;
        }

        public void ReadXml(XmlReader _reader){
            // Reading the whole element as a string lets the replacements run before parsing; it
            // also moves the caller's reader past the element.
            var xml = _reader.ReadOuterXml();

            #region replace deprecated
            xml = xml.Replace("<ChartType>FastLine</ChartType>","<ChartType>Line</ChartType>");
            xml = xml.Replace("<ChartType>Stock</ChartType>","<ChartType>OHLC</ChartType>");
            xml = xml.Replace("<ChartType>FastPoint</ChartType>","<ChartType>Point</ChartType>");
            #endregion

            var reader = XmlReader.Create(new System.IO.StringReader(xml));
            reader.Read();

            Clear();

            // exitName is the list's own element name, so its end tag stops the loop.
            var exitName = reader.Name;
            XmlReader nodeReader = reader;
            // An empty list element has no children, so the list stays cleared.
            if (reader.IsEmptyElement) return;
            reader.Read();
            while(!reader.EOF && !(reader.Name == exitName && reader.NodeType == XmlNodeType.EndElement)){
                if (reader.NodeType == XmlNodeType.Element){
                    var name = reader.Name;
                    var type = TimeSeriesFactory.Factory.FindType(name);
                    nodeReader = reader;
                    // handle old serializations
                    if (type == null && name.StartsWith("ES")){
                        var unprefixedName = name.Substring(2);
                        var elementXml = reader.ReadOuterXml();
                        elementXml = elementXml.Replace(name, unprefixedName);
                        nodeReader = XmlReader.Create(new System.IO.StringReader(elementXml));
                        name = unprefixedName;
                        type = TimeSeriesFactory.Factory.FindType(name);
                    }
                    if (type != null){
                        try{
                            var ts = Serializer.Get(type).Deserialize(nodeReader) as TimeSeriesBase;
                            base.Add(ts);
                            ts.AreaProfile = this.AreaProfile;
                        }catch {
                            nodeReader.Skip();
                        }
                    } else {
                        // Reading an unknown element's content moves the loop past it.
                        reader.ReadInnerXml();
                    }
                } else {
                    reader.Read();
                }
            }
            if (reader.NodeType == XmlNodeType.EndElement) reader.Read();
        }

        public void WriteXml(XmlWriter writer){
            // Each series is written with the serializer for its runtime type, not TimeSeriesBase.
            foreach (var i in this) Serializer.Get(i.GetType()).Serialize(writer, i, Serializer.Namespaces);
        }

        #endregion
    }

}

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TORLAFEN.UI.Storage;

namespace TORLAFEN.Chart.DrawingTools
{
	/// <summary>
	/// The drawings of an area in paint order; written to XML as one element per drawing, named
	/// after its type.
	/// </summary>
	public class DrawingObjectList : IXmlSerializable
	{
		public List<DrawingObject> List = new List<DrawingObject>();

		public void Add(DrawingObject DrawingObject)
		{
			List.Add(DrawingObject);
		}

		public void Insert(int index, DrawingObject DrawingObject)
		{
			List.Insert(index, DrawingObject);
		}

		public void Remove(DrawingObject DrawingObject)
		{
			List.Remove(DrawingObject);
		}

		/// <summary>
		/// Drops the automatic annotations: their providers draw them again, so they are not kept.
		/// </summary>
		public void Cleanup()
		{
			List.RemoveAll(delegate(DrawingObject o) { return o.AutoAnnotation; });
		}

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			List.Clear();
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.Read();
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				Type type = reader.NodeType == XmlNodeType.Element ? FindType(reader.Name) : null;
				if (type != null)
					List.Add(Serializer.Get(type).Deserialize(reader) as DrawingObject);
				else if (reader.NodeType == XmlNodeType.Element)
					reader.Skip();
				else
					reader.Read();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (DrawingObject o in List)
				Serializer.Get(o.GetType()).Serialize(writer, o, Serializer.Namespaces);
		}

		private static Type FindType(string name)
		{
			foreach (Type t in typeof(DrawingObject).Assembly.GetTypes())
				if (t.Name == name && typeof(DrawingObject).IsAssignableFrom(t) && !t.IsAbstract)
					return t;
			return null;
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.Filtering.FilterDescriptions
{
	/// <summary>
	/// The saved filters of one item type, each by its name. Saved as one Filter element a filter;
	/// Factory makes the filters that are read back (with the field provider the conditions need).
	/// </summary>
	public class FilterDescriptionList<T> : IXmlSerializable
	{
		public static Func<FilterDescription<T>> Factory = () => new FilterDescription<T>();

		public List<FilterDescription<T>> Filters { get; } = new List<FilterDescription<T>>();

		/// <summary>Raised when a filter is added, replaced or removed.</summary>
		public event EventHandler Changed;

		/// <summary>The filter of that name, or null.</summary>
		public FilterDescription<T> this[string name]
		{
			get { return name == null ? null : Filters.Find(f => f.Name == name); }
		}

		/// <summary>
		/// Adds the filter; one saved before under the same name is replaced by it.
		/// </summary>
		public void Add(FilterDescription<T> filter)
		{
			if (!string.IsNullOrEmpty(filter.Name))
				Filters.RemoveAll(f => f.Name == filter.Name && f != filter);
			if (!Filters.Contains(filter))
				Filters.Add(filter);
			RaiseChanged();
		}

		public bool Remove(FilterDescription<T> filter)
		{
			if (!Filters.Remove(filter))
				return false;
			RaiseChanged();
			return true;
		}

		public void RaiseChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		#region IXmlSerializable

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// A filter whose conditions no longer fit the fields (a column gone) is left out.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			Filters.Clear();
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (empty)
				return;
			while (reader.MoveToContent() == XmlNodeType.Element)
			{
				string xml = reader.ReadOuterXml();
				try
				{
					FilterDescription<T> filter = Factory();
					using (XmlReader filterReader = XmlReader.Create(new System.IO.StringReader(xml)))
					{
						filterReader.MoveToContent();
						filter.ReadXml(filterReader);
					}
					Filters.Add(filter);
				}
				catch (Exception x)
				{
					TORLAFEN.Log.WriteLine(TORLAFEN.Severity.Wrn, "Saved filter of {0} left out: {1}", typeof(T).Name, x.Message);
				}
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (var filter in Filters)
			{
				writer.WriteStartElement("Filter");
				filter.WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		#endregion
	}
}

using System;
using System.Globalization;
using System.Xml;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>What values a parameter takes: its type and units, its default, its range or choices.</summary>
	public class DataDomain
	{
		readonly double? m_min, m_max;
		readonly string[] m_values;

		internal DataDomain(XmlElement element)
		{
			// Type is required: a missing or unknown type name makes Enum.Parse throw.
			DataType = (Data.OsmParamDataType)Enum.Parse(typeof(Data.OsmParamDataType), element.GetAttribute("Type"));
			Units = element.GetAttribute("Units");
			// Bounds are read with the invariant culture, so "1.5" parses alike on any locale; an
			// absent bound leaves that side open.
			if (element.HasAttribute("Min"))
				m_min = double.Parse(element.GetAttribute("Min"), CultureInfo.InvariantCulture);
			if (element.HasAttribute("Max"))
				m_max = double.Parse(element.GetAttribute("Max"), CultureInfo.InvariantCulture);
			if (element.HasAttribute("Values"))
				m_values = element.GetAttribute("Values").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// The element's Name labels the default value, whether given or blank.
			string name = element.GetAttribute("Name");
			if (element.HasAttribute("Default"))
				Default = new OSM.AlgoParam(name, element.GetAttribute("Default"));
			else
				Default = BlankValue(name);
		}

		public Data.OsmParamDataType DataType { get; }
		public string Units { get; }
		public IAlgoParam Default { get; }

		/// <summary>The value of a parameter with no default: zero, false, not set, or the first choice.</summary>
		OSM.AlgoParam BlankValue(string name)
		{
			switch (DataType)
			{
				case Data.OsmParamDataType.Bool:
					return new OSM.AlgoParam(name, false);
				case Data.OsmParamDataType.DateTime:
					return new OSM.AlgoParam(name, DateTime.MinValue);
				case Data.OsmParamDataType.Int:
				case Data.OsmParamDataType.Long:
				case Data.OsmParamDataType.Double:
					return new OSM.AlgoParam(name, 0);
				default:
					// Other types take the first listed choice, or an empty value when there are
					// no choices.
					return new OSM.AlgoParam(name, m_values != null && m_values.Length > 0 ? m_values[0] : string.Empty);
			}
		}

		/// <summary>Throws when the value is not of the domain's type, out of its range or not one of its choices.</summary>
		public void ValidateParam(OSM.AlgoParam param)
		{
			double number;
			switch (DataType)
			{
				case Data.OsmParamDataType.Bool:
					// For Bool and DateTime only the conversion is checked; no range applies.
					bool dummy = param.BoolValue;
					return;
				case Data.OsmParamDataType.DateTime:
					DateTime time = param.DateTimeValue;
					return;
				case Data.OsmParamDataType.Int:
					number = param.IntValue;
					break;
				case Data.OsmParamDataType.Long:
					number = param.LongValue;
					break;
				case Data.OsmParamDataType.Double:
					number = param.DoubleValue;
					break;
				default:
					// With no Values list any string passes; otherwise the match is exact and
					// case-sensitive.
					if (m_values != null && Array.IndexOf(m_values, param.StringValue) < 0)
						throw new ArgumentException(string.Format("{0} must be one of {1}", param.Name, string.Join(", ", m_values)));
					return;
			}
			// Bounds are inclusive and compared as doubles: Min 1 and Max 10 accept 1 and 10 but
			// reject 0.5 and 11.
			if (m_min.HasValue && number < m_min.Value || m_max.HasValue && number > m_max.Value)
				throw new ArgumentOutOfRangeException(param.Name, number, string.Format("{0} must be from {1} to {2}", param.Name, m_min, m_max));
		}
	}
}

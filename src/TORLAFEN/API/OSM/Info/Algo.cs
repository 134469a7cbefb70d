using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>An algorithm as an Algo element of the server's list describes it.</summary>
	internal class Algo : IAlgo, IAlgoParams
	{
		readonly List<AlgoParam> m_params = new List<AlgoParam>();

		internal Algo(XmlElement element)
		{
			AlgoName = element.GetAttribute("Name");
			// OrderTypes and OrderFlags stay null when the attribute is absent, so callers must
			// test for null, not only for empty.
			if (element.HasAttribute("OrderTypes"))
				OrderTypes = ParseAll<Data.OrderType>(element.GetAttribute("OrderTypes"));
			if (element.HasAttribute("OrderFlags"))
				OrderFlags = ParseAll<Data.OrderFlags>(element.GetAttribute("OrderFlags"));
			var others = new List<XmlElement>();
			// Param children become parameters; every other child element is kept unchanged, in
			// document order, in OtherDetails.
			foreach (XmlElement child in element.SelectNodes("*"))
				if (child.Name == "Param")
					m_params.Add(new AlgoParam(child));
				else
					others.Add(child);
			OtherDetails = others.ToArray();
		}

		static T[] ParseAll<T>(string text)
		{
			// Space-separated names; an unknown name makes Enum.Parse throw, so one bad entry
			// fails the whole Algo element.
			return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => (T)Enum.Parse(typeof(T), s)).ToArray();
		}

		public string AlgoName { get; }
		public IEnumerable<Data.OrderType> OrderTypes { get; }
		public IEnumerable<Data.OrderFlags> OrderFlags { get; }
		public IAlgoParams Params => this;
		public XmlElement[] OtherDetails { get; }

		/// <summary>
		/// The first parameter with exactly that name, or null when none matches.
		/// </summary>
		AlgoParam IAlgoParams.this[string name] => m_params.Find(p => p.Name == name);

		IEnumerator<AlgoParam> IEnumerable<AlgoParam>.GetEnumerator()
		{
			return m_params.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_params.GetEnumerator();
		}
	}
}

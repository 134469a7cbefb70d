using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>
	/// The algorithms the server offers, read from the list's text: an AlgoList element of Algo
	/// elements, each with its Param elements.
	/// </summary>
	public class AlgoList : IAlgoList
	{
		readonly List<IAlgo> m_algos = new List<IAlgo>();

		internal AlgoList(string text)
		{
			var document = new XmlDocument();
			document.LoadXml(text);
			foreach (XmlElement element in document.DocumentElement.SelectNodes("Algo"))
				m_algos.Add(new Algo(element));
		}

		public IEnumerable<IAlgo> Items => m_algos;

		/// <summary>Throws when the draft's algorithm, order type, flags or parameter values are not ones the list allows.</summary>
		public void ValidateRootDraft(OrderDraft draft)
		{
			var root = draft.ExtData as RootOrder;
			if (root == null)
				throw new ArgumentException("The order has no algorithm");
			IAlgo algo = m_algos.Find(a => a.AlgoName == root.AlgoName);
			if (algo == null)
				throw new ArgumentException(string.Format("Algorithm \"{0}\" not found", root.AlgoName));
			if (algo.OrderTypes != null && !algo.OrderTypes.Contains(draft.Type))
				throw new ArgumentException(string.Format("{0} does not take {1} orders", algo.AlgoName, draft.Type));
			if (algo.OrderFlags != null && !algo.OrderFlags.Contains(draft.Flags))
				throw new ArgumentException(string.Format("{0} does not take {1} orders", algo.AlgoName, draft.Flags));
			foreach (AlgoParam param in algo.Params)
			{
				OSM.AlgoParam value = root.AlgoParams[param.Name];
				if (value == null)
					throw new ArgumentException(string.Format("{0} has no value", param.Name));
				param.DataDomain.ValidateParam(value);
			}
		}
	}
}

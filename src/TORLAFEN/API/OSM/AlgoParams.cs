using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN.API.OSM
{
	/// <summary>The parameter values of an algo order, found by name.</summary>
	public class AlgoParams : IEnumerable<AlgoParam>
	{
		readonly List<AlgoParam> m_params = new List<AlgoParam>();

		/// <summary>A parameter's value; null when the order has none of that name.</summary>
		public AlgoParam this[string name] => m_params.Find(p => p.Name == name);

		/// <summary>Adds the value, or replaces the one of the same name.</summary>
		public void AddParam(AlgoParam param)
		{
			m_params.RemoveAll(p => p.Name == param.Name);
			m_params.Add(param);
		}

		public IEnumerator<AlgoParam> GetEnumerator()
		{
			return m_params.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

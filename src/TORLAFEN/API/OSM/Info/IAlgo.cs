using System.Collections.Generic;
using System.Xml;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>An algorithm the server runs for algo (OSM) orders.</summary>
	public interface IAlgo
	{
		string AlgoName { get; }
		/// <summary>The order types the algorithm takes; null for any.</summary>
		IEnumerable<Data.OrderType> OrderTypes { get; }
		/// <summary>The order flags the algorithm takes; null for any.</summary>
		IEnumerable<Data.OrderFlags> OrderFlags { get; }
		IAlgoParams Params { get; }
		/// <summary>The algorithm's other elements in the list (e.g. Description).</summary>
		XmlElement[] OtherDetails { get; }
	}
}

using System.Collections.Generic;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>The parameters an algorithm takes, found by name.</summary>
	public interface IAlgoParams : IEnumerable<AlgoParam>
	{
		AlgoParam this[string name] { get; }
	}
}

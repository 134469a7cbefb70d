using System.Collections.Generic;

namespace TORLAFEN.API.OSM.Info
{
	/// <summary>The algorithms the server offers.</summary>
	public interface IAlgoList
	{
		IEnumerable<IAlgo> Items { get; }
	}
}

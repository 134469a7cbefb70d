using Data = TORLAFEN.Data;

namespace TORLAFEN.API.OSM
{
	/// <summary>Extended data of an algo (OSM) root order: the algorithm and its parameter values.</summary>
	public class RootOrder : Data.ExtendedData
	{
		public RootOrder(string algoName, AlgoParams algoParams)
		{
			AlgoName = algoName;
			AlgoParams = algoParams;
		}

		public string AlgoName { get; }
		public AlgoParams AlgoParams { get; }
	}
}

using TORLAFEN.API.OSM.Info;

namespace TORLAFEN.API.OSM
{
	/// <summary>The algo list asked for by LoadOsmAlgoList has come.</summary>
	public delegate void OnOsmAlgoListLoadedEvent(IAlgoList algoList);

	/// <summary>The server has changed its algo list; it is to be loaded again.</summary>
	public delegate void OnOsmAlgoListUpdatedEvent();
}

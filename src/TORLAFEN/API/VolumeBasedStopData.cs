using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>Extended data of a volume-based stop (OrderDraft.SetVBSData).</summary>
	public class VolumeBasedStopData : Data.ExtendedData
	{
		public int Volume { get; set; }
	}
}

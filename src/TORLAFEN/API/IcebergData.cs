using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>Extended data of an iceberg order: the quantity shown at a time.</summary>
	public class IcebergData : Data.ExtendedData
	{
		public int ShowVolume { get; set; }
	}
}

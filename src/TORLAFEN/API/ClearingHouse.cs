using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class ClearingHouse : NamedObject
	{
		internal ClearingHouse(Data.ClearingHouse item)
		{
			ID = item.ID;
			Name = item.Name;
		}

		/// <summary>The GTX clearing house (an FX venue) by its name.</summary>
		public bool IsGTX => string.Equals(Name, "GTX", System.StringComparison.OrdinalIgnoreCase);
	}
}

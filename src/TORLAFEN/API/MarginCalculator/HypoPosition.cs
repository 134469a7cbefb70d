namespace TORLAFEN.API.MarginCalculator
{
	/// <summary>A position the margin is to be worked out as if it were held, as the range its net may take.</summary>
	public class HypoPosition
	{
		public Contract Contract { get; set; }
		public int MinHypoNet { get; set; }
		public int MaxHypoNet { get; set; }
	}
}

/*
 * Hypothetical position row for the margin calculator UI. Positions sort by symbol ignoring case,
 * and clones are shallow member copies.
 */
using System.Xml.Serialization;

using TORLAFEN.UI;

namespace TORLAFEN.API.UI.MarginCalculator
{
	[XmlSerializable]
	public class HypoPosition : HypoBase
	{
		public HypoPosition()
		{
		}

		public HypoPosition( Contract contract ) : base( contract )
		{
		}

		public HypoPosition( string symbol ) : base ( symbol )
		{
		}

		public int CompareTo( HypoPosition other )
		{
			return string.Compare( Symbol, other.Symbol, true );
		}

		internal TORLAFEN.API.MarginCalculator.HypoPosition ToAPI()
		{
			// Both net bounds get the same Qty, so the API position describes one fixed net rather
			// than a range.
			return new TORLAFEN.API.MarginCalculator.HypoPosition()
			{
				Contract = Hub.Instance.Client.Contracts[ this.Symbol ],
				MinHypoNet = this.Qty,
				MaxHypoNet = this.Qty
			};
		}

		public HypoPosition Clone()
		{
			return this.MemberwiseClone() as HypoPosition;
		}
	}
}

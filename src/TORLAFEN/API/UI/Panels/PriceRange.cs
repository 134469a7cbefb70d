/*
 * Value pair that holds a low and a Hight price as doubles.
 */
using System.Windows.Forms;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Panels
{
	public struct PriceRange
	{
		public double Low { get; set; }

		public double Hight { get; set; }
	}
}

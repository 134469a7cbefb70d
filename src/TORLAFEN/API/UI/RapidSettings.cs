using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The settings of rapid order entry: the quantities offered as buttons and whether an order
	/// is confirmed before it goes out.
	/// </summary>
	[XmlSerializable]
	public class RapidSettings
	{
		[XmlSerializable]
		public int[] Quantities = { 1, 2, 5, 10 };
		public bool Confirm = true;

		public RapidSettings Clone()
		{
			return new RapidSettings { Quantities = (int[])Quantities.Clone(), Confirm = Confirm };
		}
	}
}

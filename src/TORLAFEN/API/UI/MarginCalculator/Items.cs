/*
 * Provides hypothetical fill and placeholder items for the margin calculator, along with a two-key
 * comparer that sorts them.
 */
using System.Collections.Generic;

using TORLAFEN.API;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.MarginCalculator
{
	class HypoFill
	{
		public Contract Contract;
		public int Qty;
	}

	class HypoNewItem : HypoBase
	{
		public static readonly string Text = "+";
		public static readonly string AddPrompt = Resources.Localize("Add");
		public static readonly HypoNewItem Instance = new HypoNewItem();

		HypoNewItem() { }
	}

	class HypoBaseComparer : IComparer<HypoBase>
	{
		int _Inverse;
		IComparer<HypoBase> _First, _Second;

		public HypoBaseComparer(IComparer<HypoBase> first, IComparer<HypoBase> second, bool inverse)
		{
			_First = first;
			_Second = second;
			_Inverse = inverse ? 1 : -1;
		}

		/// <summary>
		/// The second comparer only breaks ties. The result is multiplied by 1 when inverse is true
		/// and by -1 otherwise, so a first result of 3 becomes -3. Pairs with the placeholder or a
		/// null Contract are always multiplied by -1.
		/// </summary>
		public int Compare(HypoBase x, HypoBase y)
		{
			int r = _First.Compare(x, y);
			if(0 == r)
				r = _Second.Compare(x, y);
			return r * ((x is HypoNewItem ||
                y is HypoNewItem ||
                x.Contract == null ||
				y.Contract == null) ? -1 : _Inverse);
		}
	}
}

using System.ComponentModel;

namespace TORLAFEN.Chart.Controls
{
	/// <summary>
	/// Offers the line widths 1 to 5 that the width combos list; other whole numbers may be typed.
	/// </summary>
	public class LineWidthConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new int[] { 1, 2, 3, 4, 5 });
		}
	}
}

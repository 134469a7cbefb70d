/*
 * Holds the colors, fonts, row banding and grid options of a quotes display, with the whole class
 * marked for XML serialization. Colors and fonts are kept as StoredColor and StoredFont built from
 * System.Drawing values. Clone makes a memberwise copy and then reassigns every color and font
 * field from its value converted to Color or Font.
 */
using System;
using System.Drawing;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI
{
	[XmlSerializable]
	public class QuotesDisplayConfig : ICloneable
	{
		public StoredFont DefaultFont = new StoredFont(FontFamily.GenericSansSerif.Name, 8, FontStyle.Regular);
		public StoredColor DefaultFontColor = new StoredColor(SystemColors.WindowText);
		/// <summary>
		/// Left at the enum's default value.
		/// </summary>
		public HighlightMethod HighlightMethod;
		/// <summary>
		/// Tick colors come from Global: clShort for down ticks and clLong for up ticks.
		/// </summary>
		public StoredColor DownTickColor = new StoredColor(Global.clShort);
		public StoredColor EvenRowColor = new StoredColor(Color.LightGray);
		public StoredFont HeaderFont = new StoredFont(FontFamily.GenericSansSerif.Name, 8);
		public StoredColor HeaderFontColor = new StoredColor(Color.White);
		public StoredColor HeaderRowColor = new StoredColor(Color.FromArgb(0, 102, 204));
		public StoredColor HorizontalGridColor = new StoredColor(Color.FromArgb(192, 192, 192));
		public StoredColor NewHighColor = new StoredColor(Color.Chartreuse);
		public StoredColor NewLowColor = new StoredColor(Color.Red);
		public StoredColor OddRowColor = new StoredColor(Color.White);
		public bool RotateEvenRowColor = true;
		public int RowsToRotateEvenRowColor = 1;
		public StoredColor SelectedRowColor = new StoredColor(Color.FromArgb(185, 185, 255));
		public bool ShowHorizontalGrid = true;
		public bool ShowVerticalGrid = true;
		public bool SymbolsAsColumns;
		public StoredColor UpTickColor = new StoredColor(Global.clLong);
		public bool UseOddColorForBlank;
		public StoredColor VerticalGridColor = new StoredColor(Color.FromArgb(192, 192, 192));

		public object Clone()
		{
			// MemberwiseClone copies the bools, the int and the enum; the reassignments below give
			// the copy its color and font fields through the conversions.
			QuotesDisplayConfig newConfig = (QuotesDisplayConfig)MemberwiseClone();
			newConfig.HeaderRowColor = (Color)HeaderRowColor;
			newConfig.OddRowColor = (Color)OddRowColor;
			newConfig.EvenRowColor = (Color)EvenRowColor;
			newConfig.SelectedRowColor = (Color)SelectedRowColor;
			newConfig.HeaderFont = (Font)HeaderFont;
			newConfig.HeaderFontColor = (Color)HeaderFontColor;
			newConfig.DefaultFont = (Font)DefaultFont;
			newConfig.DefaultFontColor = (Color)DefaultFontColor;
			newConfig.UpTickColor = (Color)UpTickColor;
			newConfig.DownTickColor = (Color)DownTickColor;
			newConfig.NewHighColor = (Color)NewHighColor;
			newConfig.NewLowColor = (Color)NewLowColor;
			newConfig.VerticalGridColor = (Color)VerticalGridColor;
			newConfig.HorizontalGridColor = (Color)HorizontalGridColor;
			return newConfig;
		}
	}
}

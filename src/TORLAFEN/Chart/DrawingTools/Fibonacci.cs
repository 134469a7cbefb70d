/*
 * Holds the shared settings of the Fibonacci drawing tools: a fixed table of eight default ratios,
 * an editable copy of them, one optional color per level, and which contiguous range of levels is
 * active. Subclasses read FirstLevel through LastLevel, Levels and GetColor when they draw. Every
 * setter that changes a value calls RaiseRefresh, and setters given an unchanged or out-of-range
 * value do nothing. The Colors and Levels arrays are the serialized form, while Color0–Color7 and
 * Level0–Level7 only expose their slots to the property grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using TORLAFEN.UI;
using System.Drawing.Drawing2D;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart;

namespace TORLAFEN.Chart.DrawingTools
{
	public class Fibonacci : Line
	{
		public Fibonacci()
		{
			LineStyle.Style = DashStyle.Dash;
			// Every slot starts empty so GetColor falls back to the object's own color; only
			// indices 2, 3 and 4 then get their own default colors.
			for (int i = 0; i < numbers.Length; i++)
				Colors[i] = System.Drawing.Color.Empty;
			Colors[2] = System.Drawing.Color.Green;
			Colors[3] = System.Drawing.Color.Yellow;
			Colors[4] = System.Drawing.Color.Red;
			// Cloned so that editing a level never changes the shared static table.
			Levels = (double[])numbers.Clone();
		}

		[XmlSerializable]
		[DisplayName("# levels"), Category("Fibonacci")]
		public int CountLevels
		{
			get { return _CountLevels; }
			set
			{
				// Accepts 1 through 8; a rejected value is silently ignored rather than clamped.
				if ((_CountLevels != value) && (value > 0) && (value <= numbers.Length))
				{
					_CountLevels = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Fibonacci")]
		[XmlSerializable]
		[DisplayName("First level")]
		public int FirstLevel
		{
			get { return _FirstLevel; }
			set
			{
				// Accepts 0 through 6, so index 7 can never be the first level; rejected values
				// are ignored.
				if ((_FirstLevel != value) && (value >= 0) && (value < numbers.Length - 1))
				{
					_FirstLevel = value;
					RaiseRefresh();
				}
			}
		}

		[Category("Fibonacci, Colors")]
		[DisplayName("Multicolor")]
		[RefreshProperties(RefreshProperties.All)]
		[XmlSerializable]
		public bool Multicolor
		{
			get { return _Multicolor; }
			set 
			{ 
				if (_Multicolor != value)
				{
					_Multicolor = value; 
					RaiseRefresh();
				}
			}
		}

		[DisplayName("Color #1")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color0 { get { return GetColor(0); } set { SetColor(0, value); } }

		[DisplayName("Color #2")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color1 { get { return GetColor(1); } set { SetColor(1, value); } }

		[DisplayName("Color #3")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color2 { get { return GetColor(2); } set { SetColor(2, value); } }

		[DisplayName("Color #4")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color3 { get { return GetColor(3); } set { SetColor(3, value); } }

		[DisplayName("Color #5")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color4 { get { return GetColor(4); } set { SetColor(4, value); } }

		[DisplayName("Color #6")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color5 { get { return GetColor(5); } set { SetColor(5, value); } }

		[DisplayName("Color #7")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color6 { get { return GetColor(6); } set { SetColor(6, value); } }

		[DisplayName("Color #8")]
		[Category("Fibonacci, Colors")]
		public System.Drawing.Color Color7 { get { return GetColor(7); } set { SetColor(7, value); } }

		protected int LastLevel
		{
			// Clamped to the last table index. With FirstLevel 0 and CountLevels 6, min(7, 5) = 5
			// gives levels 0–5; with FirstLevel 4, min(7, 9) = 7.
			get { return Math.Min(numbers.Length - 1, FirstLevel + CountLevels - 1); }
		}

		[DisplayName("Level #1")]
		[Category("Fibonacci, Levels")]
		public double Level0 { get { return Levels[0]; } set { SetLevel(0, value); } }

		private void SetLevel(int p, double value)
		{
			if (Levels[p] != value)
			{
				Levels[p] = value;
				RaiseRefresh();
			}
		}

		[Category("Fibonacci, Levels")]
		[DisplayName("Level #2")]
		public double Level1 { get { return Levels[1]; } set { SetLevel(1, value); } }

		[DisplayName("Level #3")]
		[Category("Fibonacci, Levels")]
		public double Level2 { get { return Levels[2]; } set { SetLevel(2, value); } }

		[Category("Fibonacci, Levels")]
		[DisplayName("Level #4")]
		public double Level3 { get { return Levels[3]; } set { SetLevel(3, value); } }

		[Category("Fibonacci, Levels")]
		[DisplayName("Level #5")]
		public double Level4 { get { return Levels[4]; } set { SetLevel(4, value); } }

		[Category("Fibonacci, Levels")]
		[DisplayName("Level #6")]
		public double Level5 { get { return Levels[5]; } set { SetLevel(5, value); } }

		[Category("Fibonacci, Levels")]
		[DisplayName("Level #7")]
		public double Level6 { get { return Levels[6]; } set { SetLevel(6, value); } }

		[DisplayName("Level #8")]
		[Category("Fibonacci, Levels")]
		public double Level7 { get { return Levels[7]; } set { SetLevel(7, value); } }

		protected TORLAFEN.UI.StoredColor GetColor(int p)
		{
			TORLAFEN.UI.StoredColor c = Colors[p];
			System.Drawing.Color plain = c;
			// An empty color, or one whose Name is "0", counts as unset and is replaced by the
			// object's Color.
			if((plain.IsEmpty)||(plain.Name == "0")) c = Color;
			return c;
		}

		private void SetColor(int n, TORLAFEN.UI.StoredColor value)
		{
			if (Colors[n] != value)
			{
				Colors[n] = value;
				RaiseRefresh();
			}
		}

		protected override TORLAFEN.Chart.DrawingTools.CornerType Corners
		{
			get
			{
				return CornerType.Line;
			}
		}

		/// <summary>
		/// Its length fixes the size of Colors and Levels and the valid ranges of CountLevels and
		/// FirstLevel.
		/// </summary>
		private static double[] numbers = new double[] { 0, 0.236, 0.382, 0.5, 0.618, 1, 1.618, 2.618 };
		
		public override IEnumerable<ExpressionName> LineNames
		{
			get
			{
				for (int i = FirstLevel; i <= LastLevel; i++)
				{
					// Without Multicolor, every name carries the line style's single color.
					System.Drawing.Color color = Multicolor ? GetColor(i) : LineStyle.Color;
					// The name is built from the default ratio, not the edited Levels value: index
					// 4 gives Math.Round(61.8) = 62, so the name is Fibo62 followed by the ID in
					// parentheses.
					yield return new ExpressionName(string.Format("Fibo{0}({1})", Math.Round(numbers[i] * 100.0), ID), color, this);
				}
			}
		}

		private int _FirstLevel;
		/// <summary>
		/// Defaults to 6 levels, which with FirstLevel 0 shows the ratios 0 through 1.
		/// </summary>
		private int _CountLevels = numbers.Length - 2;

		[XmlSerializable]
		public StoredColor[] Colors = new StoredColor[numbers.Length];

		[XmlSerializable]
		public double[] Levels = new double[numbers.Length];

		private bool _Multicolor = true;
	}
}

/*
 * Small shared helpers for charting: property category names, color construction and mixing, type
 * and format string shortcuts, turning a formula string into an identifier-safe name, and copying
 * an object by serializing it.
 */
using System;
using System.Drawing;
using TORLAFEN.UI.Storage;
using System.IO;

namespace TORLAFEN.Chart
{
	public static class Tools
	{
		public const string GeneralCategory = "General";
		public const string ShowAlertsCategory = "Show Alerts";
		public const string DisplacementProperty = "Displacement";
		public const string TickByTickUpdateProperty = "TickByTickUpdate";
		public static Color ColorFromRGB(double R, double G, double B)
		{
			// Each value is truncated toward zero; Color.FromArgb throws for results outside
			// 0–255.
			return Color.FromArgb((int)R, (int)G, (int)B);
		}

		public static string GetSimplifiedType(Type type)
		{
			if (type == typeof(int)) return "int"; else if (type == typeof(string)) return "string";
			return type.FullName;
		}

		public static string ObfuscatedFormula(string p)
		{
			string res = string.Empty;
			for (int i = 0; i < p.Length; i++)
			{
				char ch = p[i];
				// A leading digit gets an underscore prefix, and symbols not listed become
				// underscores; for example 3+a% becomes _3PlusaPercent.
				if ((i == 0) && char.IsDigit(ch)) res += '_';
				if (ch == '%') res += "Percent";
				else if (ch == '+') res += "Plus";
				else if (ch == '-') res += "Minus";
				else if (ch == '/') res += "Slash";
				else if (ch == '*') res += "Star";
				else if (ch == '&') res += "Amp";
				else if (ch == '$') res += "Dollar";
				else if (ch == '@') res += "At";
				else if (ch == '<') res += "Less";
				else if (ch == '>') res += "Greater";
				else if (ch == '=') res += "Equal";
				else if (!char.IsLetterOrDigit(ch)) res += '_';
				else res += ch;
			}
			return res;
		}

		public static T[] ToArray<T>(T obj)
		{
			return new T[] { obj };
		}

		public static string MorePreciseFormat(string Format)
		{
			// Drops the first character and adds one decimal under an f prefix, so N2 becomes f3;
			// a non-numeric tail makes int.Parse throw.
			if (Format.Length > 1)
			{
				return string.Format("f{0}", int.Parse(Format.Substring(1)) + 1);
			}
			return Format;
		}

		public static Color MixColor(Color C1, Color C2, int Weight1)
		{
			// C1 has weight Weight1 and C2 has weight 1, with integer division and an opaque
			// result. For red, (200×3+100)/4 = 175.
			int Weight2 = Weight1 + 1;
			return Color.FromArgb((C1.R * Weight1 + C2.R) / Weight2, (C1.G * Weight1 + C2.G) / Weight2, (C1.B * Weight1 + C2.B) / Weight2);
		}

		public static T Clone<T>(T obj)
		{
			StringWriter S = new StringWriter();
			// Uses the runtime type for both writing and reading back, so a null obj throws.
			Serializer.Get(obj.GetType()).Serialize(S, obj);
			return (T)Serializer.Get(obj.GetType()).Deserialize(new StringReader(S.ToString()));
		}
	}
}

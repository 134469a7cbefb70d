using System.Text;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Resource keys hold control characters as escapes: a line break is "\n", a tab "\t".
	/// </summary>
	internal static class ControlCharsExtensions
	{
		public static string EscapeControlChars(this string s)
		{
			return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
		}

		public static string UnescapeControlChars(this string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 'r' ? '\r' : n == 'n' ? '\n' : n == 't' ? '\t' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

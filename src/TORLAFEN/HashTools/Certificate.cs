using System;
using System.Text.RegularExpressions;

namespace TORLAFEN.HashTools
{
	public class Certificate
	{
		private string m_AppTitle;
		private string m_Version;
		private string m_HashCode;

		public string AppTitle { get { return m_AppTitle; } }
		public string Version { get { return m_Version; } }
		public string HashCode { get { return m_HashCode; } }

		public Certificate(string AppTitle, string Version, string HashCode)
		{
			m_AppTitle = AppTitle;
			m_Version = Version;
			m_HashCode = HashCode;
		}

		public Certificate(string Value)
		{
			Parse(Value);
		}

		/// <summary>
		/// Accepts both assembly-name formats, with and without Culture. If neither matches, the
		/// fields get fallback values instead of an exception.
		/// </summary>
		public void Parse(string Value)
		{
			// New .NET 4.0 certificates will have a Culture attribute
			Regex rxNet4 = new Regex(@"^(?<AppName>.*?),\s\bVersion=\b(?<Version>.*?),\s\bCulture=\b(?<Culture>.*?),\s\bPublicKeyToken=(?<HashCode>.*)$");

			// Former .NET 2.0 and 3.0 certificates don't have a Culture attribute
			Regex rxNet2 = new Regex(@"^(?<AppName>.*?),\s\bVersion=\b(?<Version>.*?),\s\bHashCode=(?<HashCode>.*)$");

			// Try "new" one first
			Match m = rxNet4.Match(Value);
			// Both patterns are always run; the Culture form wins when both match.
			Match m2 = rxNet2.Match(Value);

			// The following satisfies the compiler as unambiguous. There is no way to get an
			// exception here since matching a .NET 4.0 doesn't count for a .NET 2.0 and vice-versa
			Match mToUse = m.Success ? m : m2.Success ? m2 : null;

			if (null != mToUse)
			{
				m_AppTitle = mToUse.Groups["AppName"].Value;
				m_Version = mToUse.Groups["Version"].Value;
				m_HashCode = mToUse.Groups["HashCode"].Value;
			}
			else
			{
				// Parse never throws on bad input and always leaves non-null fields behind.
				m_AppTitle = "Unknown App";
				m_Version = "";
				m_HashCode = "";
			}
		}

		public string AppTitleVersion
		{
			get { return string.Format("{0} {1}", m_AppTitle, m_Version); }
		}

		public string StrongName
		{
			get { return ToString(); }
		}

		/// <summary>
		/// Always writes the HashCode form without Culture, so a string parsed from the Culture
		/// form does not round-trip.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}, Version={1}, HashCode={2}", m_AppTitle, m_Version, m_HashCode);
		}
	}
}

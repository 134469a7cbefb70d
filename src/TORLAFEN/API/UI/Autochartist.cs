/*
 * Turns Autochartist XML responses into objects. The generic class deserializes a response string
 * or file into T, and the static class finds a response's content type from the first element
 * under the AutochartistAPI root. Both paths retry once after re-encoding element text and quoted
 * values, because a raw '&' makes the XML unparseable. Parse failures return null or
 * ResponseContentType.Unknown rather than throwing. GetContentTypeFromFile does not check that the
 * file exists, unlike GetResultFromFile.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace TORLAFEN.API.UI
{
	public abstract class Autochartist<T> : PartialComparableList<T> where T : class, IPartialComparable
	{
		/// <summary>
		/// Returns null when the file does not exist; otherwise reads the whole file and hands the
		/// text to GetResult.
		/// </summary>
		public static T GetResultFromFile(string fileName)
		{
			if (!File.Exists(fileName))
				return null;

			using (StreamReader streamReader = new StreamReader(fileName))
			{
				return GetResult(streamReader.ReadToEnd());
			}
		}

		public static T GetResult(string xmlData)
		{
			// The root override maps the AutochartistAPI element onto T itself, so the result is a
			// single T rather than the list type.
			XmlRootAttribute rootAttribute = new XmlRootAttribute();
			rootAttribute.ElementName = Autochartist.XmlRoot;
			rootAttribute.IsNullable = true;
			XmlSerializer serializer = new XmlSerializer(typeof(T), rootAttribute);

			try
			{
				using (StringReader reader = new StringReader(xmlData))
				{
					return (T)serializer.Deserialize(reader);
				}
			}
			catch
			{
				// The second attempt parses text with ampersands escaped; if that also fails, the
				// exception is swallowed and null is returned.
				try
				{
					using (StringReader reader = new StringReader(Autochartist.EscapeAmpersand(xmlData)))
					{
						return (T)serializer.Deserialize(reader);
					}
				}
				catch
				{
				}
			}
			return null;
		}
	}

	public static class Autochartist
	{
		/// The root element
		public const string XmlRoot = "AutochartistAPI";

		/// <summary>
		/// Gets the content type of a file.
		/// </summary>
		/// <param name="fileName">The file to analyze</param>
		/// <returns>The content type</returns>
		public static ResponseContentType GetContentTypeFromFile(string fileName)
		{
			using (StreamReader streamReader = new StreamReader(fileName))
			{
				return GetContentType(streamReader.ReadToEnd());
			}
		}

		/// <summary>
		/// Gets the content type of a string.
		/// </summary>
		/// <param name="xmlData">The response string to analyze</param>
		/// <returns>The content type</returns>
		public static ResponseContentType GetContentType(string xmlData)
		{
			if (String.IsNullOrEmpty(xmlData))
				return ResponseContentType.Unknown;

			XmlReaderSettings readerSettings = new XmlReaderSettings();
			readerSettings.IgnoreComments = true;
			readerSettings.IgnoreWhitespace = true;

			using (StringReader reader = new StringReader(xmlData))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
				{
					try
					{
						// Reads node by node until it reaches the AutochartistAPI element, then
						// takes the name of the following node as the content type.
						while (!xmlReader.EOF)
						{
							xmlReader.Read();

							if (xmlReader.Name == XmlRoot)
							{
								xmlReader.Read();

								// An empty name means the node after the root is not an element.
								// Escaping is tried once, and if escaping changed nothing the
								// result is Unknown, which stops the recursion.
								if (String.IsNullOrEmpty(xmlReader.Name))
								{
									string escapedData = EscapeAmpersand(xmlData);
									if (escapedData == xmlData)
										return ResponseContentType.Unknown;
									return GetContentType(escapedData);
								}
								try
								{
									// Enum.Parse is case-sensitive here, so the element name must
									// match a member exactly; any other name gives Unknown.
									return (ResponseContentType)Enum.Parse(typeof(ResponseContentType), xmlReader.Name);
								}
								catch (ArgumentException)
								{
									return ResponseContentType.Unknown;
								}
							}
						}
					}
					catch
					{
						// Malformed XML file handling
					}
				}
			}
			return ResponseContentType.Unknown;
		}


        /// <summary>
        /// The first alternative captures text between a '&gt;' and the next '&lt;' whose last
        /// character is not '&gt;'. The second captures text between double quotes. Groups s and e
        /// keep the delimiters, so only group c is re-encoded.
        /// </summary>
        private const string EscapePattern = @"(?<s>>)(?<c>.+?(?<!>))(?<e><)|(?<s>"")(?<c>.+?)(?<e>"")";
        public static string EscapeAmpersand(string str)
        {
            return Regex.Replace(str, EscapePattern, m => MatchEvaluator(m), RegexOptions.Compiled);
        }

        private static string MatchEvaluator(Match m)
        {
            var value = m.Groups["c"].Value;
            // Decoding before encoding keeps entities that are already escaped from being escaped
            // twice, for example "&amp;" stays as it is while "A&B" becomes "A&amp;B".
            var encodedValue = HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(value));
            return m.Groups["s"].Value + encodedValue + m.Groups["e"].Value;
        }
	}
}

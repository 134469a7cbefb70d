/*
 * Splits one CSV line into fields, with the one-argument overload using a comma. A field may be
 * wrapped in double quotes so it can hold the separator. A quote that opens mid-field, or a quoted
 * field left unclosed, throws FormatException.
 */
#region using

using System;
using System.Collections.Generic;

#endregion

namespace TORLAFEN.CSV
{
    public static class CSVHelpers
    {
        public static string[] CSVSplit(string str)
        {
            return CSVSplit(str, ',');
        }

        public static string[] CSVSplit(string str, char seperator)
        {
            var parts = new List<string>(str.Length + 1);
            var slice = new char[str.Length];
            int sliceIndex = 0, quoteCount = 0;

            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                bool isEndChar = i == str.Length - 1;

                // quoteCount counts the quotes in the current field, and an odd count means the
                // scan is inside quotes. Opening and closing quotes are dropped and a doubled
                // quote keeps one, so "a""b",c gives a"b and c.
                if (ch == '\"')
                {
                    if (quoteCount == 0 && sliceIndex > 0)
                    {
                        throw new FormatException(string.Format("Invalid entry in report. Quotes contained in field not wrapped in quotes: {0}",str));
                    }
                    quoteCount++;
                }
                if (ch == seperator && quoteCount%2 == 0)
                {
                    parts.Add(new string(slice, 0, sliceIndex));
                    sliceIndex = 0;
                    quoteCount = 0;
                    // A trailing separator yields a final empty field, so a, gives a and an empty
                    // string.
                    if (isEndChar)
                        parts.Add("");
                }
                else if (isEndChar)
                {
                    if (ch != '\"')
                        slice[sliceIndex++] = ch;
                    if (quoteCount%2 == 0)
                        parts.Add(new string(slice, 0, sliceIndex));
                    else
                        throw new FormatException(string.Format("Invalid entry in report. \" expected: {0}",str));
                }
                else if (ch != '\"' || (quoteCount%2 == 1 && quoteCount != 1)) //filter out surroundings
                    slice[sliceIndex++] = ch;
            }
            // An empty input never enters the loop and gives an empty array.
            return parts.ToArray();
        }
    }
}

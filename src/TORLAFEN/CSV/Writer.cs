/*
 * Writes items as CSV rows, one cell per ExportResolver in enumeration order, joined with commas.
 * A header row of the resolvers' Names can come first, and the optional progress callback runs
 * after each row.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace TORLAFEN.CSV
{
    public class Writer<T>
    {
        readonly IEnumerable<ExportResolver<T>> _resolvers;

        public Writer(IEnumerable<ExportResolver<T>> resolvers)
        {
            _resolvers = resolvers;
        }

        string GetEscapedValue(string value)
        {
            // Null becomes an empty cell. Quotes are doubled, and the value is wrapped in quotes
            // when it holds a comma or a quote. So a"b is written as "a""b", which CSVSplit reads
            // back as a"b.
            value = value ?? "";

            value = value.Replace("\"", "\"\"");
            if (value.Contains(',') || value.Contains('"'))
                return string.Format("{0}{1}{0}", '"', value);
            return value;
        }

        /// <summary>
        /// Header rows and item rows share this method; getValue picks either the Name or the
        /// Getter result for each resolver.
        /// </summary>
        void WriteSomething(TextWriter writer, Utils.Func<ExportResolver<T>, string> getValue)
        {
            var row = new List<string>();

            foreach (var field in _resolvers)
            {
                row.Add(GetEscapedValue(getValue(field)));
            }
            writer.WriteLine(string.Join(",", row.ToArray()));
        }

        void WriteHeader(TextWriter writer)
        {
            WriteSomething(writer, x => x.Name);
        }

        void WriteItem(TextWriter writer, T item)
        {
            WriteSomething(writer, x => x.Getter(item));
        }

        public void Write(TextWriter writer, IEnumerable<T> data)
        {
            Write(writer, data, null, true);
        }

        public void Write(TextWriter writer, IEnumerable<T> data, bool writeHeader)
        {
            Write(writer, data, null, writeHeader);
        }

        public void Write(TextWriter writer, IEnumerable<T> data, Utils.Action progress)
        {
            Write(writer, data, progress, true);
        }

        public void Write(TextWriter writer, IEnumerable<T> data, Utils.Action progress, bool writeHeader)
        {
            if (writeHeader)
                WriteHeader(writer);
            foreach (var item in data)
            {
                WriteItem(writer, item);
                if (progress != null)
                    progress();
            }
        }
    }
}

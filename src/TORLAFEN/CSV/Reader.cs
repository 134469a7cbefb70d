/*
 * Builds T objects from CSV text. Read(string[]) takes the first line as the header row and checks
 * that every resolver's Name appears in it. The four-argument Read then splits each later line
 * with CSVSplit. For each column, it calls the Setter of every resolver whose Name equals that
 * column's header, passing the trimmed cell.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace TORLAFEN.CSV
{
    public class Reader<T> where T : new()
    {
        readonly IEnumerable<ImportResolver<T>> _resolvers;

        public Reader(IEnumerable<ImportResolver<T>> resolvers)
        {
            _resolvers = resolvers;
        }

        private T CreateFromArray(string[] headers, string[] values)
        {
            var result = new T();
            // Extra trailing values are ignored, but fewer values than headers is an error.
            if (headers.Length > values.Length)
                throw new ArgumentException("Incorrect data format");
            for (int i = 0; i < headers.Length; i++)
            {
                string header = headers[i];
                string value = values[i].Trim();

                foreach (var field in _resolvers)
                {
                    if (header == field.Name)
                    {
                        field.Setter(result, value);
                    }
                }
            }
            return result;
        }

        public IEnumerable<T> Read(TextReader reader)
        {
            string text = reader.ReadToEnd();
            // Splitting on each character of Environment.NewLine and removing empty entries turns
            // \r\n into a single break, so empty lines never reach the parser.
            return Read(text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
        }

        public IEnumerable<T> Read(TextReader reader, string[] headers)
        {
            string text = reader.ReadToEnd();
            // Headers supplied by the caller are not checked against the resolvers, and parsing
            // starts at index 0.
            return Read(text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries), headers, 0);
        }

        public IEnumerable<T> Read(string[] lines)
        {
            var headers = CSVHelpers.CSVSplit(lines[0]);
            VerifyHeaders(headers);
            return Read(lines, headers, 1);
        }

        /// <summary>
        /// This is an iterator, so nothing is parsed and no error is thrown until the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<T> Read(string[] lines, string[] headers, int start)
        {
            for (int i = start; i < lines.Length; i++)
            {
                string line = lines[i];
                if (string.IsNullOrEmpty(line?.Trim())) //Skip empty lines
                    continue;
                string[] vals = null;
                T item;
                try
                {
                    vals = CSVHelpers.CSVSplit(line);

                    //Skip lines with a single value
                    if (vals.Length == 1)
                        continue;

                    //Skip header lines
                    if (Tools.CompareArrays(vals, headers))
                        continue;

                    item = CreateFromArray(headers, vals);
                }
                catch (Exception ex)
                {
                    // vals is still null when CSVSplit itself threw. The line number reported is
                    // the zero-based array index, so with a header row the first data line is #1.
                    vals = vals ?? new string[0];
                    throw new Exception(string.Format("Line #{0}: {1}; {2}; Headers({3}): {4} Split({5}): {6}", i,  ex.Message, line, headers.Length, string.Join(",", headers), vals.Length, string.Join(",", vals)));
                }
                yield return item;
            }
        }

        /// <summary>
        /// Returns false when the first line is missing or its headers fail VerifyHeaders. Errors
        /// opening the file are thrown, because the reader is created outside the try.
        /// </summary>
        public bool VerifyFileFormat(string filename)
        {
            //Just read headers
            using (TextReader reader = new StreamReader(filename))
            {
                try
                {
                    var headers = CSVHelpers.CSVSplit(reader.ReadLine());
                    VerifyHeaders(headers);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Header order and extra columns do not matter; only a resolver whose Name is absent
        /// causes a failure.
        /// </summary>
        private void VerifyHeaders(string[] headers)
        {
            foreach (var field in _resolvers)
            {
                if(!Array.Exists(headers, h => field.Name == h))
                {
                    throw new Exception("Not all fields found in report. Missing field: " + field.Name);
                }
            }
        }
    }
}

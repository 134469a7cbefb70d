/*
 * Maps names of chart series to fields of the generated expression class. KnownName accepts any
 * name the chart's FindReference resolves. Translate numbers each distinct name as __Series_n in
 * first-seen order. Flush declares a SeriesReferenceWrapper field for each name and, in
 * constructor scope, builds it from root.FindReference with the original name. In namespace scope
 * Flush emits the using directives those lines need. Names lists one entry per Y value of each
 * visible subseries.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.Expressions;
using TORLAFEN.Chart.Details;
using System.IO;

namespace TORLAFEN.Chart.Expressions
{
    class SeriesNameSolver : NameSolver
    {
        private ChartProfile Chart;

        /// <summary>
        /// A name's position in this list is the n in __Series_n. Both Flush scopes walk the list
        /// in the same order, so declarations and assignments line up.
        /// </summary>
        private List<string> SeriesImpl = new List<string>();

        public SeriesNameSolver(ChartProfile Chart)
        {
            this.Chart = Chart;
        }

        public string Translate(string Name, NameType NameType)
        {
            int index = SeriesImpl.IndexOf(Name);
            if (index == -1)
            {
                SeriesImpl.Add(Name);
                index = SeriesImpl.Count - 1;
            }

            // Example: "Close" first gives __Series_0 and "Volume" next gives __Series_1. "Close"
            // again returns __Series_0.
            return "__Series_" + index;
        }

        public bool KnownName(string Name, NameType NameType)
        {
            if (NameType == NameType.Parameterized) return false;
            return Chart.FindReference(Name) != null;
        }

        public void Flush(FlushScope Scope, TextWriter Writer)
        {
            if (Scope == FlushScope.Class)
            {
                int i = 0;
                foreach (string ser in SeriesImpl)
                {
                    Writer.WriteLine("{1} __Series_{0};", i++, typeof(TORLAFEN.Chart.Expressions.SeriesReferenceWrapper).Name);
                }
            }
            else if (Scope == FlushScope.Constructor)
            {
                int i = 0;
                foreach(string ser in SeriesImpl)
                {
                    // The original name goes into a string literal, so the series is looked up
                    // when the generated object is constructed.
                    Writer.WriteLine("__Series_{0} = new {2}(root.FindReference(\"{1}\"));", i++, ser, typeof(SeriesReferenceWrapper).Name);
                }
            }
            else if (Scope == FlushScope.Namespace)
            {
                Writer.WriteLine("using TORLAFEN.Chart;");
                Writer.WriteLine("using {0};", typeof(TORLAFEN.Chart.Expressions.SeriesReferenceWrapper).Namespace);
            }
        }

        public IEnumerable<ExpressionName> Names
        {
            get
            {
                foreach (TimeSeriesBase ts in Chart.TimeSeries)
                {
                    foreach (DataSeries ds in ts.SubSeries)
                    {
                        if (!ds.Visible) continue;
                        // Each Y value of a visible subseries becomes its own entry.
                        for (int i = 0; i < ds.CountY; i++)
                        {
                            // Master series entries use the plain Y value names. Other series use
                            // the title of a SeriesReference for that subseries and value index.
                            if (ts == Chart.MasterSeries)
                                yield return new ExpressionName(ds.YValueNames[i], ds.Style.Color, ds);
                            else
                            {
                                SeriesReference srn = new SeriesReference(ds, i);
                                yield return new ExpressionName(srn.Title, ds.Style.Color, ds);
                            }
                        }
                    }
                }
            }
        }

        public string Namespace
        {
            get { return "Series and Indicators"; }
        }

        public bool Functional
        {
            get { return false; }
        }
    }
}

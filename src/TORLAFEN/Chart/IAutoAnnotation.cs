/*
 * Contracts for annotations placed on a chart at a time and price, and for the providers that
 * supply them. A provider returns the annotations for a time range and timeframe and can be
 * activated and deactivated. It raises events when an annotation is added, removed or changed.
 * Each annotation refers back to its provider and can create its own drawing object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.DrawingTools;

namespace TORLAFEN.Chart
{
    public interface IAutoAnnotation
    {
        DateTime Point { get; }
        double Price { get; }
        string Text { get; }
        string Tooltip { get; }
        object GetTag(string Name);
        string AnchorTo { get; }
        Color BackColor { get; }
        Color ForeColor { get; }
        DrawingObject CreateContainer();
        IAutoAnnotationProvider Provider { get; }
    }

    public interface IAutoAnnotationProvider
    {
        IEnumerable<IAutoAnnotation> Get(DateTime From, DateTime To, Timeframe Timeframe, TimeSpan AlignStart);

        /// <summary>
        /// Browsable(false) hides these members from property grid editors.
        /// </summary>
        [Browsable(false)]
        IEnumerable<string> TagNames { get; }

        [Browsable(false)]
        string Name { get; }

        [Browsable(false)]
        HistoryTimeSeries History { get; set; }

        [Browsable(false)]
        bool MasterOnly { get; }

        void Activate();
        void Deactivate();

        event EventHandler Changed;
        event AddAnnotationEvent Add;
        event AnnotationEvent Remove;
        event AnnotationEvent AnnotationChanged;

        IAutoAnnotationProvider Clone();
    }
}

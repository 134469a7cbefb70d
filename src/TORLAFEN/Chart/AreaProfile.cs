using System;
using System.ComponentModel;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.UI;

namespace TORLAFEN.Chart
{
    /// <summary>
    /// The stored settings of one chart area: its scale, its share of the chart's height (in
    /// percent), its axes, its series and its drawings.
    /// </summary>
    public class AreaProfile
    {
        private TimeSeriesList _SeriesList = new TimeSeriesList();
        private string _Title = string.Empty;

        [Browsable(false)]
        public ChartProfile Profile { get; internal set; }

        [XmlSerializable, Browsable(false)]
        public AreaScale Scale { get; set; }

        [XmlSerializable, Browsable(false)]
        public double Height { get; set; }

        [XmlSerializable, Category("Scale"), DisplayName("Synchronized axes")]
        [Description("Indicates whether both Y axes of the area share their bounds")]
        public bool SynchronizedAxes { get; set; }

        [XmlSerializable, Category("Scale"), DisplayName("Primary axis"), TypeConverter(typeof(ExpandableObjectConverter))]
        public AxisSettings PrimaryAxis { get; set; } = new AxisSettings();

        [XmlSerializable, Category("Scale"), DisplayName("Secondary axis"), TypeConverter(typeof(ExpandableObjectConverter))]
        public AxisSettings SecondaryAxis { get; set; } = new AxisSettings();

        [XmlSerializable, Browsable(false)]
        public DrawingObjectList DrawingObjects { get; set; } = new DrawingObjectList();

        /// <summary>
        /// The series of the area; a list read from storage is linked to this area.
        /// </summary>
        [XmlSerializable, Browsable(false)]
        public TimeSeriesList SeriesList
        {
            get { return _SeriesList; }
            set
            {
                _SeriesList = value;
                _SeriesList.RestoreLinks(this);
            }
        }

        /// <summary>
        /// Titles of the area's series; setting it (to anything) makes it be built again.
        /// </summary>
        [Browsable(false)]
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(_Title))
                {
                    string[] titles = new string[SeriesList.Count];
                    for (int i = 0; i < titles.Length; i++)
                        titles[i] = SeriesList[i].Title;
                    return string.Join(", ", titles);
                }
                return _Title;
            }
            set { _Title = value; }
        }

        /// <summary>
        /// The area that holds the master series, for every other area; null for that one.
        /// </summary>
        [Browsable(false)]
        public AreaProfile MasterArea
        {
            get
            {
                AreaProfile master = Profile == null ? null : Profile.Areas.MasterArea;
                return master == this ? null : master;
            }
        }

        internal event TimeSeriesEvent SeriesAdded;
        internal event TimeSeriesEvent SeriesRemoved;

        public void Add(TimeSeriesBase Series)
        {
            SeriesList.Add(Series);
            Series.AreaProfile = this;
            Title = string.Empty;
            if (SeriesAdded != null)
                SeriesAdded(Series);
        }

        public void Remove(TimeSeriesBase Series)
        {
            Remove(Series, false);
        }

        /// <summary>
        /// Takes the series off the area; unless it is only being moved, an area left empty is
        /// removed from the chart.
        /// </summary>
        public void Remove(TimeSeriesBase Series, bool Move)
        {
            if (!SeriesList.Remove(Series))
                return;
            if (SeriesRemoved != null)
                SeriesRemoved(Series);
            Series.AreaProfile = null;
            Title = string.Empty;
            if (!Move && SeriesList.Count == 0 && Profile != null && Profile.Areas.MasterArea != this)
                Delete();
        }

        /// <summary>
        /// Removes the area with its series from the chart.
        /// </summary>
        public void Delete()
        {
            for (int i = SeriesList.Count - 1; i >= 0; i--)
            {
                TimeSeriesBase Series = SeriesList[i];
                if (SeriesRemoved != null)
                    SeriesRemoved(Series);
                SeriesList.RemoveAt(i);
                Series.AreaProfile = null;
            }
            if (Profile != null)
                Profile.Areas.Remove(this);
        }

        public override string ToString()
        {
            return Title;
        }
    }
}

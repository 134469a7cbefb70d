using System;
using System.Drawing;
using System.Xml;

namespace TORLAFEN.Chart.Details
{
    /// <summary>
    /// A point of a data series: its place on the time axis and one value per Y of the series.
    /// </summary>
    public class DataPoint : IComparable<DataPoint>
    {
        public readonly DataSeries Series;
        public IndexPoint IndexX;
        public int LocalX;
        public bool Empty;
        /// <summary>
        /// The series' total offset when the point was calculated; the point is drawn shifted by it.
        /// </summary>
        internal int _Offset;
        public readonly DataPointStyle Style = new DataPointStyle();
        private readonly double[] Values;

        public DataPoint(DataSeries Series, IndexPoint X, int LocalX)
        {
            this.Series = Series;
            this.IndexX = X;
            this.LocalX = LocalX;
            Values = new double[Series == null ? 1 : Math.Max(1, Series.AllCountY)];
        }

        public int X
        {
            get { return IndexX == null ? 0 : IndexX.X; }
        }

        public virtual DateTime Timestamp
        {
            get { return IndexX == null ? DateTime.MaxValue : IndexX.Timestamp; }
        }

        public virtual double this[int index]
        {
            get { return Values[index]; }
            set { Values[index] = value; }
        }

        public double Y
        {
            get { return this[KeyIndex]; }
            set { this[KeyIndex] = value; }
        }

        protected virtual int KeyIndex
        {
            get { return 0; }
        }

        /// <summary>
        /// The point as (bar position, value of the Y), shifted by its offset.
        /// </summary>
        public PointF ToPointF(int subseries)
        {
            return new PointF(X + _Offset, (float)this[subseries]);
        }

        public int CompareTo(DataPoint other)
        {
            return Timestamp.CompareTo(other.Timestamp);
        }

        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("pnt");
            try
            {
                xtw.WriteAttributeString("LocalX", LocalX.ToString());
                xtw.WriteAttributeString("Empty", Empty.ToString());
                int n = Series == null ? 1 : Series.AllCountY;
                for (int i = 0; i < n; i++)
                    xtw.WriteAttributeString("Y" + i, this[i].ToString());
                if (IndexX != null)
                    IndexX.WriteXml(xtw);
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
    }
}

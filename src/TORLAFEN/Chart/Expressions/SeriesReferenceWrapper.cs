/*
 * Wraps a SeriesReference so generated code can index it by back offset, read it as a double
 * through implicit conversion, and compare two series by current value with a tolerance.
 */
namespace TORLAFEN.Chart.Expressions
{
    public class SeriesReferenceWrapper
    {
        private SeriesReference sr;

        public SeriesReferenceWrapper(SeriesReference sr)
        {
            this.sr = sr;
        }

        public static implicit operator double(SeriesReferenceWrapper SeriesRef)
        {
            // The conversion reads back index 0, and the indexer below passes any back index
            // straight to the wrapped reference.
            return SeriesRef.sr[0];
        }

        public double this[int backindex]
        {
            get { return sr[backindex]; }
        }

        public static bool operator ==(SeriesReferenceWrapper SeriesRef1, SeriesReferenceWrapper SeriesRef2)
        {
            return TORLAFEN.UI.Tools.EqualDouble((double)SeriesRef1, (double)SeriesRef2);
        }

        public static bool operator !=(SeriesReferenceWrapper SeriesRef1, SeriesReferenceWrapper SeriesRef2)
        {
            return !TORLAFEN.UI.Tools.EqualDouble((double)SeriesRef1, (double)SeriesRef2);
        }

    }
}

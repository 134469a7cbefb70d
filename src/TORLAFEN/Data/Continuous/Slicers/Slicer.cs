/*
 * Base for slicers that divide a timeline into chunks, each mapping a date range to a contract
 * month. Create picks a subclass from the rule's splicing type, and Update rebuilds the chunks
 * from a new calendar. GetIndex and HistoricalChunks rely on Chunks being in ascending stop order,
 * which is how the schedule and time slicers build them. The date helpers clamp to DateTime bounds
 * instead of overflowing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.ContinuousContracts;

namespace TORLAFEN.Data.Continuous.Slicers
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Slicer
    {
        #region Chunk structure

        /// <summary>
        /// Immutable pair of a contract month and the date range it covers. Ordering compares stop
        /// dates only.
        /// </summary>
        public struct Chunk : IComparable<Chunk>
        {
            private readonly ContractMonth contractMonth;
            private readonly Range range;

            public ContractMonth ContractMonth
            {
                get { return contractMonth; }
            }

            public Range Range
            {
                get { return range; }
            }

            public DateTime StartDate
            {
                get { return range.Start; }
            }

            public DateTime StopDate
            {
                get { return range.End; }
            }

            public Chunk(DateTime startDate, DateTime stopDate, ContractMonth contractMonth)
            {
                this.contractMonth = contractMonth;
                this.range = new Range(startDate, stopDate);
            }

            /// <summary>
            /// Search key used by GetIndex, whose contract month stays null. Chaining to this()
            /// assigns every struct field before range is set.
            /// </summary>
            internal Chunk(DateTime stopDate)
                : this()
            {
                range = new Range(DateTime.MinValue, stopDate);
            }

            public int CompareTo(Chunk other)
            {
                return StopDate.CompareTo(other.StopDate);
            }
        }

        #endregion

        public abstract void Update(List<ContractMonth> productCalendar);

        /// <summary>
        /// Chunk array built by the subclass. ReverseChunks, HistoricalChunks and GetIndex all read
        /// it directly.
        /// </summary>
        public Chunk[] Chunks { get; protected set; }

        public IEnumerable<Chunk> ReverseChunks
        {
            get { for (int i = Chunks.Length - 1; i >= 0; i--) yield return Chunks[i]; }
        }

        /// <summary>
        /// Yields chunks that have started by the current UTC time and stops at the first chunk
        /// that starts later. A started chunk whose stop is not yet past is returned with its stop
        /// replaced by DateTime.MaxValue, so the current contract is open-ended.
        /// </summary>
        public IEnumerable<Chunk> HistoricalChunks
        {
            get
            {
                var current = DateTime.UtcNow;
                foreach (var chunk in Chunks)
                {
                    if (chunk.StartDate <= current)
                        yield return chunk.StopDate < current ? chunk : new Chunk(chunk.StartDate, DateTime.MaxValue, chunk.ContractMonth);
                    else
                        yield break;
                }
            }
        }

        /// <summary>
        /// Returns a sorted copy ordered by expiration date, leaving the caller's list unchanged.
        /// </summary>
        protected List<ContractMonth> PrepareProductCalendar(List<ContractMonth> productCalendar)
        {
            var result = new List<ContractMonth>(productCalendar);
            result.Sort(Comparision);
            return result;
        }

        /// <summary>
        /// Returns null for any splicing type other than the three handled.
        /// </summary>
        public static Slicer Create(List<ContractMonth> productCalendar, TimeSpan borderTime, SplicingRule rule)
        {
            switch (rule.Splicing)
            {
                case SplicingRuleType.Schedule:
                    return new ScheduleSlicer(productCalendar, borderTime, rule as ScheduleSplicingRule);
                case SplicingRuleType.Volume:
                    return new VolumeSlicer(productCalendar, rule as VolumeSplicingRule);
                case SplicingRuleType.SpotMonth:
                    return new TimeSlicer(productCalendar, borderTime, rule as SpotMonthSplicingRule);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Orders by expiration date, with null entries first.
        /// </summary>
        private int Comparision(ContractMonth x, ContractMonth y)
        {
            if (x == null)
                return y == null ? 0 : -1;
            if (y == null)
                return 1;

            return x.ExpirationDate.CompareTo(y.ExpirationDate);
        }

        /// <summary>
        /// Returns the index of the first chunk whose stop is at or after date. When there is no
        /// exact match, the complement of the negative result gives the insertion point. E.g. with
        /// stops 1 Mar and 1 Jun, a date of 15 Apr gives 1, and any date after 1 Jun gives
        /// Chunks.Length.
        /// </summary>
        public int GetIndex(DateTime date)
        {
            var result = Array.BinarySearch(Chunks, new Chunk(date));
            if (result < 0)
                result = ~result;
            return result;
        }

        protected DateTime AddWithBoundaries(DateTime dateTime, TimeSpan value)
        {
            // if we work with two dates 'd1', 'd2'
            // and (d1 + v == d2)
            // because bounds of data representation
            // 'd1' != d2 - v
            // or we can don't have date 'd2', that greather or equal 'd1'
            // [ d1 + v < d1 ] for all positive 'v'

            if (value < TimeSpan.Zero)
                return SubtractWithBoundaries(dateTime, -value);

            // Checks headroom before adding. If dateTime's ticks exceed MaxValue.Ticks minus
            // value.Ticks, the sum would overflow, so MaxValue is returned instead.
            if (DateTime.MaxValue.Ticks - value.Ticks < dateTime.Ticks)
                return DateTime.MaxValue;

            return dateTime + value;
        }

        protected DateTime SubtractWithBoundaries(DateTime dateTime, TimeSpan value)
        {
            // if we work with two dates 'd1', 'd2'
            // and (d2 == d1 - v)
            // because bounds of data representation
            // 'd1' != d2 + v
            // or we can don't have date 'd2', that less or equal 'd1'
            // [ d1 - v > d1 ] for all positive 'v'

            if (value < TimeSpan.Zero)
                return AddWithBoundaries(dateTime, -value);

            // If value is more than the ticks elapsed since MinValue, the result would fall below
            // it. E.g. subtracting 5 days from MinValue plus 2 days gives MinValue.
            if (dateTime.Ticks < value.Ticks)
                return DateTime.MinValue;

            return dateTime - value;
        }
    }
}

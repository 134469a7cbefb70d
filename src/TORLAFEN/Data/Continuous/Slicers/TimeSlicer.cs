/*
 * Builds one chunk per calendar month, ordered by expiration date, using a sorted copy of the
 * calendar. Each chunk ends the rule's Delta days before its month's expiry day, at the border
 * time. Chunks are contiguous: the first starts at DateTime.MinValue and each later one starts at
 * the previous stop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.ContinuousContracts;

namespace TORLAFEN.Data.Continuous.Slicers
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TimeSlicer : Slicer
    {
        private readonly SpotMonthSplicingRule rule;
        private readonly TimeSpan borderTime;

        public TimeSlicer(List<ContractMonth> productCalendar, TimeSpan borderTime, SpotMonthSplicingRule rule)
        {
            this.rule = rule;
            this.borderTime = borderTime;

            InitRanges(PrepareProductCalendar(productCalendar));
        }

        private void InitRanges(List<ContractMonth> productCalendar)
        {
            Chunks = new Chunk[productCalendar.Count];
            var start = DateTime.MinValue;
            for (int i = 0; i < Chunks.Length; i++)
            {
                var month = productCalendar[i];
                // E.g. an expiry of 20 June, a border of 16:00 and a Delta of 3 give a stop of 17
                // June 16:00. Clamping keeps the result from going below MinValue.
                var stop = SubtractWithBoundaries(month.ExpirationDate.Date + borderTime, TimeSpan.FromDays(rule.Delta));
                Chunks[i] = new Chunk(start, stop, month);
                start = stop;
            }
        }

        public override void Update(List<ContractMonth> productCalendar)
        {
            InitRanges(PrepareProductCalendar(productCalendar));
        }
    }
}

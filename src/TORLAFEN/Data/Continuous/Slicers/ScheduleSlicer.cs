/*
 * Splits the timeline into consecutive chunks, one for each enabled schedule rule item whose
 * contract ID is found in the product calendar. The constructor sorts the rule's items by switch
 * date, and InitRanges walks them in that order. Stops therefore ascend, and each chunk starts
 * where the previous one stopped, with the first starting at DateTime.MinValue. Update rebuilds
 * the chunks from a new calendar but keeps the item order set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.ContinuousContracts;

namespace TORLAFEN.Data.Continuous.Slicers
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ScheduleSlicer : Slicer
    {
        private static readonly IComparer<ScheduleRuleItem> RuleComparer = new RuleSwitchDateComparer();

        private static readonly IComparer<ContractMonth> ContractMonthComparer = new ContractMonthIDComparer();
        private readonly ScheduleSplicingRule rule;
        private readonly TimeSpan borderTime;

        public ScheduleSlicer(List<ContractMonth> productCalendar, TimeSpan borderTime, ScheduleSplicingRule rule)
        {
            this.borderTime = borderTime;
            this.rule = rule;
            // Sorting here reorders the caller's rule object in place. Later Update calls reuse
            // this order without sorting again.
            this.rule.Items.Sort(RuleComparer);
            InitRanges(productCalendar);
        }

        private void InitRanges(List<ContractMonth> productCalendar)
        {
            var chunks = new Chunk[rule.Items.Count];
            int count = 0;
            var start = DateTime.MinValue;
            var key = new ContractMonth();
            // Sorts the passed calendar itself by ID, as BinarySearch below needs, so the caller's
            // list is reordered too.
            productCalendar.Sort(ContractMonthComparer);
            foreach (var ruleItem in rule.Items)
            {
                if (ruleItem.Disabled)
                    continue;
                key.ID = ruleItem.ContractID;
                int index = productCalendar.BinarySearch(key, ContractMonthComparer);
                // A negative index means no month has that ID. The item is then skipped without
                // moving start, so the next kept chunk also covers the skipped span.
                var contractMonth = index >= 0 && index < productCalendar.Count
                    ? productCalendar[index]
                    : null;
                if (contractMonth == null)
                    continue;
                // E.g. a switch date of 10 March 14:30 with a border of 17:00 gives a stop of 10
                // March 17:00.
                var stop = ruleItem.SwitchDate.Date + borderTime;
                chunks[count] = new Chunk(start, stop, contractMonth);
                start = stop;
                count++;
            }
            // The array was sized for every item, but only the first count slots were filled, so
            // those are copied into an array of exact size.
            Chunks = new Chunk[count];
            Array.Copy(chunks, Chunks, count);
        }

        public override void Update(List<ContractMonth> productCalendar)
        {
            InitRanges(productCalendar);
        }

        #region Nested type: RuleSwitchDateComparer

        private class RuleSwitchDateComparer : IComparer<ScheduleRuleItem>
        {
            #region IComparer<ScheduleRuleItem> Members

            /// <summary>
            /// Null items sort before all others. Non-null items are ordered by switch date.
            /// </summary>
            public int Compare(ScheduleRuleItem x, ScheduleRuleItem y)
            {
                if (x == null)
                    return y == null ? 0 : -1;
                if (y == null)
                    return 1;
                return x.SwitchDate.CompareTo(y.SwitchDate);
            }

            #endregion
        }

        #endregion

        #region Nested type: ContractMonthIDComparer

        private class ContractMonthIDComparer : IComparer<ContractMonth>
        {
            #region IComparer<ContractMonth> Members

            public int Compare(ContractMonth x, ContractMonth y)
            {
                if (x == null)
                    return y == null ? 0 : -1;
                if (y == null)
                    return 1;
                return x.ID.CompareTo(y.ID);
            }

            #endregion
        }

        #endregion
    }
}

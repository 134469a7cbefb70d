/*
 * Slicer created for volume splicing rules. It keeps the rule it was given and runs InitRanges on
 * construction and on every Update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.ContinuousContracts;
using Range = TORLAFEN.Range;

namespace TORLAFEN.Data.Continuous.Slicers
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VolumeSlicer : Slicer
    {
        private readonly VolumeSplicingRule rule;

        public VolumeSlicer(List<ContractMonth> productCalendar, VolumeSplicingRule rule)
        {
            this.rule = rule;

            InitRanges();
        }

        private void InitRanges()
        {
        }

        public override void Update(List<ContractMonth> productCalendar)
        {
            InitRanges();
        }
    }
}

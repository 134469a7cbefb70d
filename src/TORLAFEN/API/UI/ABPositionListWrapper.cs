/*
 * Lists an allocation block's average positions as wrappers, giving aggregated positions an
 * ABPositionWrapper and, unless limited to the summary, plain positions an ordinary wrapper from
 * Get.
 */
using System.Collections.Generic;

using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI {
    public class ABPositionListWrapper : OrdinaryPositionWrapperList {
        private readonly bool _onlySummary;

        public ABPositionListWrapper(IAccountOrBlock accountOrBlock, bool onlySummary) : base(accountOrBlock) {
            _onlySummary = onlySummary;
        }

        public override IPositionWrapper this[Contract contract] => IAccountOrBlock.AllocationBlock.AvgPositions[contract] is var position && position == null ? null : new ABPositionWrapper(IAccountOrBlock, position);

        public override IEnumerator<IPositionWrapper> GetEnumerator() {
            // The same flag goes to GetAvgPositions and also drops plain Position items below, so
            // summary mode yields only aggregated wrappers.
            foreach (var position in IAccountOrBlock.AllocationBlock.GetAvgPositions(_onlySummary)) {
                if (!_onlySummary) {
                    if (position is Position ordPosition)
                        yield return Get(ordPosition);
                }
                if(position is ABAggregatedPosition abPosition)
                    yield return new ABPositionWrapper(IAccountOrBlock, abPosition);
                
            }
        }

    }

}

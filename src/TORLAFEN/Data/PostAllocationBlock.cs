/*
 * Carries a post-allocation map and rule, and converts them to an AllocationBlock.
 */
using System;
using TORLAFEN.Data;
using TORLAFEN.Utils;
using ProtoSharp.Core;
using System.Collections.Generic;

namespace TORLAFEN.Data {
	public class PostAllocationBlock {
		[Tag(1)]
		public List<PostAllocationPair> AllocationMap;

		[Tag(2)]
		public AllocationRule AllocationRule;

		public AllocationBlock CreateAllocationBlock() {
			// Each pair is copied field by field into a new AllocationPair, and the block is given
			// the fixed name PostAllocation.
			return new AllocationBlock {
				Name = "PostAllocation",
				AllocationRule = AllocationRule,
				AllocationMap = new List<AllocationPair>(AllocationMap.Convert(am => new AllocationPair {
					AccountID = am.AccountID,
					ChildOrderID = am.ChildOrderID,
					Weight = am.Weight
				}))
			};
		}
	}
}

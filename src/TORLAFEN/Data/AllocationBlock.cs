/*
 * Describes allocation blocks, in which an order is split across accounts by integer weights, with
 * tagged copies for serialization and descriptor types grouped per user. ChildABOrder links a
 * child order to its root order and, as an IDChildEntity, is grouped in ChildCache under
 * RootABOrderID.
 */
using System;
using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class AllocationPair
    {
        [Tag(1)]
        public int AccountID;
        [Tag(2)]
        public int Weight;
        [Tag(3)]
        public int ChildOrderID;
    }

    public class AllocationBlock
    {
        [Tag(1)]
        public int OrderID;
        [Tag(2)]
        public AllocationRule AllocationRule;
        [Tag(3)]
        public string Name;
        [Tag(4)]
        public List<AllocationPair> AllocationMap;

        /// <summary>
        /// Two rules count as post-allocation; every other AllocationRule value gives false.
        /// </summary>
        public bool IsPostAllocation
        {
            get { return AllocationRule == AllocationRule.PostAllocation || AllocationRule == AllocationRule.PostAllocationAPS; }
        }
    }

    public class ChildABOrder : IDChildEntity
    {
        [Tag(2)]
        public int Weight;
        [Tag(3)]
        public int RootABOrderID;

        public ChildABOrder() { }

        /// <summary>
        /// Takes its own ID from the child order, so caching it replaces any earlier link stored
        /// for the same child ID.
        /// </summary>
        public ChildABOrder(Order RootOrder, Order ChildOrder, int Weight)
        {
            ID = ChildOrder.ID;
            RootABOrderID = RootOrder.ID;
            this.Weight = Weight;
        }

        public override int ParentKey
        {
            get { return RootABOrderID; }
        }
    }

    public class AllocationBlockItemDesc
    {
        [Tag(1)]
        public int AccountId;
        [Tag(2)]
        public int Weight;
        [Tag(3)]
        public int Index;

        /// <summary>
        /// Untagged, like Id and UserId below, so it sits outside the Tag-numbered fields.
        /// </summary>
        public int AllocationBlockId;
    }

    public class AllocationBlockDesc
    {
        [Tag(1)]
        public AllocationRule AllocationRule;
        [Tag(2)]
        public string Name;
        /// <summary>
        /// Starts as an empty list, whereas AllocationBlock.AllocationMap starts null.
        /// </summary>
        [Tag(3)]
        public List<AllocationBlockItemDesc> AllocationMap = new List<AllocationBlockItemDesc>();

        public int Id;
        public int UserId;
    }

    public class UserAllocationBlockList
    {
        [Tag(1)]
        public int UserId;
        [Tag(2)]
        public List<AllocationBlockDesc> Items;
    }
}

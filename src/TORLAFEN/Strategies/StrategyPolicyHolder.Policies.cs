/*
 * Declares the option strategy shapes that StrategyPolicyHolder recognises, each as a nested class
 * whose StrategyPolicy base is closed over type arguments instead of holding code. In each
 * declaration the first argument constrains the first leg on its own. The next three slots either
 * tie a further leg to an earlier one (NthLegPolicy) or leave the slot empty (NoLeg), and the last
 * argument orders the legs. Each constructor then binds that shape to a CompoundType and a
 * StrategyType. GetPolicy's reflection scan registers only classes that carry
 * StrategyPolicyAttribute, so the generic bases here are reached only through their attributed
 * subclasses.
 */
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    public partial class StrategyPolicyHolder
    {
        /// <summary>
        /// Three-leg call butterfly. Each later leg is a call on the same base contract and
        /// expiration month as the leg before it, at a higher strike, so the strikes climb, for
        /// example 100, 105, 110. The middle leg is declared with x2 quantity and inverted side,
        /// and the last with equal quantity and the same side. SortByStrike.Asc lists the legs in
        /// the same rising order the dependencies demand.
        /// </summary>
        [StrategyPolicyAttribute("ITM/OTM inconsistency in description")]
        internal class ButterflyCallLong : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.HigherThan
                    >,
                    QtyDependencyPolicy.x2,
                    SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.HigherThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Same
                >

            , NoLeg
            , SortByStrike.Asc
        >
        {
            /// <summary>
            /// Registers under CompoundType.ButterflySpreadCallLong as StrategyType.Default.
            /// GetPolicy keeps one policy per StrategyType within a CompoundType, so a second
            /// Default declaration for this CompoundType would be logged and skipped.
            /// </summary>
            public ButterflyCallLong() : base(CompoundType.ButterflySpreadCallLong, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Put mirror of ButterflyCallLong with the same quantity and side arguments, except that
        /// each later put sits at a lower strike than the previous leg, for example 110, 105, 100.
        /// SortByStrike.Desc keeps that falling order, so the sorted legs line up with the declared
        /// slots.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class ButterflyPutLong : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.LowerThan
                    >,
                    QtyDependencyPolicy.x2,
                    SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.LowerThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Same
                >

            , NoLeg
            , SortByStrike.Desc
        >
        {
            /// <summary>
            /// Bound to CompoundType.ButterflySpreadPutLong as StrategyType.Default.
            /// </summary>
            public ButterflyPutLong() : base(CompoundType.ButterflySpreadPutLong, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Four-leg iron butterfly that opens with a sold put. The second leg is measured against
        /// the first leg (AbsoluteLegReference.First): a put at a higher strike with inverted side.
        /// The third leg switches to a call at exactly the second leg's strike, and the fourth is a
        /// call above that, so puts at 95 and 100 pair with calls at 100 and, say, 105. MultiSort
        /// orders by ascending strike and then by option type descending, and that second key
        /// settles the order of the put and call that share the middle strike.
        /// </summary>
        [StrategyPolicyAttribute("Alex Carter 11/18/2013:\nLong IB:  S1<S2; S2=S3; S3<S4; Conflict with QUAREVIA IC where S1<S2<S3<S4\n1/14/2014 ignore S2=S3 dependency")]
        internal class IronButterflyLong : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        AbsoluteLegReference.First,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.HigherThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.Invert,
                        StrikeDependencyPolicy.Equal
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.HigherThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Same
                >

            , MultiSort
                <
                    SortByStrike.Asc
                    , SortByOptionType.Desc
                >
        >
        {
            // Sole Default policy for CompoundType.IronButterflyLong.
            public IronButterflyLong() : base(CompoundType.IronButterflyLong, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Shared two-leg calendar shape, generic over the first leg's option type so that the call
        /// and put versions differ only in that argument. The first leg is bought. The second must
        /// be the same option type at the same strike, expire on an earlier date, and carry equal
        /// quantity and inverted side. SortByExpirationDate.Desc puts the later-dated leg first,
        /// matching the declared order. The class is abstract and has no StrategyPolicyAttribute,
        /// so the scan never registers it directly.
        /// </summary>
        internal abstract class CalendarSpreadBase<TFirstLegOptionTypePolicy> : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, TFirstLegOptionTypePolicy, ContractSidePolicy.Buy>
            , NthLegPolicy
            <
                OptionDependencyPolicy
                  <
                    RelativeLegReference.Prev, //does not matter because we will have only 2 legs
                    BaseContractPolicy.SameUnderlyingAsUnderlying,  //underlying for first has to be "same" as underlying for second
                    ExpirationDatePolicy.LessThan,
                    OptionTypeDependencyPolicy.SameType,
                    StrikeDependencyPolicy.Equal>,
                QtyDependencyPolicy.Equal,
                SideDependencyPolicy.Invert
            >
            , NoLeg
            , NoLeg
            , SortByExpirationDate.Desc
        >
            where TFirstLegOptionTypePolicy : IOptionTypePolicy, new()
        {
            /// <summary>
            /// Protected so that only subclasses construct it. StrategyType is fixed at Default, so
            /// CalendarCall and CalendarPut stay apart only through their different CompoundType
            /// values.
            /// </summary>
            protected CalendarSpreadBase(CompoundType compoundType) : base(compoundType, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Closes CalendarSpreadBase over calls. The attribute must sit on this class itself,
        /// because GetPolicy reads attributes without inheritance.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class CalendarCall : CalendarSpreadBase<OptionTypePolicy.Call>
        {
            public CalendarCall() : base(CompoundType.CalendarCallSpread)
            {
            }
        }

        /// <summary>
        /// Put counterpart of CalendarCall, registered under CompoundType.CalendarPutSpread.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class CalendarPut : CalendarSpreadBase<OptionTypePolicy.Put>
        {
            public CalendarPut() : base(CompoundType.CalendarPutSpread)
            {
            }
        }

        /// <summary>
        /// Four-leg condor shape shared by the call and put condors. The first leg may be on either
        /// side (ContractSidePolicy.Any). Each later leg has the same option type, base contract
        /// and expiration month as the previous one and a strictly higher strike, so 90, 95, 100,
        /// 105 qualify while a repeated strike does not. The second and third legs are declared
        /// with inverted side and the fourth with the same side, all with equal quantity. The class
        /// is not abstract, but it has no StrategyPolicyAttribute, so only CallCondor and PutCondor
        /// get registered.
        /// </summary>
        internal class CondorBase<TFirstLegOptionTypePolicy> : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, TFirstLegOptionTypePolicy, ContractSidePolicy.Any>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.HigherThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.SameType
                        , StrikeDependencyPolicy.HigherThan
                    >
                    , QtyDependencyPolicy.Equal
                    , SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.SameType
                        , StrikeDependencyPolicy.HigherThan
                    >
                    , QtyDependencyPolicy.Equal
                    , SideDependencyPolicy.Same
                >

            , SortByStrike.Asc
        >
            where TFirstLegOptionTypePolicy : IOptionTypePolicy, new()
        {
            // Takes StrategyType from the subclass, which lets the call and put condors share one
            // CompoundType.
            public CondorBase(CompoundType compoundType, StrategyType strategyType) : base(compoundType, strategyType) { }

            // Both condor variants report this same name, so it does not tell a call condor from a
            // put condor.
            public override string CQGStrategyName => "condor";
        }

        /// <summary>
        /// Call condor: every leg is a call, because the first leg fixes the type and each later
        /// leg keeps it.
        /// </summary>
        [StrategyPolicyAttribute("NOTE: Alex Carter 11/18/2013\nFor the Condor, we can change the logic to fit the database. As follows:\nBSSB; Call, Call, Call, Call; C1=C2=C3=C4; E1...=E4; S1<S2<S3<S4")]
        internal class CallCondor : CondorBase<OptionTypePolicy.Call>
        {
            /// <summary>
            /// CallCondor and PutCondor both map to CompoundType.Condor. GetPolicy keeps both only
            /// because their StrategyType values differ (Call and Put), so
            /// GetPolicy(CompoundType.Condor) returns two policies.
            /// </summary>
            public CallCondor() : base(CompoundType.Condor, StrategyType.Call) { }
        }

        /// <summary>
        /// Put condor: every leg is a put, for the same reason the call condor is all calls.
        /// </summary>
        [StrategyPolicyAttribute("NOTE: Alex Carter 11/18/2013\nFor the Condor, we can change the logic to fit the database. As follows:\nBSSB; Call, Call, Call, Call; C1=C2=C3=C4; E1...=E4; S1<S2<S3<S4")]
        internal class PutCondor : CondorBase<OptionTypePolicy.Put>
        {
            /// <summary>
            /// StrategyType.Put keeps this policy from colliding with CallCondor in GetPolicy's
            /// per-StrategyType check.
            /// </summary>
            public PutCondor() : base(CompoundType.Condor, StrategyType.Put) { }
        }

        /// <summary>
        /// Four-leg iron condor that opens with a sold put. Leg two is a put at a higher strike
        /// with inverted side. Leg three switches to a call at a strike above leg two, so unlike
        /// IronButterflyLong the put and call wings never share a strike. Leg four is a call above
        /// leg three. With strikes 90, 95, 100, 105 the legs are put, put, call, call, and
        /// SortByStrike.Asc keeps that order.
        /// </summary>
        [StrategyPolicyAttribute("NOTE: Alex Carter 11/18/2013\nIron Condor\nBSSB; Put, Put, Put, Call, Call; C1...=C4; E1...=E4; S1<S2<S3<S4\nSam 08/16/2017: Looks like Iron Condors should be built: SBBS.S1<S2;S2<S3;S3<S4")]
        internal class IronCondor : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Sell>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.SameType
                        , StrikeDependencyPolicy.HigherThan
                    >
                    , QtyDependencyPolicy.Equal
                    , SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.Invert
                        , StrikeDependencyPolicy.HigherThan
                    >
                    , QtyDependencyPolicy.Equal
                    , SideDependencyPolicy.Invert
                >

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.SameType
                        , StrikeDependencyPolicy.HigherThan
                    >
                    , QtyDependencyPolicy.Equal
                    , SideDependencyPolicy.Same
                >

            , SortByStrike.Asc
        >
        {
            // Sole Default policy for CompoundType.IronCondor.
            public IronCondor() : base(CompoundType.IronCondor, StrategyType.Default) { }
        }

        /// <summary>
        /// Diagonal counterpart of CalendarSpreadBase with the same two-leg shape and ordering,
        /// except that the second leg's strike must differ from the first's. A later 100 call
        /// paired with an earlier-expiring 105 call fits, while equal strikes do not.
        /// </summary>
        internal abstract class DiagonalCalendarSpreadBase<TFirstLegOptionTypePolicy> : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, TFirstLegOptionTypePolicy, ContractSidePolicy.Buy>
            , NthLegPolicy
            <
                OptionDependencyPolicy
                <
                    RelativeLegReference.Prev, //does not matter because we will have only 2 legs
                    BaseContractPolicy.SameUnderlyingAsUnderlying,  //underlying for first has to be "same" as underlying for second
                    ExpirationDatePolicy.LessThan,
                    OptionTypeDependencyPolicy.SameType,
                    StrikeDependencyPolicy.Different
                >
                , QtyDependencyPolicy.Equal
                , SideDependencyPolicy.Invert
            >
            , NoLeg
            , NoLeg
            , SortByExpirationDate.Desc
        >
            where TFirstLegOptionTypePolicy : IOptionTypePolicy, new()
        {
            /// <summary>
            /// StrategyType defaults to Default, which both subclasses also pass explicitly.
            /// </summary>
            protected DiagonalCalendarSpreadBase(CompoundType compoundType, StrategyType strategyType = StrategyType.Default)
                : base(compoundType, strategyType)
            {
            }

            /// <summary>
            /// Shared by both diagonal variants, so this name does not tell calls from puts.
            /// </summary>
            public override string CQGStrategyName => "diagonalcalendarspread";
        }

        /// <summary>
        /// Diagonal spread built from calls, registered under
        /// CompoundType.DiagonalCalendarCallSpread.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class DiagonalCalendarCallSpread : DiagonalCalendarSpreadBase<OptionTypePolicy.Call>
        {
            public DiagonalCalendarCallSpread() : base(CompoundType.DiagonalCalendarCallSpread, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Diagonal spread built from puts, registered under
        /// CompoundType.DiagonalCalendarPutSpread.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class DiagonalCalendarPutSpread : DiagonalCalendarSpreadBase<OptionTypePolicy.Put>
        {
            public DiagonalCalendarPutSpread() : base(CompoundType.DiagonalCalendarPutSpread, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Two-leg call ratio spread: a bought call, then a call on the same base contract and
        /// month at a higher strike, declared with x2 quantity and inverted side. With strikes 100
        /// then 105, the ascending strike sort keeps the bought leg first.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class RatioSpreadCall : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.SameType
                        , StrikeDependencyPolicy.HigherThan
                    >
                    , QtyDependencyPolicy.x2
                    , SideDependencyPolicy.Invert
                >
            , NoLeg
            , NoLeg
            , SortByStrike.Asc
        >
        {
            public RatioSpreadCall() : base(CompoundType.RatioCallSpread, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Put mirror of RatioSpreadCall. The second put is at a lower strike, for example 100 then
        /// 95, and SortByStrike.Desc keeps the bought, higher-strike leg first.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class RatioSpreadPut : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.SameType
                        , StrikeDependencyPolicy.LowerThan
                    >
                    , QtyDependencyPolicy.x2
                    , SideDependencyPolicy.Invert
                >
            , NoLeg
            , NoLeg
            , SortByStrike.Desc
        >
        {
            public RatioSpreadPut() : base(CompoundType.RatioPutSpread, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Two-leg long straddle: a bought call, then a leg of the inverted option type (a put) at
        /// an equal strike on the same base contract and month, with the same side and equal
        /// quantity.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class StraddleLong : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev
                        , BaseContractPolicy.Same
                        , ExpirationMonthPolicy.Same
                        , OptionTypeDependencyPolicy.Invert
                        , StrikeDependencyPolicy.Equal
                    >
                    , QtyDependencyPolicy.Equal
                    , SideDependencyPolicy.Same
                >
            , NoLeg
            , NoLeg
            , SortByOptionType.Asc     //NOTE: we use it for have call first
        >
        {
            public StraddleLong() : base(CompoundType.StraddleLong, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Long strangle. It matches StraddleLong except that the put's strike must differ from the
        /// call's, so a 105 call with a 95 put fits but equal strikes do not.
        /// </summary>
        [StrategyPolicyAttribute]
        internal class StrangleLong : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.Invert,
                        StrikeDependencyPolicy.Different
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Same
                >
            , NoLeg
            , NoLeg
            , SortByOptionType.Asc //NOTE: we use it for have call first
        >
        {
            public StrangleLong() : base(CompoundType.StrangleLong, StrategyType.Default)
            {
            }
        }

        /// <summary>
        /// Two-leg bear put spread: a bought put, then a put at a lower strike, for example 100
        /// then 95, with inverted side and equal quantity. The legs are ordered by side
        /// (SortBySide.Asc), not by strike.
        /// </summary>
        [StrategyPolicyAttribute("UDOS-8For puts we would leave the BEAR spread, which would be:Buy 1 Put, Strike 2Sell 1 Put, Strike 1(Lower)see: https://jira.tracker.example/browse/UDOS-8?focusedCommentId=37025&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-37025")]
        internal class BearPutSpread : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Put, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.LowerThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Invert
                >

            , NoLeg
            , NoLeg
            , SortBySide.Asc
        >
        {
            /// <summary>
            /// StrategyType.Bear is the only policy type registered under
            /// CompoundType.BearPutSpread.
            /// </summary>
            public BearPutSpread() : base(CompoundType.BearPutSpread, StrategyType.Bear)
            {
            }
        }

        /// <summary>
        /// Call counterpart of BearPutSpread: a bought call, then a call at a higher strike, for
        /// example 100 then 105, with inverted side and equal quantity, ordered by side.
        /// </summary>
        [StrategyPolicyAttribute("see: http://bug.tracker.example:8080/browse/CQGO-12\nUDOS-8for calls, it we would leave the BULL spread, whould should be:Buy 1 Call, Strike 1Sell 1 Call, Strike 2(Higher)see: https://jira.tracker.example/browse/UDOS-8?focusedCommentId=37025&page=com.atlassian.jira.plugin.system.issuetabpanels:comment-tabpanel#comment-37025")]
        internal class BullCallSpread : StrategyPolicy
        <
            FirstLegPolicy<ContractTypePolicy.Option, OptionTypePolicy.Call, ContractSidePolicy.Buy>

            , NthLegPolicy
                <
                    OptionDependencyPolicy
                    <
                        RelativeLegReference.Prev,
                        BaseContractPolicy.Same,
                        ExpirationMonthPolicy.Same,
                        OptionTypeDependencyPolicy.SameType,
                        StrikeDependencyPolicy.HigherThan
                    >,
                    QtyDependencyPolicy.Equal,
                    SideDependencyPolicy.Invert
                >

            , NoLeg
            , NoLeg
            , SortBySide.Asc
        >
        {
            /// <summary>
            /// Registered under CompoundType.BullCallSpread as StrategyType.Bull.
            /// </summary>
            public BullCallSpread() : base(CompoundType.BullCallSpread, StrategyType.Bull)
            {
            }
        }

    }
}

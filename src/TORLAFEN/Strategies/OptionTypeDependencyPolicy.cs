/*
 * Policies that decide an N-th leg's put/call flag from the first leg's flag. ShouldBe checks a
 * concrete pair of flags. GetValues yields the single flag an N-th leg may take given the
 * reference, with null meaning no fixed type.
 */
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
    internal abstract class OptionTypeDependencyPolicy
    {
        public abstract bool ShouldBe(bool firstLegPut, bool nthLegPut);
        public abstract IEnumerable<bool?> GetValues(bool? refPut);

        public class SameType : OptionTypeDependencyPolicy
        {
            public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return firstLegPut == nthLegPut; }
            public override IEnumerable<bool?> GetValues(bool? refPut) { yield return refPut; }
        }
        public class Invert : OptionTypeDependencyPolicy
        {
            public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return firstLegPut != nthLegPut; }
            /// <summary>
            /// A null reference stays null rather than being inverted, while true yields false and
            /// false yields true.
            /// </summary>
            public override IEnumerable<bool?> GetValues(bool? refPut) { yield return refPut == null ? (bool?)null : !refPut.Value; }
        }
        public class Ignore : OptionTypeDependencyPolicy
        {
            /// <summary>
            /// Any combination passes, and GetValues yields null because no type is required.
            /// </summary>
            public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return true; }
            public override IEnumerable<bool?> GetValues(bool? refPut) { yield return null; }
        }
        public class Put : OptionTypeDependencyPolicy
        {
            /// <summary>
            /// Put and Call ignore the first leg entirely and fix the N-th leg's type on their own.
            /// </summary>
            public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return nthLegPut; }
            public override IEnumerable<bool?> GetValues(bool? refPut) { yield return true; }
        }
        public class Call : OptionTypeDependencyPolicy
        {
            public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return !nthLegPut; }
            public override IEnumerable<bool?> GetValues(bool? refPut) { yield return false; }
        }
    }
}

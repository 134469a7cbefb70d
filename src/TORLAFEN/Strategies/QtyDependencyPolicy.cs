/*
 * Ties a leg's quantity to a reference quantity. Each nested policy answers consistently in three
 * ways: IsValid checks a weight against the reference, ShouldBe gives the allowed quantity range,
 * and GetRule renders the rule as text against Q1. GetRule names the leg by its zero-based index
 * plus one.
 */
namespace TORLAFEN.Strategies
{
    public abstract class QtyDependencyPolicy : IQtyDependencyPolicy
    {
        public class x2 : QtyDependencyPolicy
        {
            public override bool IsValid(int referenceWeight, int weight)
            {
                // For a reference of 3, only 6 passes, and ShouldBe gives the single value 6.
                return referenceWeight * 2 == weight;
            }

            public override QuantityRange ShouldBe(int referenceWeight)
            {
                return new QuantityRange(referenceWeight * 2);
            }

            public override string GetRule(int index)
            {
                // Index 1 gives 2Q1=Q2.
                return string.Format("2Q1=Q{0}", index + 1);
            }
        }

        public class d100 : QtyDependencyPolicy
        {
            public override bool IsValid(int referenceWeight, int weight)
            {
                return referenceWeight == weight / 100;
            }

            public override QuantityRange ShouldBe(int referenceWeight)
            {
                return new QuantityRange(referenceWeight * 100);
            }

            public override string GetRule(int index)
            {
                return string.Format("100Q1=Q{0}", index + 1);
            }
        }

        public class Equal : QtyDependencyPolicy
        {
            public override bool IsValid(int referenceWeight, int weight)
            {
                return weight == referenceWeight;
            }

            public override QuantityRange ShouldBe(int referenceWeight)
            {
                return new QuantityRange(referenceWeight);
            }

            public override string GetRule(int index)
            {
                return string.Format("Q1=Q{0}", index + 1);
            }
        }

        public class MoreThan : QtyDependencyPolicy
        {
            public override bool IsValid(int referenceWeight, int weight)
            {
                return weight > referenceWeight;
            }

            public override QuantityRange ShouldBe(int referenceWeight)
            {
                // The check is strictly greater, so a reference of 5 gives the range 6 to
                // int.MaxValue.
                return new QuantityRange(referenceWeight + 1, int.MaxValue);
            }

            public override string GetRule(int index)
            {
                return string.Format("Q1<Q{0}", index + 1);
            }
        }

        public class Ignore : QtyDependencyPolicy
        {
            public override bool IsValid(int referenceWeight, int weight)
            {
                return true;
            }

            public override QuantityRange ShouldBe(int referenceWeight)
            {
                // Any weight passes, so the range spans the whole int domain and the rule text is
                // empty.
                return new QuantityRange(int.MinValue, int.MaxValue);
            }

            public override string GetRule(int index)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The index is the leg's zero-based position, and the text shows it plus one.
        /// </summary>
        public abstract string GetRule(int index);
        public abstract bool IsValid(int referenceWeight, int weight);
        public abstract QuantityRange ShouldBe(int referenceWeight);
    }
}

/*
 * Groups three option-type policies: Put, Call and Ignore. Each yields exactly one value from
 * GetValues (true for Put, false for Call, null for Ignore), and its IsValid accepts only puts,
 * only calls, or every leg.
 */
using System.Collections.Generic;

namespace TORLAFEN.Strategies
{
    internal class OptionTypePolicy
    {
        public class Put : IOptionTypePolicy
        {
            public IEnumerable<bool?> GetValues
            {
                get
                {
                    yield return true;
                }
            }

            public bool IsValid(bool isPut)
            {
                return isPut;
            }
        }

        public class Call : IOptionTypePolicy
        {
            public IEnumerable<bool?> GetValues
            {
                get
                {
                    yield return false;
                }
            }

            public bool IsValid(bool isPut)
            {
                return !isPut;
            }
        }

        public class Ignore : IOptionTypePolicy
        {
            public IEnumerable<bool?> GetValues
            {
                get
                {
                    // The null value pairs with an IsValid that accepts both puts and calls.
                    yield return null;
                }
            }

            public bool IsValid(bool isPut)
            {
                return true;
            }
        }
    }
}

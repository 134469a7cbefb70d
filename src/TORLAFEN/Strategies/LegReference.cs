/*
 * Maps a leg's own position to the position of the leg it refers to. GetReference indexes the
 * array with that result. The absolute classes return fixed positions 0 to 3 and ignore myIndex;
 * the relative classes add or subtract one.
 */
using TORLAFEN.Data;

namespace TORLAFEN.Strategies
{
    internal abstract class LegReference : ILegReference
    {
        #region ILegReference Members

        /// <summary>
        /// myIndex is the referring leg's position in the legs array.
        /// </summary>
        public abstract int GetIndex(int myIndex);

        public T GetReference<T>(T[] legs, int index)
        {
            // The index is not range-checked here: Prev at 0 gives -1, and Next on the last leg
            // runs past the end, both of which throw IndexOutOfRangeException.
            return legs[GetIndex(index)];
        }

        #endregion
    }

    internal abstract class AbsoluteLegReference
    {
        public class First : LegReference
        {
            public override int GetIndex(int myIndex)
            {
                return 0;
            }
        }
        public class Second : LegReference
        {
            public override int GetIndex(int myIndex)
            {
                return 1;
            }
        }
        public class Third : LegReference
        {
            public override int GetIndex(int myIndex)
            {
                return 2;
            }
        }
        public class Fourth : LegReference
        {
            public override int GetIndex(int myIndex)
            {
                return 3;
            }
        }
    }

    internal abstract class RelativeLegReference
    {
        public class Next : LegReference
        {
            public override int GetIndex(int myIndex)
            {
                return myIndex + 1;
            }
        }

        public class Prev : LegReference
        {
            public override int GetIndex(int myIndex)
            {
                return myIndex - 1;
            }
        }
    }
}

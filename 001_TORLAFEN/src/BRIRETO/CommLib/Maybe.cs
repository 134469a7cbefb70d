namespace BRIRETO.CommLib
{
    /// <summary>
    /// A value that may be missing.
    /// </summary>
    public struct Maybe<T>
    {
        public static readonly Maybe<T> None = new Maybe<T>();

        public readonly bool HasValue;
        public readonly T Value;

        public Maybe(T value)
        {
            HasValue = true;
            Value = value;
        }
    }

    public static class MaybeExtensions
    {
        /// <summary>
        /// A null value gives None.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            return value == null ? Maybe<T>.None : new Maybe<T>(value);
        }
    }
}

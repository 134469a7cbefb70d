namespace TORLAFEN
{
    /// <summary>
    /// Hash code of several values at once; a null value counts as 0.
    /// </summary>
    public static class HashCode
    {
        /// <summary>
        /// With positional set, the same values in other places give another hash; without it the
        /// order does not matter.
        /// </summary>
        public static int Generate(bool positional, params object[] values)
        {
            int hash = 17;
            foreach (object value in values)
            {
                int h = value == null ? 0 : value.GetHashCode();
                hash = positional ? unchecked(hash * 31 + h) : hash ^ h;
            }
            return hash;
        }
    }
}

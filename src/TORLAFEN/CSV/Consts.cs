namespace TORLAFEN.CSV
{
    /**
     * Constants related to parsing and emitting csv files.
     */
    public static class Consts
    {
        /// <summary>
        /// A field containing this separator must be wrapped in quote characters.
        /// </summary>
        public const char Separator = ',';
        public const char Quotes = '"';
    }
}

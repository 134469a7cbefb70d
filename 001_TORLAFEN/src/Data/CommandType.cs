namespace TORLAFEN.Data
{
    public enum CommandType
    {
        /// <summary>
        /// Create is 0, the default value.
        /// </summary>
        Create = 0,
        Modify,
        Cancel
    }
}

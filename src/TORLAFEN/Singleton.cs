namespace TORLAFEN
{
    /// <summary>
    /// One shared instance per type, made on first use. Instance is a public static field, so it
    /// can also be read by reflection (StrategyPolicyHolder does).
    /// </summary>
    public static class Singleton<T> where T : new()
    {
        public static readonly T Instance = new T();
    }
}

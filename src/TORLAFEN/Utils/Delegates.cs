/*
 * Action delegates take zero to four arguments and return nothing; Func delegates take zero to
 * three arguments and return a result.
 */
namespace TORLAFEN.Utils {
    /// <summary>
    /// Code inside this namespace resolves Action and Func to these types ahead of the System ones.
    /// </summary>
    public delegate void Action();
    public delegate void Action<T1>(T1 arg0);
    public delegate void Action<T1, T2>(T1 arg0, T2 arg1);
    public delegate void Action<T1, T2, T3>(T1 arg0, T2 arg1, T3 arg2);
    public delegate void Action<T1, T2, T3, T4>(T1 arg0, T2 arg1, T3 arg2, T4 arg3);
    public delegate TResult Func<TResult>();
    public delegate TResult Func<T, TResult>(T arg);
    public delegate TResult Func<T1, T2, TResult>(T1 arg0, T2 arg1);
    public delegate TResult Func<T1, T2, T3, TResult>(T1 arg0, T2 arg1, T3 arg2);
}

/*
 * Declares Func delegates with zero to four inputs, hidden from editor browsing, with
 * contravariant inputs and covariant results. Code inside TORLAFEN that names Func binds to these
 * rather than to System.Func, and the two are distinct types that cannot be used in place of each
 * other.
 */
using System.ComponentModel;

namespace TORLAFEN
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult Func<out TResult>();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult Func<in T, out TResult>(T arg);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult Func<in T1, in T2, out TResult>(T1 arg1, T2 arg2);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult Func<in T1, in T2, in T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult Func<in T1, in T2, in T3, in T4, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}

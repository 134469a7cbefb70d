/*
 * Hidden delegate types for a function that returns a result and takes zero, one or two arguments,
 * without variance annotations.
 */
using System.ComponentModel;

namespace TORLAFEN
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult MyFunc<TResult>();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult MyFunc<T, TResult>(T arg);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public delegate TResult MyFunc<T, T1, TResult>(T arg, T1 arg1);
}

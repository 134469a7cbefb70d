/*
 * Exception whose message is built with string.Format from a pattern and its arguments.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.Data
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CacheException : Exception
    {
        public CacheException(string fmt, params Object[] prms)
           : base(string.Format(fmt, prms)) { }
    }
}

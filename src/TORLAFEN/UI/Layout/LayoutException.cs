/*
 * An exception that carries only a message string.
 */
using System;

namespace TORLAFEN.UI.Layout
{
    public class LayoutException : Exception
    {
        public LayoutException(string msg) : base(msg)
        {}
    }
}

/*
 * Contract for setting a value to NaN through a ref parameter and for testing whether a value is
 * NaN.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ProtoSharp.Core;

namespace TORLAFEN
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface LazyValueTypeTrait<T>
    {
        void SetNaN(ref T value);

        bool IsNaN(T value);
    }
}

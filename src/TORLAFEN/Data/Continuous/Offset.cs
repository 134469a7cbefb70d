/*
 * Serializable entity that carries a single float delta under tag 3.
 */
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data.Continuous
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Offset : IDEntity
    {
        [Tag(3)] public float Delta;
    }
}

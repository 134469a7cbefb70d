using System;

namespace TORLAFEN.UI.Storage
{
    /// <summary>
    /// Marks a type whose XML serializer is made at run time, never pregenerated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class PseudoDynamicAttribute : Attribute
    {
    }
}

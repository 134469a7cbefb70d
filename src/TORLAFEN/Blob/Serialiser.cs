/*
 * Delegate types for writing one item to, or reading one from, binary streams.
 */
using System.IO;

namespace TORLAFEN.Blob
{
    public delegate void Writer<T>(BinaryWriter writer, T item);
    public delegate T Reader<T>(BinaryReader reader);
}

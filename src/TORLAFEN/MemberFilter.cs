/*
 * Declares contravariant delegates that read or write an untyped value on an object.
 */
namespace TORLAFEN
{
    public delegate object GetterDelegate<in T>(T obj);

    public delegate void SetterDelegate<in T>(T obj, object value);
}

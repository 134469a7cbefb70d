/*
 * Declares a covariant, parameterless delegate that produces a value of type T.
 */
namespace TORLAFEN
{
    public delegate T CreatorDelegate<out T>();
}

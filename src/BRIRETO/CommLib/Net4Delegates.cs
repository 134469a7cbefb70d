/*
 * Declares a parameterless action delegate and a two-argument one with contravariant parameters.
 */
namespace BRIRETO.CommLib
{
    public delegate void Net4Action();

    public delegate void Net4Action<in T1, in T2>(T1 t1, T2 t2);
}

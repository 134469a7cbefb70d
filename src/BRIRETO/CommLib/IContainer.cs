/*
 * Declares a contract for registering an object by type and retrieving it.
 */
namespace BRIRETO.CommLib
{
    public interface IContainer
    {
        T Get<T>();
        void Register<T>(T obj);
    }
}

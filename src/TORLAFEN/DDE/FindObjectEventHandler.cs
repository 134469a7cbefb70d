/*
 * Delegate that maps an id and declaration string to an object.
 */
namespace TORLAFEN.DDE
{
    public delegate object FindCoreObject(string id, string declaration);
}

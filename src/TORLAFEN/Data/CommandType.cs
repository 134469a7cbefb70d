/*
 * Enumerates command kinds with aliases. Order is 3, Fill is 4, Other equals Order, and
 * SubmitOrder equals Create.
 */
namespace TORLAFEN.Data
{
    public enum CommandType
    {
        Create = 0,
        Modify,
        Cancel,
        Place = Create,
        New = Create,
        ChangeOrder = Modify,
        Order = Cancel + 1,
        Fill,
        Other = Order,
        SubmitOrder = Create
    }
}

/*
 * Generic contract whose Assign takes another T; each implementer decides what it takes from it.
 */
namespace TORLAFEN.Chart.Details
{
    public interface IAssignable <T>
    {
        void Assign(T other);
    }
}

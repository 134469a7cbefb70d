/*
 * Internal delegate type that takes no arguments and returns nothing.
 */
namespace TORLAFEN.Chart.Details
{
    internal delegate void SimpleDelegate();
}

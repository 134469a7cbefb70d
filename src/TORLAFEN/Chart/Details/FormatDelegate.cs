/*
 * Delegate type that turns one double value into a string.
 */
namespace TORLAFEN.Chart.Details
{
    public delegate string FormatDelegate(double value);
}

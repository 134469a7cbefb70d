/*
 * Contract for a windowed accumulator: start a window, add indexed values, then read Average.
 */
namespace TORLAFEN.Chart.Indicators
{
    public interface ISummator
    {
        int Start(int start, int window);
        void Add(int indx, double value);
        double Average { get; }
    }
}

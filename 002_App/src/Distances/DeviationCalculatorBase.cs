/*
 * Measure returns a double for a pair of MapEntity values.
 */
namespace Distances
{
    using Addressing;

    public interface DeviationCalculatorBase
    {
        double Measure(MapEntity first, MapEntity second);
    }
}

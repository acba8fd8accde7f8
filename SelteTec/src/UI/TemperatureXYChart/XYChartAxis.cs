/*
 * Selects a chart axis: Horizontal 0, Vertical 1.
 */
namespace SelteTec.UI.TemperatureXYChart
{
    public enum XYChartAxis
    {
        Horizontal = 0,
        Vertical = 1
    }
}

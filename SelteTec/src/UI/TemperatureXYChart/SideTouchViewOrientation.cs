/*
 * Orientation of a side touch view: Horizontal 0, Vertical 1.
 */
namespace SelteTec.UI.TemperatureXYChart
{
    public enum SideTouchViewOrientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}

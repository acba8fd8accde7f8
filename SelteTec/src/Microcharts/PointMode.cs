/*
 * Shape marking each chart point: none, circle or square.
 */
using SkiaSharp;

namespace Microcharts
{
    public enum PointMode
    {
        None,
        Circle,
        Square
    }
}

/*
 * How a chart series joins its points: not at all, by spline or by straight segments.
 */
using SkiaSharp;

namespace Microcharts
{
    public enum LineMode
    {
        None,
        Spline,
        Straight
    }
}

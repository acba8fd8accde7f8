// Stand-in for Microcharts' LineChart: draws its entries as a line between MinValue and MaxValue.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts {
    /// <summary>
    /// Spline is drawn as straight segments in the first entry's color, and every point mode but
    /// None as circles; Microcharts curves a Spline line and draws Square points as squares.
    /// </summary>
    public class LineChart : Chart {
        public LineMode LineMode { get; set; } = LineMode.Spline;
        public PointMode PointMode { get; set; } = PointMode.Circle;

        protected override void DrawContent(SKCanvas canvas, int width, int height, IList<Entry> entries, float min, float max) {
            if (entries.Count == 0) {
                return;
            }
            float range = max - min == 0 ? 1 : max - min;
            float step = entries.Count > 1 ? (width - 2 * Margin) / (entries.Count - 1) : 0;
            var points = new SKPoint[entries.Count];
            for (int i = 0; i < entries.Count; i++) {
                float y = Margin + (height - 2 * Margin) * (1 - (entries[i].Value - min) / range);
                points[i] = new SKPoint(Margin + i * step, y);
            }
            if (LineMode != LineMode.None) {
                using (var paint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 2, IsAntialias = true, Color = entries[0].Color }) {
                    var path = new SKPath();
                    path.AddPoly(points, false);
                    canvas.DrawPath(path, paint);
                }
            }
            if (PointMode != PointMode.None) {
                foreach (var point in points) {
                    using (var paint = new SKPaint { Style = SKPaintStyle.Fill, Color = entries[0].Color }) {
                        canvas.DrawCircle(point, 3, paint);
                    }
                }
            }
        }
    }
}

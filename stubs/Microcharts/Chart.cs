// Stand-in for Microcharts' Chart (no registry here serves Microcharts): a small working
// replacement that compiles with the vendored Entry, LineMode and PointMode in the app.
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts {
    public abstract class Chart {
        public IEnumerable<Entry> Entries { get; set; } = new Entry[0];
        public float Margin { get; set; } = 20;
        public float LabelTextSize { get; set; } = 16;
        public SKColor BackgroundColor { get; set; } = SKColors.White;
        public float? MinValue { get; set; }
        public float? MaxValue { get; set; }

        public void Draw(SKCanvas canvas, int width, int height) {
            canvas.Clear(BackgroundColor);
            var entries = Entries?.ToList() ?? new List<Entry>();
            float min = MinValue ?? (entries.Count > 0 ? entries.Min(e => e.Value) : 0);
            float max = MaxValue ?? (entries.Count > 0 ? entries.Max(e => e.Value) : 0);
            DrawContent(canvas, width, height, entries, min, max);
        }

        protected abstract void DrawContent(SKCanvas canvas, int width, int height, IList<Entry> entries, float min, float max);
    }
}

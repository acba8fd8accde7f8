/*
 * Holds one chart data point: a value fixed at construction, plus optional labels and colours that
 * default to black and grey.
 */
using SkiaSharp;
using Xamarin.Forms;

namespace Microcharts {
    public class Entry {
        public Entry(float value) {
            Value = value;
        }

        public SKColor Color { get; set; } = SKColors.Black;
        public SKColor TextColor { get; set; } = SKColors.Gray;
        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
    }
}

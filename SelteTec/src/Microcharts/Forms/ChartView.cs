/*
 * Shows a Chart on a SkiaSharp canvas. Setting the bindable Chart property invalidates the
 * surface, and each repaint asks the current chart to draw itself at the canvas's pixel width and
 * height.
 */
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Microcharts.Forms {
    public class ChartView : SKCanvasView {
        public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null, BindingMode.OneWay, propertyChanged: OnChartChanged);

        public ChartView() {
            BackgroundColor = Color.Transparent;
            PaintSurface += OnPaintCanvas;
        }

        public Chart Chart {
            get { return (Chart)GetValue(ChartProperty); }
            set { SetValue(ChartProperty, value); }
        }

        private static void OnChartChanged(BindableObject bindable, object oldValue, object newValue) {
            var view = (ChartView)bindable;
            view.InvalidateSurface();
        }

        private void OnPaintCanvas(object sender, SKPaintSurfaceEventArgs e) {
            // With no chart set, nothing is drawn and the transparent background shows through.
            if (Chart != null) {
                Chart.Draw(e.Surface.Canvas, e.Info.Width, e.Info.Height);
            }
        }
    }
}

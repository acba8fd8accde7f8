// Stand-in for SkiaSharp.Views.Forms (no registry here serves it): SKCanvasView is a Xamarin.Forms
// View whose InvalidateSurface() raises PaintSurface on an offscreen SkiaSharp surface of the
// view's size (WidthRequest/HeightRequest until it has been laid out), so the drawing code runs.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms {
    public class SKPaintSurfaceEventArgs : EventArgs {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public bool IgnorePixelScaling { get; set; }

        public void InvalidateSurface() {
            int width = (int)Math.Ceiling(Width > 0 ? Width : WidthRequest);
            int height = (int)Math.Ceiling(Height > 0 ? Height : HeightRequest);
            if (width <= 0 || height <= 0 || PaintSurface == null) {
                return;
            }
            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info)) {
                PaintSurface(this, new SKPaintSurfaceEventArgs(surface, info));
            }
        }
    }
}

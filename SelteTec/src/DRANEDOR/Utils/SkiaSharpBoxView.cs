/*
 * A SkiaSharp canvas view that fills its whole drawing surface with one solid color fixed at
 * construction; it sets no size request, so its size comes from the layout.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SelteTec.DRANEDOR.Utils
{
    public class SkiaSharpBoxView : SKCanvasView
    {
        SKColor BoxColor;

        public SkiaSharpBoxView(SKColor boxColor)
        {
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;
            
            BoxColor = boxColor;

            PaintSurface += OnCanvasViewPaintSurface;
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear();

            // Uses the surface's pixel size from args.Info, not the view's device-independent
            // size, so the fill covers the full canvas at any screen density.
            SKRect rect = new SKRect(0, 0, info.Width, info.Height);
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = BoxColor
            };

            canvas.DrawRect(rect, paint);
        }
    }
}

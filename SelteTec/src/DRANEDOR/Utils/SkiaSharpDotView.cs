/*
 * Draws a solid-colored circle in a canvas view whose width and height requests both equal
 * dotWidth, redrawn on each PaintSurface event.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SelteTec.DRANEDOR.Utils
{
    public class SkiaSharpDotView : SKCanvasView
    {
        SKColor FillColor;

        public SkiaSharpDotView(int dotWidth, SKColor fillColor)
        {
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;
            WidthRequest = dotWidth;
            HeightRequest = dotWidth;
            FillColor = fillColor;

            PaintSurface += OnCanvasViewPaintSurface;
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            // Clearing first wipes the previous frame so antialiased edges do not build up on
            // redraw.
            canvas.Clear();

            // DrawOval inscribes the ellipse in this rectangle, which spans the surface in pixels;
            // the square size request is what makes it a circle.
            SKRect rect = new SKRect(0, 0, info.Width, info.Height);

            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = FillColor
            };

            canvas.DrawOval(rect, paint);
        }
    }
}

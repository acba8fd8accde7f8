/*
 * Draws a stroked rectangular outline of a given color and width around the edge of a canvas view,
 * repainted on each PaintSurface event.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SelteTec.DRANEDOR.Utils
{
    public class SkiaSharpFrameView : SKCanvasView
    {
        SKColor FrameColor;
        int StrokeWidth;

        public SkiaSharpFrameView(SKColor frameColor, int strokeWidth=4)
        {
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;

            StrokeWidth = strokeWidth;
            FrameColor = frameColor;

            PaintSurface += OnCanvasViewPaintSurface;
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear();

            // A stroke is centered on its path, so insetting by half the width keeps it inside the
            // surface; integer division drops the half pixel, e.g. width 5 gives an inset of 2,
            // and the width is in surface pixels.
            float offsetPad = StrokeWidth / 2;
            SKRect rect = new SKRect(offsetPad, offsetPad, info.Width - offsetPad, info.Height - offsetPad);

            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = StrokeWidth,
                Color = FrameColor
            };
            
            canvas.DrawRect(rect, paint);
        }
    }
}

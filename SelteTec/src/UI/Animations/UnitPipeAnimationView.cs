/*
 * Draws a short pipe strip on a SkiaSharp canvas, with arrows sliding along it. Attaching the view
 * to a parent starts a timer that redraws about 60 times a second. Each paint draws the optional
 * gradient pipe and a row of gradient arrows, then shifts their start one unit right. The shift
 * wraps every 22 steps, so the motion loops. The static helpers build the arrow paths and the new
 * gradient paints that callers pass in as arrow and pipe colors.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SelteTec.UI.Animations
{
    public class UnitPipeAnimationView : SKCanvasView
    {

		/// <summary>
		/// Offset of the first arrow in view units. It runs from -22 up toward 0 and then wraps,
		/// and since arrows are 22 apart the pattern repeats without a jump.
		/// </summary>
		private float startX = -22f;
		private bool FlipXAxis;

        private const float arrowSpacing = 22f;
        private const float startXMin = -22f;
        private const float startXMax = 0f;

		private SKPaint ArrowColor;
		private SKPaint PipeColor;
		private SKPaint OffColor;

		public bool Animate { get; set; }


		/// <summary>
		/// With no pipe paint, no background is drawn and the larger arrows are used. The off paint
		/// is built only when a pipe paint is given, the only case in which the background is
		/// painted.
		/// </summary>
		public UnitPipeAnimationView(SKPaint arrowColor, SKPaint pipeColor = null, bool flipXAxis = false)
        {
			PaintSurface += OnCanvasViewPaintSurface;
            
            // The pipe gradient spans y 0 to 11, and the arrow offsets keep each shape within that
            // height.
            WidthRequest = 267;
			HeightRequest = 11;

			ArrowColor = arrowColor;
			PipeColor = pipeColor;
			FlipXAxis = flipXAxis;

			if (pipeColor != null)
			{
				OffColor = PipeOffColor();
			}
         
            Animate = true;
            IgnorePixelScaling = false;
        }

        private bool timerRunning;

        /// <summary>
        /// Animation starts once the view is attached. The timer itself stops after the parent is
        /// removed.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null)
            {
                StartFrameTimer();
            }
        }

        /// <summary>
        /// The flag keeps repeated parent changes from starting extra timers. The callback holds
        /// only a weak reference, so it does not keep the view alive. Returning false ends the
        /// timer, and timerRunning is reset on detach so a later reattach can start a new one.
        /// </summary>
        private void StartFrameTimer()
        {
            if (timerRunning)
            {
                return;
            }
            timerRunning = true;
            var weakView = new WeakReference<UnitPipeAnimationView>(this);
            Device.StartTimer(TimeSpan.FromSeconds(0.01666666753590107), () =>
            {
                if (!weakView.TryGetTarget(out var view))
                {
                    return false;
                }
                if (view.Parent == null)
                {
                    view.timerRunning = false;
                    return false;
                }
				view.InvalidateSurface();
                return true;
            });
        }

        public void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            canvas.Clear();

            // IgnorePixelScaling is false, so the surface is measured in pixels. Scaling by pixel
            // width over view width lets drawing use view units. A 267-wide view on a 534-pixel
            // surface gives 2, and sy matches so shapes keep their proportions.
            float sx = e.Info.Width / (float)Width;
			float sy = sx;

			// The origin moves to the right edge, in pixels, before the negative scale, so x then
			// runs leftward and the arrows point and travel the other way.
			if (FlipXAxis)
			{
				sx = -sx;
				var positionVector = new SKPoint(e.Info.Width, 0);
				canvas.Translate(positionVector);
			}

			canvas.Scale(sx, sy);

			if (PipeColor != null)
			{
				var rect = new SKRect(0, 0, e.Info.Width, e.Info.Height);
				var paint = OffColor;
				// When not animating, the grey off gradient replaces the pipe paint.
				if (Animate)
				{
					paint = PipeColor;
				}
				canvas.DrawRect(rect, paint);
			}

            if (Animate)
            {
                // The edge check follows the draw, so one arrow past the edge is drawn. With width
                // 267 and startX -22, arrows go at -22, 0 and so on up to 264, then one at 286,
                // then the loop stops. The count of 100 caps wide views.
                for (int i = 0; i < 100; i++)
                {
                    float x = startX + (arrowSpacing * i);
					if (PipeColor != null)
					{
						DrawArrow(canvas, x, ArrowColor);
					}
					else
					{
						DrawArrow(canvas, x, ArrowColor, true);
					}
                    
                    
                    if (x > Width)
                    {
                        break;
                    }
                }

                // startX advances once per paint call, not per elapsed time, so any extra redraw
                // also moves the arrows.
                startX = startX + 1;
                if(startX >= 0)
                {
                    startX = startXMin;
                }
            }
        }

        /// <summary>
        /// Save and Restore stop each arrow's translation from adding to the next one's. The small
        /// arrow spans y -2 to 5, so at offset 4 it covers 2 to 9. The large one spans -3 to 7, so
        /// at offset 3 it covers 0 to 10. Both stay inside the 11-unit pipe.
        /// </summary>
        private void DrawArrow(SKCanvas canvas, float x, SKPaint paint, bool isLarge = false)
        {
        	canvas.Save();

			var position = new SKPoint(x, 4);
			if (isLarge)
			{
				position = new SKPoint(x, 3);
			}

			canvas.Translate(position);
			canvas.DrawPath(ArrowPath(isLarge), paint);
			
			canvas.Restore();
        }

        /// <summary>
        /// Right-pointing arrow with its tip at x 18: a 3-high shaft from x 0 to 10, and a head
        /// that flares out from x 8.
        /// </summary>
        public static SKPath ArrowPath(bool isLarge = false)
        {
        	if (isLarge)
			{
				return LargeArrowPath();
			}
            SKPath arrow = new SKPath();

            arrow.MoveTo(0, 0);
            arrow.LineTo(10, 0);
            arrow.LineTo(8, -2);
            arrow.LineTo(18, 1.5f);
            arrow.LineTo(8, 5);
            arrow.LineTo(10, 3);
            arrow.LineTo(0, 3);
            arrow.Close();

            return arrow;
        }

		public static SKPath LargeArrowPath()
		{
			SKPath arrow = new SKPath();

			arrow.MoveTo(0, 0);
			arrow.LineTo(10, 0);
			arrow.LineTo(8, -3);
			arrow.LineTo(18, 2);
			arrow.LineTo(8, 7);
			arrow.LineTo(10, 4);
			arrow.LineTo(0, 3);
			arrow.Close();

			return arrow;
		}

		/// <summary>
		/// Each pipe paint supplies exactly four colors to match PipeGradient's four stops.
		/// </summary>
		public static SKPaint HeatPipeColor()
		{
			var primaryColor = SKColor.FromHsv(52, 100, 86);
			var secondaryColor = SKColor.FromHsv(52, 17, 86);
			var tertiaryColor = SKColor.FromHsv(52, 100, 86); 
			var quaternaryColor = SKColor.FromHsv(357, 88, 93);

			return PipeGradient(new SKColor[]{primaryColor, secondaryColor, tertiaryColor, quaternaryColor});
		}

		public static SKPaint Cool1PipeColor()
		{
			var primaryColor = SKColor.FromHsv(208, 52, 83);
			var secondaryColor = SKColor.FromHsv(206, 7, 95);
			var tertiaryColor = SKColor.FromHsv(207, 27, 89);
			
			return PipeGradient(new SKColor[] { primaryColor, secondaryColor, tertiaryColor, primaryColor });
		}

		public static SKPaint Cool2PipeColor()
		{
			var primaryColor = SKColor.FromHsv(207, 63, 66);
			var secondaryColor = SKColor.FromHsv(206, 25, 97);
			var tertiaryColor = SKColor.FromHsv(206, 35, 87);
			var quaternaryColor = SKColor.FromHsv(208, 63, 66);
			
			return PipeGradient(new SKColor[] { primaryColor, secondaryColor, tertiaryColor, quaternaryColor });
		}

		public static SKPaint PipeOffColor()
		{
			var primaryColor = SKColor.FromHsv(0, 0, 47);
			var secondaryColor = SKColor.FromHsv(0, 0, 70);
			var tertiaryColor = SKColor.FromHsv(0, 0, 58);
			var quaternaryColor = SKColor.FromHsv(0, 0, 36);

			return PipeGradient(new SKColor[] { primaryColor, secondaryColor, tertiaryColor, quaternaryColor });
		}

		/// <summary>
		/// The first color has alpha 0, so the arrow's tail fades in from transparent.
		/// </summary>
		public static SKPaint HeatArrowColor()
		{
			var primaryColor = SKColor.FromHsv(52, 100, 86, 0);
			var secondaryColor = SKColor.FromHsv(357, 89, 93, 255);

			return ArrowGradient(new SKColor[] { primaryColor, secondaryColor });
		}

		public static SKPaint Cool1ArrowColor()
		{
			var primaryColor = SKColor.FromHsv(207, 50, 89, 0);
			var secondaryColor = SKColor.FromHsv(207, 63, 65, 255);

			return ArrowGradient(new SKColor[] { primaryColor, secondaryColor });
		}

		public static SKPaint Cool2ArrowColor()
		{
			var primaryColor = SKColor.FromHsv(207, 50, 89, 0);
			var secondaryColor = SKColor.FromHsv(207, 63, 65, 255);

			return ArrowGradient(new SKColor[] { primaryColor, secondaryColor });
		}

		/// <summary>
		/// Both stops are white and differ only in alpha: 25 to 85 here, 15 to 75 for the exhaust
		/// paint.
		/// </summary>
		public static SKPaint IntakeArrowColor()
		{
			var primaryColor = SKColor.FromHsv(0, 0, 100, 25);
			var secondaryColor = SKColor.FromHsv(0, 0, 100, 85);

			return ArrowGradient(new SKColor[] { primaryColor, secondaryColor });
		}

		public static SKPaint ExhaustArrowColor()
		{
			var primaryColor = SKColor.FromHsv(0, 0, 100, 15);
			var secondaryColor = SKColor.FromHsv(0, 0, 100, 75);

			return ArrowGradient(new SKColor[] { primaryColor, secondaryColor });
		}

		/// <summary>
		/// Vertical gradient over y 0 to 11 with stops at 0, 0.33, 0.66 and 1, so colors must hold
		/// exactly four entries. Clamp keeps the end colors beyond that span. Each call returns a
		/// new paint, so views do not share one.
		/// </summary>
		public static SKPaint PipeGradient(SKColor[] colors)
		{
			var paint = new SKPaint();

			paint.Style = SKPaintStyle.Fill;
			paint.Shader = SKShader.CreateLinearGradient(
			    new SKPoint(0, 0),
			    new SKPoint(0, 11),
				colors,
			    new float[]
			    {
			        0,
			        0.33f,
			        0.66f,
			        1.0f
			    },
			    SKShaderTileMode.Clamp);

			return paint;
		}

		/// <summary>
		/// Horizontal gradient over x 0 to 13 in the arrow's translated space, so each arrow gets
		/// its own fade. From x 13 to the tip at 18, Clamp holds the second color. colors must hold
		/// exactly two entries.
		/// </summary>
		public static SKPaint ArrowGradient(SKColor[] colors)
		{
			var paint = new SKPaint();

			paint.Style = SKPaintStyle.Fill;
			paint.Shader = SKShader.CreateLinearGradient(
			    new SKPoint(0, 0),
			    new SKPoint(13, 0),
                colors,
			    new float[]
			    {
			        0,
			        1
			    },
                SKShaderTileMode.Clamp);

			return paint;
		}
    }
}

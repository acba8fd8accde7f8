/*
 * Draws a two-mode chart with SkiaSharp. DrawGraph stores axis ranges and two or three points.
 * SetAERtrimGraphLines followed by DrawAERtrimGraph stores three sampled curves and one marker.
 * Each public draw call requests a repaint, and OnPaintCanvas then chooses the mode by whether an
 * AER trim marker has been set. Both modes share the same xMin..yMax fields and GetPosition
 * mapping, and both finish by stroking the black L-shaped axis border. All sizes are in surface
 * pixels, taken from the paint event's image info.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using SkiaSharp;

namespace SelteTec.UI.TemperatureXYChart {
	public class XYChartCanvas : SKCanvasView {
        

        /// <summary>
        /// Hex strings are turned into SKColor values only once, in the constructor, through
        /// SKColor.Parse.
        /// </summary>
        static string GREEN = "#62ad3d";
        static string BLACK = "#242423";
        static string YELLOW = "#dbbe00";
        static string GREY = "#CCCCCC";
        static string RED = "#ed1b24";

        SKPaint greenLine;
        SKPaint greenDashedLine;
        SKPaint greyDashedLine;
        SKPaint redDashedLine;
        SKPaint greenFill;
        SKPaint yellowFill;
        SKPaint redFill;
        SKPaint clearFill;
        SKPaint blackLine;

        /// <summary>
        /// Axis ranges are shared by both drawing modes, and whichever of DrawGraph or
        /// SetAERtrimGraphLines ran last sets them.
        /// </summary>
        int xMin;
        int xMax;
        int yMin;
        int yMax;

        XYChartPoint point1;
        XYChartPoint point2;
        /// <summary>
        /// Null unless DrawGraph received a third point; when set, only its X is drawn.
        /// </summary>
        XYChartPoint point3;

        IList<double> aerTrimYLoPoints;
        IList<double> aerTrimYMidPoints;
        IList<double> aerTrimYHiPoints;

        /// <summary>
        /// Once aerTrimPoint is non-null, every later repaint draws the AER trim view, because
        /// nothing in this class resets it.
        /// </summary>
        string aerTrimHexColor;
        XYChartFloatPoint aerTrimPoint;



        public XYChartCanvas() {
            BackgroundColor = Color.Transparent;
            this.PaintSurface += OnPaintCanvas;

            // 20 pixels on, 20 off, used with a phase of 24 by all three dashed paints.
            float[] dashPaint = new float[2] { 20f, 20f };

            this.greenLine = new SKPaint {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse(GREEN),
                StrokeWidth = 6f,
            };

            this.greenDashedLine = new SKPaint {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse(GREEN),
                StrokeWidth = 6f,
                PathEffect = SKPathEffect.CreateDash(dashPaint, 24f)
            };

            this.greyDashedLine = new SKPaint {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse(GREY),
                StrokeWidth = 6f,
                PathEffect = SKPathEffect.CreateDash(dashPaint, 24f)
            };

            this.redDashedLine = new SKPaint {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse(RED),
                StrokeWidth = 6f,
                PathEffect = SKPathEffect.CreateDash(dashPaint, 24f)
            };

            this.blackLine = new SKPaint {
                Style = SKPaintStyle.Stroke,
                Color = SKColor.Parse(BLACK),
                StrokeWidth = 6f,
            };

            this.greenFill = new SKPaint {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse(GREEN)
            };

            this.yellowFill = new SKPaint {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse(YELLOW)
            };

            this.redFill = new SKPaint {
                Style = SKPaintStyle.Fill,
                Color = SKColor.Parse(RED)
            };

            // Alpha is 0, so a hexagon drawn with this paint is invisible; it is the fallback for
            // unrecognised colour names.
            this.clearFill = new SKPaint {
                Style = SKPaintStyle.Fill,
                Color = SKColor.FromHsl(0f, 0f, 0f, 0)
            };
        }

        /// <summary>
        /// Stores copies built from the X and Y of p1, p2 and p3, so later changes to the caller's
        /// objects don't show until the next call.
        /// </summary>
        public void DrawGraph(int xmin, int xmax, int ymin, int ymax, XYChartPoint p1, XYChartPoint p2, XYChartPoint p3 = null) {

            this.xMin = xmin;
            this.xMax = xmax;
            this.yMin = ymin;
            this.yMax = ymax;

            this.point1 = new XYChartPoint(p1.X, p1.Y);
            this.point2 = new XYChartPoint(p2.X, p2.Y);

            if (p3 != null) {
                this.point3 = new XYChartPoint(p3.X, p3.Y);
            }
            else {
                this.point3 = null;
            }

            // Only marks the view dirty; the actual drawing happens later in OnPaintCanvas through
            // the PaintSurface event.
            this.InvalidateSurface();
        }

        void Draw(SKCanvas canvas, float width, float height) {
            // Before DrawGraph has ever run there is nothing to draw, so the previous surface
            // content is left as it is.
            if (this.point1 == null) {
                return;
            }
            canvas.Clear();

            // Point 1
            var path = new SKPath();
            float x1 = GetPosition(this.point1.X, this.xMin, this.xMax, width);
            float y1 = GetPosition(this.point1.Y, this.yMin, this.yMax, height, true);
            path.MoveTo(new SKPoint(0f, y1));
            path.LineTo(new SKPoint(x1, y1));

            // Point 2
            float x2 = GetPosition(this.point2.X, this.xMin, this.xMax, width);
            float y2 = GetPosition(this.point2.Y, this.yMin, this.yMax, height, true);
            path.LineTo(new SKPoint(x2, y2));
            path.LineTo(new SKPoint(width, y2));

            canvas.DrawPath(path, this.greenLine);

            DrawHexagon(canvas, x1, y1, this.greenFill);
            DrawHexagon(canvas, x2, y2, this.greenFill);


            // Only X is mapped; the red dashed marker spans the full height.
            if (this.point3 != null) {
                float x3 = GetPosition(this.point3.X, this.xMin, this.xMax, width);

                path = new SKPath();
                path.MoveTo(x3, 0f);
                path.LineTo(x3, height);

                canvas.DrawPath(path, this.redDashedLine);
            }

            // Drawn last so the axes lie on top of the lines and hexagons.
            DrawBlackLBorder(canvas, width, height);
        }

        /// <summary>
        /// Requests no repaint, so it must run before DrawAERtrimGraph, which reads these lists in
        /// DrawAERTrim.
        /// </summary>
        public void SetAERtrimGraphLines(int xmin, int xmax, int ymin, int ymax, IList<double> lowLineYPoints, IList<double> midLineYPoints, IList<double> highLineYPoints) {
            this.xMin = xmin;
            this.xMax = xmax;
            this.yMin = ymin;
            this.yMax = ymax;

            this.aerTrimYLoPoints = lowLineYPoints;
            this.aerTrimYMidPoints = midLineYPoints;
            this.aerTrimYHiPoints = highLineYPoints;
        }

        public void DrawAERtrimGraph(XYChartFloatPoint p1, string color) {
            this.aerTrimPoint = new XYChartFloatPoint(p1.X, p1.Y);
            this.aerTrimHexColor = color;

            this.InvalidateSurface();
        }

        void DrawAERTrim(SKCanvas canvas, float width, float height) {
            canvas.Clear();

            DrawAERTrimLine(canvas, width, height, this.greyDashedLine, this.aerTrimYLoPoints);
            DrawAERTrimLine(canvas, width, height, this.greyDashedLine, this.aerTrimYHiPoints);

            DrawAERTrimLine(canvas, width, height, this.greenLine, this.aerTrimYMidPoints);

            // Name matching ignores case; any name other than red, yellow or green yields the
            // transparent fill.
            SKPaint color = clearFill;
            if (this.aerTrimHexColor.ToLower() == "red") {
                color = this.redFill;
            }
            else if (this.aerTrimHexColor.ToLower() == "yellow") {
                color = this.yellowFill;
            }
            else if (this.aerTrimHexColor.ToLower() == "green") {
                color = this.greenFill;
            }

            float x = GetPosition(this.aerTrimPoint.X, this.xMin, this.xMax, width);
            float y = GetPosition(this.aerTrimPoint.Y, this.yMin, this.yMax, height, true);
            DrawHexagon(canvas, x, y, color);

            DrawBlackLBorder(canvas, width, height);
        }

        private void DrawAERTrimLine(SKCanvas canvas, float width, float height, SKPaint paint, IList<double> points) {
            SKPath path = new SKPath();

            int j = 0;
            // Samples are spread evenly over the full width: for 5 points on a 400-pixel width the
            // spacing is 100 and x runs 0, 100, 200, 300, 400.
            float xSpacing = width / (points.Count - 1);
            float x;
            float y;
            foreach (double i in points) {
                x = xSpacing * j;
                y = GetPosition(i, this.yMin, this.yMax, height, true);
                path.LineTo(new SKPoint(x, y));

                j++;
            }
            canvas.DrawPath(path, paint);
        }

        void DrawBlackLBorder(SKCanvas canvas, float width, float height) {
            var path = new SKPath();
            path.MoveTo(0f, 0f);
            path.LineTo(0f, height);
            path.LineTo(width, height);
            canvas.DrawPath(path, this.blackLine);
        }

        void OnPaintCanvas(object sender, SKPaintSurfaceEventArgs e) {
            // Chooses the chart mode on each repaint: the AER trim view once a marker point is
            // set, the point graph otherwise.
            if (this.aerTrimPoint == null) {
                Draw(e.Surface.Canvas, e.Info.Width, e.Info.Height);
            }
            else {
                DrawAERTrim(e.Surface.Canvas, e.Info.Width, e.Info.Height);
            }
        }

        private float GetPosition(int value, int min, int max, float length, bool isY = false) {
            return GetPosition((double)value, min, max, length, isY);
        }

        /// <summary>
        /// Maps a value linearly into 0..length. Example: min 0, max 100, value 25, length 400
        /// gives 100. With isY the fraction is flipped to 0.75, giving 300, because canvas Y grows
        /// downward. Values outside min..max map outside the canvas.
        /// </summary>
        private float GetPosition(double value, int min, int max, float length, bool isY = false) {
            double range = max - min;
            double posit = (value - min) / range;

            if (isY) {
                posit = 1 - posit;
            }

            return (float)(length * posit);
        }

        /// <summary>
        /// Fills a pointy-topped hexagon centred on (x, y), 42 pixels wide and 74 tall. The path
        /// starts and ends at the middle of the left edge.
        /// </summary>
        private void DrawHexagon(SKCanvas canvas, float x, float y, SKPaint fillColor) {
            var path = new SKPath();

            const float HEX_CIRCLE_RED_HEIGHT = 37f;
            const float HEX_CIRCLE_RED_WIDTH = 21f;
            // 37 - 21 = 16: the vertical distance from the centre to the corners on the side
            // edges.
            const float HEX_CIRCLE_RED_OFFSET = HEX_CIRCLE_RED_HEIGHT - 21;

            path.MoveTo(x - HEX_CIRCLE_RED_WIDTH, y);

            path.LineTo(x - HEX_CIRCLE_RED_WIDTH, y + HEX_CIRCLE_RED_OFFSET);
            path.LineTo(x, y + HEX_CIRCLE_RED_HEIGHT);
            path.LineTo(x + HEX_CIRCLE_RED_WIDTH, y + HEX_CIRCLE_RED_OFFSET);

            path.LineTo(x + HEX_CIRCLE_RED_WIDTH, y - HEX_CIRCLE_RED_OFFSET);
            path.LineTo(x, y - HEX_CIRCLE_RED_HEIGHT);
            path.LineTo(x - HEX_CIRCLE_RED_WIDTH, y - HEX_CIRCLE_RED_OFFSET);

            path.LineTo(x - HEX_CIRCLE_RED_WIDTH, y);
            canvas.DrawPath(path, fillColor);
        }
    }
}

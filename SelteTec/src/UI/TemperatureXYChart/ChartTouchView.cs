/*
 * Turns raw touches on the base touch view into fractions of the view's size and passes them on.
 * The constructor routes all four touch phases to one dispatcher. It divides the point by Width
 * and Height, flips Y so the bottom edge is 0 and the top is 1, and raises OnTouchEvent with both
 * the raw point and the fractions.
 */
using System;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.UI.TemperatureXYChart
{
    public class ChartTouchView : TrendingGraphTouchView
    {
        public ChartTouchView()
        {
            this.TouchBegan += OnTouchesBegan;
            this.TouchMoved += OnTouchesMoved;
            this.TouchEnded += OnTouchesEnded;
            this.TouchCancelled += OnTouchesCancelled;
        }
        public event EventHandler<ChartTouchEventArgs> OnTouchEvent;

        /// <summary>
        /// Example: on a 200 by 120 view, a touch at (50, 30) gives XValue 50 / 200 = 0.25 and
        /// YValue 1 - 30 / 120 = 0.75. Nothing is clamped, and a zero Width or Height gives an
        /// infinite or NaN value.
        /// </summary>
        void DispatchTouchValue(TouchEventArgs args)
        {
            double chartTouchValueX = args.TouchPoint.X / Width;
            double chartTouchValueY = args.TouchPoint.Y / Height;

            chartTouchValueY = 1 - chartTouchValueY;

            ChartTouchEventArgs chartArgs = new ChartTouchEventArgs(args.State, args.TouchPoint, chartTouchValueX, chartTouchValueY);
            
            // Checked because raising an event with no subscribers would throw.
            if (OnTouchEvent != null)
                OnTouchEvent(this, chartArgs);
        }

        void OnTouchesBegan(object sender, TouchEventArgs args)
        {
            DispatchTouchValue(args);
        }
        void OnTouchesMoved(object sender, TouchEventArgs args)
        {
            DispatchTouchValue(args);
        }
        void OnTouchesEnded(object sender, TouchEventArgs args)
        {
            DispatchTouchValue(args);
        }
        void OnTouchesCancelled(object sender, TouchEventArgs args)
        {
            DispatchTouchValue(args);
        }
    }

    public class ChartTouchEventArgs : TouchEventArgs
    {
        public ChartTouchEventArgs(TouchEventState state, Xamarin.Forms.Point point, double xValue, double yValue) : base(state, point)
        {
            XValue = xValue;
            YValue = yValue;
        }
        public double XValue { get; private set; }

        public double YValue { get; private set; }

        public override string ToString()
        {
            return "ChartTouchEventArgs: " +
                    "XValue=" + XValue +
                    " : YValue=" + YValue;
        }
    }
}

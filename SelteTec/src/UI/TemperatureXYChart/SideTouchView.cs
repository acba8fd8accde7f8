/*
 * Reports touches along a single axis as a fraction of the view's size. All four touch phases go
 * to one dispatcher, which reads Orientation on every touch, so a change to Orientation takes
 * effect from the next touch. The constructor makes Horizontal the default.
 */
using System;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.UI.TemperatureXYChart
{
    public class SideTouchView : TrendingGraphTouchView
    {

        public SideTouchView()
        {
            Orientation = SideTouchViewOrientation.Horizontal;
            this.TouchBegan += OnTouchesBegan;
            this.TouchMoved += OnTouchesMoved;
            this.TouchEnded += OnTouchesEnded;
            this.TouchCancelled += OnTouchesCancelled;
        }

        public event EventHandler<SideTouchEventArgs> OnTouchEvent;

        public SideTouchViewOrientation Orientation
        {
            get;set;
        }


        /// <summary>
        /// Horizontal uses X over Width, with 0 at the left edge. Vertical uses Y over Height,
        /// flipped so 0 is the bottom edge. Example: in a 300-tall vertical view, a touch at Y 60
        /// gives 1 - 60 / 300 = 0.8. Values are not clamped, and a zero size gives an infinite or
        /// NaN value.
        /// </summary>
        void DispatchTouchValue(TouchEventArgs args)
        {
            double chartTouchValue;
            if (Orientation == SideTouchViewOrientation.Horizontal)
            {
                chartTouchValue = args.TouchPoint.X / Width;
            }
            else
            {
                chartTouchValue = args.TouchPoint.Y / Height;
                chartTouchValue = 1 - chartTouchValue;
            }


            SideTouchEventArgs chartArgs = new SideTouchEventArgs(args.State, args.TouchPoint, chartTouchValue);

            // Skipped when nothing has subscribed, since raising a null event would throw.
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

    public class SideTouchEventArgs : TouchEventArgs
    {
        public SideTouchEventArgs(TouchEventState state, Xamarin.Forms.Point point, double value) : base(state, point)
        {
            Value = value;
        }
        public double Value { get; private set; }

        public override string ToString()
        {
            return "SideTouchEventArgs: " +
                    "Value=" + Value;
        }
    }
}

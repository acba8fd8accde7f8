/*
 * An absolute layout republishes touch input as four separate events. A caller reports each touch
 * through RaiseTouchEvent with a state and a point. The method wraps them in a TouchEventArgs and
 * raises the one event that matches the state, so subscribers listen only to the phases they need.
 */
using System;
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class TouchEventArgs : EventArgs
    {
        public TouchEventState State { get; private set; }
        public Point TouchPoint { get; private set; }

        public TouchEventArgs(TouchEventState state, Point point)
        {
            this.TouchPoint = point;
            this.State = state;
        }

        public override string ToString()
        {
            // Example output: "TouchEventArgs: Event=Moved X=12.5 Y=40".
            return "TouchEventArgs: Event=" + this.State + " X=" + this.TouchPoint.X + " Y=" + this.TouchPoint.Y;
        }
    }

    public class TrendingGraphTouchView : AbsoluteLayout
    {
        public TrendingGraphTouchView()
        {

        }

        public event EventHandler<TouchEventArgs> TouchBegan;
        public event EventHandler<TouchEventArgs> TouchMoved;
        public event EventHandler<TouchEventArgs> TouchEnded;
        public event EventHandler<TouchEventArgs> TouchCancelled;

        /// <summary>
        /// Exactly one event is raised per call, chosen by state. A state outside the four listed
        /// raises nothing, as does a state whose event has no handlers.
        /// </summary>
        public void RaiseTouchEvent(TouchEventState state, Point point)
        {
            TouchEventArgs args = new TouchEventArgs(state, point);

            if (state == TouchEventState.Began)
            {
                if (this.TouchBegan != null)
                {
                    this.TouchBegan(this, args);
                }
            }
            else if (state == TouchEventState.Moved)
            {
                if (this.TouchMoved != null)
                {
                    this.TouchMoved(this, args);
                }
            }
            else if (state == TouchEventState.Ended)
            {
                if (this.TouchEnded != null)
                {
                    this.TouchEnded(this, args);
                }
            }
            else if (state == TouchEventState.Cancelled)
            {
                if (this.TouchCancelled != null)
                {
                    this.TouchCancelled(this, args);
                }
            }
        }

        public void GetTouchX(float x)
        {
            
        }
    }
}

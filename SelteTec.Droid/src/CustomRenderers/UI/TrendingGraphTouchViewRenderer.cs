/*
 * Raw touches on a TrendingGraphTouchView are forwarded to the shared view. Each Down, Move, Up or
 * Cancel is converted from pixels to density-independent units and raised on the element with the
 * matching state. The touch is still passed to the base dispatch, and the method always reports it
 * as handled.
 */
using Android.Content;
using Android.Views;
using SelteTec.Droid.CustomRenderers.UI;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TrendingGraphTouchView), typeof(TrendingGraphTouchViewRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class TrendingGraphTouchViewRenderer : VisualElementRenderer<AbsoluteLayout>
    {

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Dividing by density turns pixels into Xamarin.Forms units, and the int cast drops
            // any fraction. For example, at density 2.5, a touch at x = 251 px becomes 100.
            var x = (int)(e.GetX() / Resources.DisplayMetrics.Density);
            var y = (int)(e.GetY() / Resources.DisplayMetrics.Density);

            // Any other action, such as a second finger's PointerDown, matches no case and raises
            // nothing.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    RaiseTouchEvent(x, y, TouchEventState.Entered);
                    break;
                case MotionEventActions.Move:
                    RaiseTouchEvent(x, y, TouchEventState.Moved);
                    break;
                case MotionEventActions.Up:
                    RaiseTouchEvent(x, y, TouchEventState.Released);
                    break;
                case MotionEventActions.Cancel:
                    RaiseTouchEvent(x, y, TouchEventState.Cancelled);
                    break;
            }
            base.DispatchTouchEvent(e);
            // Returning true claims every touch sequence, whatever the base dispatch returned.
            return true;
        }

        private void RaiseTouchEvent(int x, int y, TouchEventState state)
        {
            Point point = new Point(x, y);
            // This cast throws if Element is not a TrendingGraphTouchView.
            TrendingGraphTouchView touchView = (TrendingGraphTouchView)Element;
            touchView.RaiseTouchEvent(state, point);
        }
    }
}

using Xamarin.Forms;

namespace SelteTec.UI {
    /// <summary>
    /// After each layout pass, the button's width request becomes the allocated width plus the
    /// padding, unless the allocated width is the padded width already requested.
    /// </summary>
    public class ButtonWithPadding : Button
    {
        private bool _measured;
        private bool _self;
        private double _padded = -1;

        private float padding = 20;

        public ButtonWithPadding(float horizPadding = 40)
        {
            padding = horizPadding;
        }

        /// <summary>
        /// A measure that follows our own width change is not marked, so it cannot start another
        /// widening.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            if (!_self)
            {
                _measured = true;
            }

            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (_measured)
            {
                _measured = false;
                if (width != _padded)
                {
                    _self = true;
                    // Setting WidthRequest starts a new layout pass; _self stops that pass from adding
                    // padding again. For example, 100 wide with 40 padding gives 140.
                    WidthRequest = width + padding;
                    _padded = WidthRequest;
                }
            }
            else
            {
                // This pass came from our own width change, so the next outside layout can widen
                // again.
                _self = false;
            }
        }
    }
}

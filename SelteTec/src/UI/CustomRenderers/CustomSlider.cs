/*
 * Slider that exposes touch-down and touch-up events. Whatever code calls the two Raise methods
 * triggers them. Each raise captures the slider's Value at that moment in a SliderTouchArgs, so
 * handlers see the position where the touch started or ended.
 */
using System;
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class CustomSlider : Slider
    {
        public CustomSlider() : base()
        {

        }

        public event EventHandler<SliderTouchArgs> OnSliderTouchUp;
        public event EventHandler<SliderTouchArgs> OnSliderTouchDown;

        public void RaiseSliderTouchUpEvent()
        {
            // The args are built even when no handler is attached; the event is raised only when
            // one is.
            SliderTouchArgs args = new SliderTouchArgs(this.Value);
            if (this.OnSliderTouchUp != null)
            {
                this.OnSliderTouchUp(this, args);
            }
        }

        public void RaiseSliderTouchDownEvent()
        {
            SliderTouchArgs args = new SliderTouchArgs(this.Value);
            if (this.OnSliderTouchDown != null)
            {
                this.OnSliderTouchDown(this, args);
            }
        }
    }

    public class SliderTouchArgs : EventArgs
    {
        public double Value { get; private set; }

        public SliderTouchArgs(double value)
        {
            this.Value = value;
        }

        public override string ToString()
        {
            // The same text prefix is used for touch-down args as well.
            return "SliderTouchUpArgs: Value=" + this.Value;
        }
    }
}

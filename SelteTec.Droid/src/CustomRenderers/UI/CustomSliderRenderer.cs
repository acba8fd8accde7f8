/*
 * CustomSlider is rendered on Android through a SeekBar. When the element is set, the track and
 * the default thumb are painted transparent and a bitmap resource becomes the new thumb. On
 * layout, the seek bar's touch-start, touch-end and user-progress events are hooked once per seek
 * bar. They raise the CustomSlider's own touch events and write its Value.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using SelteTec.Droid.CustomRenderers.UI;
using SelteTec.UI.CustomRenderers;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(CustomSlider), typeof(CustomSliderRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class CustomSliderRenderer : SliderRenderer
    {
        /// <summary>
        /// Holds the seek bar whose events are already hooked. Comparing Control with it stops
        /// repeated layout passes from adding duplicate handlers, while a new Control still gets
        /// hooked.
        /// </summary>
        private SeekBar hookedSeekBar;

        public CustomSliderRenderer(Context context) : base(context)
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // SrcIn with a transparent colour keeps the drawable's shape but makes every pixel
                // transparent, which hides the track. The thumb is hidden the same way before
                // being replaced.
                Control.ProgressDrawable.SetColorFilter(Android.Graphics.Color.Transparent, PorterDuff.Mode.SrcIn);
                Control.Thumb.SetColorFilter(Android.Graphics.Color.Transparent, PorterDuff.Mode.SrcIn);

                // The bitmap is decoded from an integer resource id, used exactly as written.
                Bitmap image = BitmapFactory.DecodeResource(this.Resources, 2130837994);
                Drawable drawable = new BitmapDrawable(this.Resources, image);
                Control.SetThumb(drawable);
            }

        }

        /// <summary>
        /// Handlers are added once per seek bar, so each touch raises the shared events once.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // This cast throws if Element is not a CustomSlider. The export attribute registers
            // this renderer for CustomSlider.
            SelteTec.UI.CustomRenderers.CustomSlider customSlider = (SelteTec.UI.CustomRenderers.CustomSlider)Element;

            if (Control != null && Control != hookedSeekBar) {
                var seekBar = Control as SeekBar;
                hookedSeekBar = seekBar;
                seekBar.StopTrackingTouch += (sender, args) =>
                {
                    customSlider.RaiseSliderTouchUpEvent();
                };

                seekBar.StartTrackingTouch += (sender, args) =>
                {
                    customSlider.RaiseSliderTouchDownEvent();
                };

                seekBar.ProgressChanged += (sender, args) =>
                {
                    // Only changes made by the user update Value. Progress set from code is
                    // ignored, so it is not written back onto the element.
                    if (args.FromUser)
                    {
                        // Progress is treated as parts of 1000 across the element's range. With
                        // Minimum 0, Maximum 50 and progress 250, the value is 0 + 50 × 0.25 =
                        // 12.5.
                        double progress = customSlider.Minimum + (customSlider.Maximum - customSlider.Minimum) * (((double)args.Progress) / 1000);
                        customSlider.Value = progress;
                    }
                };
            }
        }
    }
}

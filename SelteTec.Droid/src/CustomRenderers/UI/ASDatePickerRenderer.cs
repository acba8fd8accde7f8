/*
 * Every DatePicker on Android gets its native text field restyled once the base renderer has
 * created it. The default background is replaced by a green-filled shape with rounded corners, and
 * the text sits at the bottom, centred horizontally. The text uses a font file from the app's
 * assets at size 15. The Picker and TimePicker renderers apply the same styling.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using SelteTec.Droid.CustomRenderers.UI;
using SelteTec.Presenters;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DatePicker), typeof(ASDatePickerRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class ASDatePickerRenderer : DatePickerRenderer
    {
        public ASDatePickerRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // Styling is skipped while the base renderer has not yet created the native control.
            if (Control != null)
            {
                GradientDrawable gd = new GradientDrawable();
                // The radius is in pixels, so the rounding looks smaller on denser screens.
                gd.SetCornerRadius(20);
                gd.SetColor(Styles.Colors.green.ToAndroid());
                Control.SetBackground(gd);
                Control.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                // A missing or unreadable font asset throws here. The exception is swallowed, so
                // the picker keeps its default typeface and still gets the text size below.
                try
                {
                    Typeface tf = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, "HelveticaNeueLTStd-Roman.otf");
                    Control.Typeface = tf;
                }
                catch (Exception)
                {
                }

                Control.TextSize = 15;
            }
        }
    }
}

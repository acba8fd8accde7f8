/*
 * Every Picker on Android gets the same styling as the date and time pickers: a green rounded
 * background, bottom-centred text, the asset font and text size 15. In addition, its input type is
 * set to the no-suggestions flag.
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

[assembly: ExportRenderer(typeof(Picker), typeof(ASPickerRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class ASPickerRenderer : PickerRenderer
    {
        public ASPickerRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Nothing is styled until the base renderer has created the native control.
            if (Control != null)
            {
                GradientDrawable gd = new GradientDrawable();
                gd.SetCornerRadius(20);
                gd.SetColor(Styles.Colors.green.ToAndroid());
                Control.SetBackground(gd);
                Control.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                // If the font asset fails to load, the exception is swallowed and the default
                // typeface stays. Text size and input type are still applied afterwards.
                try
                {
                    Typeface tf = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, "HelveticaNeueLTStd-Roman.otf");
                    Control.Typeface = tf;
                }
                catch (Exception)
                {
                }
                Control.TextSize = 15;
                // Assigning InputType replaces every earlier flag with just this one, unlike the
                // Entry renderer, which ORs the flag into the existing type.
                Control.InputType = InputTypes.TextFlagNoSuggestions;
                

            }
        }
    }
}

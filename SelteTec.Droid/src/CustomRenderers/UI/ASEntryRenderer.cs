/*
 * Every Entry on Android gets its native edit text restyled after the base renderer creates it.
 * The background becomes transparent, suggestions are turned off and hint text is white. Text
 * gravity follows the element's horizontal alignment. The private cursor-drawable field is also
 * written with an integer resource id. All styling happens in OnElementChanged, so values changed
 * later on the element are not reapplied here.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using SelteTec.Droid.CustomRenderers.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(ASEntryRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class ASEntryRenderer : EntryRenderer
    {
        public ASEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                GradientDrawable gd = new GradientDrawable();
                // A transparent GradientDrawable takes the place of the platform's default
                // edit-text background, so nothing is drawn behind the text.
                gd.SetColor(Android.Graphics.Color.Transparent.ToArgb());
                Control.SetBackground(gd);
                // The no-suggestions flag is ORed into the current input type, so a keyboard kind
                // already chosen by the base renderer, such as numeric, is kept. SetRawInputType
                // changes the flags without replacing the key listener.
                Control.SetRawInputType(Control.InputType | InputTypes.TextFlagNoSuggestions);
                Control.SetHintTextColor(Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.White));

                // Start and Center map directly. Any other value, which is End, falls through to
                // GravityFlags.End.
                if (Element.HorizontalTextAlignment == Xamarin.Forms.TextAlignment.Start)
                {
                    Control.Gravity = GravityFlags.Start;
                }
                else if (Element.HorizontalTextAlignment == Xamarin.Forms.TextAlignment.Center)
                {
                    Control.Gravity = GravityFlags.Center;
                }
                else
                {
                    Control.Gravity = GravityFlags.End;
                }

                // The cursor drawable has no public setter on older APIs, so the private TextView
                // field is written through JNI by its name and int signature. Where the field is
                // blocked or absent, the default cursor is kept.
                try
                {
                    IntPtr textViewClass = JNIEnv.FindClass(typeof(TextView));
                    IntPtr mCursorDrawableResId = JNIEnv.GetFieldID(textViewClass, "mCursorDrawableRes", "I");
                    // The integer is passed through as a resource id, exactly as written.
                    JNIEnv.SetField(Control.Handle, mCursorDrawableResId, 2130837574);
                }
                catch (Java.Lang.Throwable)
                {
                }

            }

        }

        /// <summary>
        /// Only defers to the base layout and adds no behaviour of its own.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }



    }
}

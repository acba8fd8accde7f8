/*
 * This renderer is registered for every Label on Android but only changes labels that are
 * ParagraphLabel instances. For those, extra spacing is added between lines and text gravity
 * follows the horizontal alignment. Every other label keeps the base renderer's output unchanged.
 */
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
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Label), typeof(ParagraphLabelRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class ParagraphLabelRenderer : LabelRenderer
    {
        public ParagraphLabelRenderer(Context context) : base(context)
        {


        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);


            var label = Element as ParagraphLabel;

            // A plain Label fails the cast and is left as the base renderer drew it.
            if (label != null && Control != null)
            {
                // SetLineSpacing(add, mult) adds LineHeight in pixels with a multiplier of 1. For
                // example, a LineHeight of 4 puts 4 extra pixels between lines.
                Control.SetLineSpacing((float)label.LineHeight, 1f);
                // Start and Center map directly. Any other alignment, which is End, falls through
                // to GravityFlags.End.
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
            }
        }
    }
}

/*
 * Every Xamarin.Forms Button on Android is rendered by this class, which lets the base renderer
 * build the native button and then sets its padding to zero on all sides except a single pixel at
 * the bottom.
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
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;


[assembly: ExportRenderer(typeof(Button), typeof(AEBottomButton))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class AEBottomButton : ButtonRenderer
    {
        public AEBottomButton(Context context) : base(context)
        {

        }


        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            // OldElement is null only on the first attachment, so the padding is applied once and
            // is not reapplied when the renderer is reused for another button.
            if (e.OldElement == null)
            {
                Control.SetPadding(0, 0, 0, 1);
            }
        }
    }
}

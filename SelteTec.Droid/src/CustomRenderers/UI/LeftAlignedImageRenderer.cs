/*
 * LeftAlignedImage is rendered on Android by switching the native image view to matrix scaling
 * with a zero translation. The image is then drawn at its natural size from the view's top-left
 * corner, instead of being fitted by the default scale type.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SelteTec.Droid.CustomRenderers.UI;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LeftAlignedImage), typeof(LeftAlignedImageRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class LeftAlignedImageRenderer : ImageRenderer
    {
        public LeftAlignedImageRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            Control.SetScaleType(ImageView.ScaleType.Matrix);
            Android.Graphics.Matrix imageMatrix = Control.ImageMatrix;
            // SetTranslate replaces the whole matrix, so any scale is cleared and the image starts
            // at the origin.
            imageMatrix.SetTranslate(0, 0);
            // Assigning the matrix back is what applies the change to the view.
            Control.ImageMatrix = imageMatrix;
        }


    }
}

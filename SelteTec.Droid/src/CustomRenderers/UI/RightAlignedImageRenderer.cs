/*
 * RightAlignedImage is rendered on Android by drawing the image with matrix scaling. On every
 * layout pass, the image is shifted horizontally by the renderer's width minus a fixed 340.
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
using Android.Views.Animations;
using Android.Graphics.Drawables.Shapes;
using Android.Animation;
using SelteTec;

[assembly: ExportRenderer(typeof(RightAlignedImage), typeof(RightAlignedImageRenderer))]
namespace SelteTec.Droid.CustomRenderers.UI
{
    public class RightAlignedImageRenderer : ImageRenderer
    {
        public RightAlignedImageRenderer(Context context) : base(context)
        {

        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // This runs in OnLayout rather than at element change because Width is only known once
            // layout has happened. It is reapplied on every pass.
            Control.SetScaleType(ImageView.ScaleType.Matrix);
            Android.Graphics.Matrix imageMatrix = Control.ImageMatrix;
            // With a view width of 1000, the image moves 660 pixels to the right. A width below
            // 340 gives a negative shift, moving the image left.
            float tx = -340 + this.Width; //-340 is to offset the xml. change for every image
            imageMatrix.SetTranslate(tx, 0);
            Control.ImageMatrix = imageMatrix;
        }
    }
}

/*
 * The current activity's whole window is captured into a bitmap through the view drawing cache.
 * The bitmap is then inserted into the device image store with a fixed title and description, and
 * the method returns null.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using SelteTec.DependencyServices;
using SelteTec.Droid.DependencyServices;
using Xamarin.Forms;

[assembly: Dependency(typeof(ScreehshotHelper))]
namespace SelteTec.Droid.DependencyServices
{
    public class ScreehshotHelper : IScreenshotHelper
    {
        public ScreehshotHelper()
        {
        }

        public string SaveScreenshotToPhotoLibrary()
        {
            var activity = Forms.Context as Activity;
            var contentResolver = activity.ContentResolver;

            var decorView = activity.Window.DecorView.RootView;
            // The drawing cache must be enabled before GetDrawingCache can return the rendered
            // window.
            decorView.DrawingCacheEnabled = true;

            // CreateBitmap makes a separate bitmap from the cached one before it is inserted.
            var bmp = Bitmap.CreateBitmap(decorView.GetDrawingCache(true));

            MediaStore.Images.Media.InsertImage(contentResolver, bmp, "Calibration Summary", "-");
            return null;
        }
    }


}

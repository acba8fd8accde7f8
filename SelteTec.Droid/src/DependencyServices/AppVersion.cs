/*
 * This class answers the shared IAppVersion service on Android. The version name and version code
 * are read from the running app's own package info. Both mail-app checks always return false, and
 * opening a URL does nothing.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using SelteTec.DependencyServices;
using SelteTec.Droid.DependencyServices;
using Xamarin.Forms;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using SelteTec;
using Android.Views;

[assembly: Dependency(typeof(AppVersion))]
namespace SelteTec.Droid.DependencyServices
{
    public class AppVersion : IAppVersion
    {
       public string GetVersion()
        {
            Context context = Android.App.Application.Context;
            Android.Content.PM.PackageManager manager = context.PackageManager;
            // Flags of 0 request the basic package info, which already includes both version
            // fields.
            Android.Content.PM.PackageInfo info = manager.GetPackageInfo(context.PackageName, 0);
            string version = info.VersionName;
            return version;
        }

        public int GetBuild()
        {
            Context context = Android.App.Application.Context;
            Android.Content.PM.PackageManager manager = context.PackageManager;
            Android.Content.PM.PackageInfo info = manager.GetPackageInfo(context.PackageName, 0);
#pragma warning disable CS0618 // Type or member is obsolete
            int build = info.VersionCode;
#pragma warning restore CS0618 // Type or member is obsolete
            return build;
        }

        public bool HasGmail()
        {
            return false;
        }

        public bool HasOutlook()
        {
            return false;
        }

        public void OpenURLNatively(string urlString)
        {
        }
    }
}

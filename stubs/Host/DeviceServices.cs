// Stand-ins for what the Android head provides through DependencyService: the app version and the
// screenshot helper.
using System;
using SelteTec.DependencyServices;

namespace SelteTec.Host {
    /// <summary>
    /// Reads the version from App's assembly; mail checks give false; links and screenshots are
    /// only printed.
    /// </summary>
    public class AppVersion : IAppVersion {
        public string GetVersion() {
            var version = typeof(App).Assembly.GetName().Version;
            return version.Major + "." + version.Minor;
        }

        public int GetBuild() => typeof(App).Assembly.GetName().Version.Build;

        public bool HasGmail() => false;

        public bool HasOutlook() => false;

        public void OpenURLNatively(string urlString) {
            Console.WriteLine("open address: " + urlString);
        }
    }

    public class ScreenshotHelper : IScreenshotHelper {
        public string SaveScreenshotToPhotoLibrary() {
            Console.WriteLine("screenshot asked for");
            return null;
        }
    }
}

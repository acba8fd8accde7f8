// Stand-in for Microsoft.AppCenter (no registry here serves it): the members the app calls.
// It sends nothing anywhere.
using System;

namespace Microsoft.AppCenter {
    public static class AppCenter {
        public static void Start(string appSecret, params Type[] services) {
        }
    }
}

namespace Microsoft.AppCenter.Analytics {
    public static class Analytics {
        public static void TrackEvent(string name) {
        }
    }
}

namespace Microsoft.AppCenter.Crashes {
    public static class Crashes {
    }
}

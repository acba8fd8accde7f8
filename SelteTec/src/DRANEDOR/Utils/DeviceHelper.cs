/*
 * Records the main page's size into the static Screen fields once, the first time the class is
 * touched, through a private singleton constructor.
 */
using SelteTec;
using Xamarin.Forms;

namespace SelteTec.DRANEDOR.Utils
{
    public sealed class DeviceHelper
    {
        public struct Screen
        {
            public static double width;
            public static double height;
        }

        private static readonly DeviceHelper instance;

        static DeviceHelper()
        {
            instance = new DeviceHelper();
        }

        private DeviceHelper()
        {
            // These are read only at construction, so later resizes leave the Screen values stale.
            Screen.width = Application.Current.MainPage.Width;
            Screen.height = Application.Current.MainPage.Height;
        }

        public static DeviceHelper Instance
        {
            get { return instance; }
        }
    }
}

/*
 * Provides the app's master-detail shell. The static constructor builds one RootPage whose master
 * is the RootNav singleton and whose detail is swapped as the user navigates. Pages are wrapped in
 * navigation pages with a green or white bar before they become the detail or are pushed modally.
 * At construction, the live setup shows the welcome page modally, records that the app has
 * launched, and half a second later replaces the detail with a not-connected page.
 * NavigateToSection maps menu commands to pages, and other members handle the swipe gesture,
 * alerts, modal reset and screenshots.
 */
using SelteTec.Constants;
using SelteTec.DependencyServices;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Pages;
using SelteTec.Pages.Connection;
using SelteTec.Pages.EZSetup;
using SelteTec.Pages.PlantOverview;
using SelteTec.Pages.ServiceForms;
using SelteTec.Pages.Trending;
using SelteTec.Pages.UnitStatus;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Nav;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelteTec.UI {
    public sealed class RootPage : MasterDetailPage {
        /// <summary>
        /// Created by the static constructor and returned by Instance.
        /// </summary>
        private static readonly RootPage instance;
        private bool runFirstIPadBugFix;

        static RootPage() {
            instance = new RootPage();
        }

        public RootPage() {
            BackgroundColor = Colors.darkGrey;
            runFirstIPadBugFix = true;
            MasterBehavior = MasterBehavior.Default;

            SetUpForLive();
        }

        private void SetUpForQuickTesting() {
            _ = RootNav.Instance;
            Master = RootNav.Instance;
            var detailPage = new DynamicPage();
            Detail = detailPage;
        }

        private void SetUpForTesting() {
            _ = RootNav.Instance;
            Master = RootNav.Instance;
            var detailPage = new PlantOverviewRootPage();
            SetDetailPage(detailPage);
        }

        private void SetUpForLive() {
            _ = RootNav.Instance;
            Master = RootNav.Instance;
            SetDetailPage(new ContentPage());
            LoadFirstModalPageOnAppStartup();
        }

        /// <summary>
        /// async void, so the constructor that calls it returns at the first await, and the detail
        /// page is swapped only after the delay.
        /// </summary>
        public async void LoadFirstModalPageOnAppStartup() {
            var welcomePage = new WelcomePage();
            // Shown without animation. DisplayModalPage is async void, so the push is not awaited
            // before the preference is stored.
            DisplayModalPage(welcomePage, false);

            PreferenceHelper.StorePreference(PreferenceKey.AppHasBeenLaunchedAtLeastOnce, true);

            // Delay to let welcome animation be seen before switching pages
            await Task.Delay(500);
            // The welcome modal stays on top, and only the detail beneath it changes. The nav menu
            // is put into the same not-connected state.
            var notConnectedPage = new BasePage("Not Connected");
            SetDetailPage(notConnectedPage);
            notConnectedPage.ShowNoUnitConnected();
            RootNav.Instance.ShowNotConnected();
        }

        /// <summary>
        /// A command that yields a detail page replaces the detail, closes the menu and sets the
        /// swipe gesture. DeviceList and ServiceForms open modally instead, and any other command
        /// does nothing.
        /// </summary>
        public void NavigateToSection(NavCommand command) {
            _ = Master;
            BasePage detailPage = null;
            bool detailMenuEnabled = true;

            if (command == NavCommand.UnitStatus) {
                detailPage = new UnitStatusRootPage();
            } else if (command == NavCommand.Trending) {
                detailPage = new TrendingRootPage();
                // Trending turns off swipe-to-open, but EnableSwipeToOpenMenu applies that only on
                // iOS.
                detailMenuEnabled = false;
            } else if (command == NavCommand.Diagnostics) {
                detailPage = new DynamicPage();
                detailPage.trackingName = "Diagnostics Root Menu Page";
                // The three DynamicPage sections differ only in tracking name and the page ID
                // passed here, for example "ca_0" for Calibration.
                detailPage.SetPageID("di_0", true);
            } else if (command == NavCommand.Calibration) {
                detailPage = new DynamicPage();
                detailPage.trackingName = "Calibration Root Menu Page";
                detailPage.SetPageID("ca_0", true);
            } else if (command == NavCommand.EZSetup) {
                detailPage = new EZSetupRootPage();
                detailPage.trackingName = "EZ Setup Root Page";
            } else if (command == NavCommand.AdvancedSetup) {
                detailPage = new DynamicPage();
                detailPage.trackingName = "Advanced Setup Root Menu Page";
                detailPage.SetPageID("as_0", true);
            } else if (command == NavCommand.PlantOverview) {
                detailPage = new PlantOverviewRootPage();
            }

            if (detailPage != null) {
                SetDetailPage(detailPage);
                IsPresented = false;
                EnableSwipeToOpenMenu(detailMenuEnabled);
            } else if (command == NavCommand.DeviceList) {
                DisplayModalPage(new UnitConnectionPageMerged());
            } else if (command == NavCommand.ServiceForms) {
                // detailPage was still null when the detail branch was checked, so this page is
                // only shown modally and never becomes the detail.
                detailPage = new ServiceFormComposePage();
                DisplayModalPage(detailPage);
            }
        }

        /// <summary>
        /// Each call wraps the page in a new green navigation page, which replaces the previous
        /// detail together with its navigation stack.
        /// </summary>
        public void SetDetailPage(ContentPage page, bool animated = true) {
            Detail = GreenNavigationPage(page);
        }

        public async void DisplayModalPage(ContentPage page, bool animated = true) {
            await Navigation.PushModalAsync(GreenNavigationPage(page), animated);
        }

        /// <summary>
        /// Same as DisplayModalPage, but the bar is white with green text.
        /// </summary>
        public async void DisplayModalPageForPasscode(ContentPage page, bool animated = true) {
            await Navigation.PushModalAsync(WhiteNavigationPage(page), animated);
        }

        private NavigationPage GreenNavigationPage(ContentPage rootPage) {
            return new CustomNavigationPage(rootPage) {
                BarBackgroundColor = Colors.green,
                BarTextColor = Colors.white,
            };
        }

        private NavigationPage WhiteNavigationPage(ContentPage rootPage) {
            return new CustomNavigationPage(rootPage) {
                BarBackgroundColor = Colors.white,
                BarTextColor = Colors.green
            };
        }

        /// <summary>
        /// Pops only the topmost modal page, if there is one, and any modal pages beneath it
        /// remain.
        /// </summary>
        public async void ResetForNewUnit() {
            if (Navigation.ModalStack.Count > 0) {
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Swiping is disabled only on iOS. On other platforms, a false argument still leaves the
        /// gesture enabled.
        /// </summary>
        public void EnableSwipeToOpenMenu(bool enableSwipe = true) {
            if (enableSwipe == false && Device.RuntimePlatform == Device.iOS) {
                IsGestureEnabled = false;
                return;
            }

            IsGestureEnabled = true;
        }

        public void DisplaySystemAlert(string title, string message = null, string okButtonText = "Ok") {
            // The alert's task is not awaited, so this method returns before the user dismisses
            // the alert.
            DisplayAlert(title, message, okButtonText);
        }

        public void TakeScreenshot() {
            string error = DependencyService.Get<IScreenshotHelper>().SaveScreenshotToPhotoLibrary();
            // A null result means the screenshot was saved. Any other string is the error, which
            // is shown as the alert message.
            if (error == null) {
                DisplaySystemAlert(null, "Screenshot saved to your photos library.", "Ok");
            } else {
                DisplaySystemAlert("Screenshot could not be saved to your photos library.", error, "Ok");
            }
        }

        public static RootPage Instance {
            get {
                return instance;
            }
        }
    }
}

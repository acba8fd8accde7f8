/*
 * Checks that tapping the menu logo opens an alert titled App Version Info, showing version and
 * build, and that answering OK closes it.
 */
using System.Linq;
using SelteTec.Host;
using SelteTec.UI.Nav;
using Xamarin.Forms;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class AppVersionTests {
        readonly RunningApp app;

        public AppVersionTests(RunningApp app) {
            this.app = app;
        }

        [Fact]
        public void TappingTheMenuLogoShowsVersionAndBuild() {
            var logo = ScreenReader.Elements(RootNav.Instance).OfType<Image>().First(i => ((FileImageSource)i.Source).File == "icon_nav_logo_bug.png");
            // The tap is posted to the loop so that it runs there, inside RunUntil, which returns
            // once the platform holds the alert.
            app.Session.Loop.Post(_ => logo.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(logo), null);
            Assert.True(app.Session.RunUntil(() => app.Session.Platform.OpenAlert != null));

            var alert = app.Session.Platform.OpenAlert;
            Assert.Equal("App Version Info", alert.Title);
            Assert.Equal("Version: 1.0\nBuild: 0", alert.Message);
            app.Session.Do("answer OK");
            Assert.Null(app.Session.Platform.OpenAlert);
        }
    }
}

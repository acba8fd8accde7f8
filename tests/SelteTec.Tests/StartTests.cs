/*
 * Checks what the app showed at start, which RunningApp kept before any test ran, and that the
 * onAER menu row opens a URI through the platform.
 */
using System.Linq;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class StartTests {
        readonly RunningApp app;

        public StartTests(RunningApp app) {
            this.app = app;
        }

        [Fact]
        public void StartShowsWelcomeOverNotConnectedWithUnitSectionsHidden() {
            Assert.StartsWith("== Welcome", app.StartScreen);
            Assert.Contains("[GET STARTED]", app.StartScreen);
            Assert.StartsWith("Not Connected: ", app.StartDetail);
            Assert.Contains("No Device Connected", app.StartDetail);
            Assert.Contains("Device List", app.StartMenu);
            Assert.Contains("Service Form", app.StartMenu);
            Assert.Contains("onAER", app.StartMenu);
            // Before a unit is connected, the unit sections are hidden from the menu.
            Assert.DoesNotContain("Unit Status", app.StartMenu);
            Assert.DoesNotContain("Trending", app.StartMenu);
            Assert.DoesNotContain("Plant Overview", app.StartMenu);
        }

        [Fact]
        public void OnAerMenuItemOpensThePortalAddress() {
            // Counts the URIs opened before the tap, so exactly one new one is expected after it.
            int opened = app.Session.Platform.OpenedUris.Count;
            app.CloseModals();
            app.Session.Do("menu");
            app.Session.Do("tap onAER");
            Assert.Equal("https://portal.example/login", app.Session.Platform.OpenedUris.Skip(opened).Single().ToString());
        }
    }
}

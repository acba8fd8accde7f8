using System.Linq;
using SelteTec.Host;
using SelteTec.UI;
using SelteTec.UI.Nav;
using Xamarin.Forms;
using Xunit;

namespace SelteTec.Tests {
    /// <summary>
    /// The app is made of process-wide singletons (RootPage, RootNav, User), so one app runs for
    /// all the tests, started as the host starts it. What it showed at start is kept.
    /// </summary>
    public class RunningApp {
        public AppSession Session { get; }
        public string StartScreen { get; }
        public string StartMenu { get; }
        public string StartDetail { get; }

        public RunningApp() {
            Session = AppSession.Start(1500);
            StartScreen = Session.Screen.Render();
            var detail = (Pages.BasePage)((NavigationPage)RootPage.Instance.Detail).CurrentPage;
            StartDetail = detail.trackingName + ": " + string.Join(" ", ScreenReader.Elements(detail).OfType<Label>().Select(l => l.Text));
            StartMenu = Session.Screen.RenderPage(RootPage.Instance.Master);
        }

        public void CloseModals() {
            Session.Loop.Post(_ => {
                while (Session.App.MainPage.Navigation.ModalStack.Count > 0) Session.App.MainPage.Navigation.PopModalAsync(false);
            }, null);
            Session.Run(100);
        }

        /// <summary>Closes every modal and, unless a live unit is current, connects to the stand-in unit.</summary>
        public void Connected() {
            CloseModals();
            if (Classes.User.Instance.currentUnit?.unitType != Contracts.UnitType.LiveUnit) {
                Session.Do("menu");
                Session.Do("tap Device List");
                if (Session.Screen.Render().Contains("SCAN FOR DEVICES")) Session.Do("tap Scan for Devices");
                Session.RunUntil(() => Session.Screen.Render().Contains(Session.Unit.Name));
                Session.Do("tap " + Session.Unit.Name);
                Assert.True(Session.RunUntil(() => Classes.User.Instance.currentUnit?.unitType == Contracts.UnitType.LiveUnit));
                Session.Run(500);
            }
        }

        /// <summary>
        /// Runs on the app's main thread, as the app's own code does: what it starts there goes
        /// on there, and no async work is left with the test's thread.
        /// </summary>
        public T OnMainThread<T>(System.Func<T> function) {
            T result = default(T);
            bool done = false;
            Session.Loop.Post(_ => { result = function(); done = true; }, null);
            Session.RunUntil(() => done);
            return result;
        }

        /// <summary>Opens a menu section on the connected unit and returns the page shown.</summary>
        public string Open(string section) {
            Connected();
            Session.Do("menu");
            // The current section's menu row is disabled; another section is opened first.
            if (!ScreenReader.Elements(RootPage.Instance.Master).OfType<NavButton>().Single(b => b.Title == section).IsEnabled) {
                Session.Do("tap " + (section == "Trending" ? "Diagnostics" : "Trending"));
                Session.Do("menu");
            }
            return Session.Do("tap " + section);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<RunningApp> {
    }
}

// The host's side of a running app: it starts App as the Android head would, raises Appearing and
// Disappearing as pages come and go, and carries out the typed commands on the visible page.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.BluetoothLE;
using SelteTec.DependencyServices;
using SelteTec.Platform;
using SelteTec.UI;
using Xamarin.Forms;

namespace SelteTec.Host {
    public class AppSession {
        public HeadlessPlatform Platform { get; private set; }
        public App App { get; private set; }
        public StandInUnit Unit { get; private set; }
        public ScreenReader Screen { get; private set; }
        public MainLoop Loop => Platform.Loop;

        /// <summary>How long the loop runs after a command before the page is read.</summary>
        public int SettleMilliseconds { get; set; } = 700;

        Page shownPage;

        /// <summary>Installs the platform stand-in and the stand-in unit, then creates and starts App on the loop.</summary>
        public static AppSession Start(int runMilliseconds = 1000) {
            var session = new AppSession();
            session.Platform = HeadlessPlatform.Install();
            DependencyService.Register<IAppVersion, AppVersion>();
            DependencyService.Register<IScreenshotHelper, ScreenshotHelper>();
            session.Unit = new StandInUnit();
            CrossBleAdapter.Current = session.Unit.Adapter;
            session.Loop.Post(_ => {
                session.App = new App();
                session.App.SendStart();
                session.Screen = new ScreenReader(session.App);
                session.Loop.StartTimer(TimeSpan.FromMilliseconds(50), () => { session.SyncAppearing(); return true; });
            }, null);
            session.Run(runMilliseconds);
            return session;
        }

        public void Run(int milliseconds) => Loop.Run(TimeSpan.FromMilliseconds(milliseconds));

        public bool RunUntil(Func<bool> done, int milliseconds = 5000) => Loop.RunUntil(done, TimeSpan.FromMilliseconds(milliseconds));

        /// <summary>Carries out one command on the loop, lets the app settle and returns what is shown.</summary>
        public string Do(string command) {
            string error = null;
            Loop.Post(_ => error = Execute(command), null);
            Run(SettleTime(command));
            SyncAppearing();
            return (error != null ? error + "\n" : "") + Screen.Render(Platform);
        }

        /// <summary>How long to let the app run after a command: a wait's own time, else the settle time.</summary>
        public int SettleTime(string command) {
            var parts = command.Trim().Split(new[] { ' ' }, 2);
            return parts[0] == "wait" && parts.Length > 1 && int.TryParse(parts[1], out int wait) ? wait : SettleMilliseconds;
        }

        /// <summary>Runs one command; returns an error text, or null.</summary>
        public string Execute(string line) {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            string verb = parts[0];
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb) {
                case "tap":
                    return Screen.Tap(rest) ? null : "nothing to tap named '" + rest + "'";
                case "type": {
                    var args = rest.Split(new[] { ' ' }, 2);
                    var entry = Screen.Nth<InputView>(Screen.VisiblePage, int.Parse(args[0]));
                    if (entry == null) return "no entry " + args[0];
                    // As a person types: the entry takes focus, gets the text, is completed and loses focus.
                    SetFocused(entry, true);
                    entry.Text = args.Length > 1 ? args[1] : "";
                    (entry as Entry)?.SendCompleted();
                    SetFocused(entry, false);
                    return null;
                }
                case "pick": {
                    var args = rest.Split(new[] { ' ' }, 2);
                    var picker = Screen.Nth<Picker>(Screen.VisiblePage, int.Parse(args[0]));
                    if (picker == null) return "no picker " + args[0];
                    int index = picker.Items.ToList().FindIndex(i => string.Equals(i, args.Length > 1 ? args[1] : "", StringComparison.OrdinalIgnoreCase));
                    if (index < 0) return "no item '" + (args.Length > 1 ? args[1] : "") + "'";
                    picker.SelectedIndex = index;
                    return null;
                }
                case "toggle": {
                    var toggle = Screen.Nth<Switch>(Screen.VisiblePage, int.Parse(rest));
                    if (toggle == null) return "no switch " + rest;
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                }
                case "menu":
                    RootPage.Instance.IsPresented = true;
                    return null;
                case "back":
                    Back();
                    return null;
                case "answer":
                    return Platform.Answer(rest) ? null : "no alert to answer with '" + rest + "'";
                case "wait":
                case "show":
                case "":
                    return null;
                default:
                    return "unknown command '" + verb + "'";
            }
        }

        /// <summary>Focus is set by a renderer; here the host sets it as one would.</summary>
        static void SetFocused(VisualElement element, bool focused) {
            if (element.IsFocused != focused) ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        void Back() {
            var modals = App.MainPage.Navigation.ModalStack;
            Page top = modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage;
            if (!top.SendBackButtonPressed() && modals.Count > 0) {
                App.MainPage.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// A renderer marks each page and view it shows as on the platform; until then a page keeps
        /// its alerts to itself and a layout does not size its views. Here every page in the app's
        /// stacks is marked, with the views it shows.
        /// </summary>
        void EnablePlatform() {
            var pages = new List<Page> { App.MainPage };
            if (App.MainPage is MasterDetailPage root) pages.AddRange(new[] { root.Master, root.Detail });
            pages.AddRange(App.MainPage.Navigation.ModalStack);
            foreach (var page in pages.ToList()) {
                if (page is NavigationPage navigation) pages.AddRange(navigation.Pages);
            }
            foreach (var element in pages.Where(page => page != null).SelectMany(ScreenReader.Elements).OfType<VisualElement>()) {
                if (!element.IsPlatformEnabled) element.IsPlatformEnabled = true;
            }
        }

        /// <summary>No renderer raises Appearing here, so the host does it when the visible page changes.</summary>
        public void SyncAppearing() {
            if (App != null) EnablePlatform();
            var page = Screen?.VisiblePage;
            if (page == null) return;
            // A phone screen's size; laying out raises SizeChanged, on which some views draw.
            if (page.Bounds.Width <= 0) page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            else page.ForceLayout();
            if (page == shownPage) return;
            shownPage?.SendDisappearing();
            shownPage = page;
            page.SendAppearing();
        }
    }
}

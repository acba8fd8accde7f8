/*
 * Exercises the Diagnostics section: manual mode, a polled switch page, relays, an analog output
 * and a programmed auto run. A bare SliderView is also tested on its own, apart from the app. Each
 * flow opens the section through RunningApp.Open, taps down by visible text, checks the newest
 * recorded JSON command and then goes back as many levels as it went in.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteTec.Classes;
using SelteTec.Host;
using SelteTec.UI.Factories.SliderView;
using Xamarin.Forms;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class DiagnosticsTests {
        readonly RunningApp app;

        public DiagnosticsTests(RunningApp app) {
            this.app = app;
        }

        /// <summary>
        /// Returns the newest recorded command with the given c value. Last throws when there is
        /// none.
        /// </summary>
        JObject LastSent(string c) => app.Session.Unit.Commands.Last(command => (string)command["c"] == c);

        [Fact]
        public void ManualRunEntersManualModeSendsTheFireRateAndExits() {
            string menu = app.Open("Diagnostics");
            foreach (var item in new[] { "Manual Run", "Front Panel", "Analog Outputs and Relays", "Sub Systems", "System", "Communications" }) Assert.Contains(item, menu);

            string page = app.Session.Do("tap Manual Run");
            Assert.Contains("[ENTER MANUAL MODE]", page);
            Assert.Contains("Flame Strength", page);
            page = app.Session.Do("tap Enter Manual Mode");
            // Entering manual mode sends manual_mode with act true, sets isInManualMode on the
            // current unit and relabels the button. It also raises an alert that is answered
            // before the next tap.
            Assert.Equal("true", (string)LastSent("manual_mode")["act"]);
            Assert.True(User.Instance.currentUnit.isInManualMode);
            Assert.Contains("[EXIT MANUAL MODE]", page);
            Assert.Equal("Manual Mode", app.Session.Platform.OpenAlert.Title);
            app.Session.Do("answer Ok");

            // A single plus tap on the page's slider must send c_fire_rate with the value 31.
            app.Session.Do("tap ui_slider_plus");
            var fireRate = LastSent("set_control");
            Assert.Equal("c_fire_rate", (string)fireRate["cid"]);
            Assert.Equal("31", (string)fireRate["v"]);

            page = app.Session.Do("tap Exit Manual Mode");
            Assert.Equal("false", (string)LastSent("manual_mode")["act"]);
            Assert.False(User.Instance.currentUnit.isInManualMode);
            Assert.Contains("[ENTER MANUAL MODE]", page);
            app.Session.Do("back");
        }

        [Fact]
        public void ASwitchChangedOnAPollingPageKeepsItsValueAfterTheNextPoll() {
            app.Open("Diagnostics");
            app.Session.Do("tap Sub Systems");
            Assert.Contains("switch 2: off", app.Session.Do("tap Ignition"));
            app.Session.Do("toggle 2");
            Assert.Equal(new[] { "c_igniter_solenoid", "true" }, new[] { (string)LastSent("set_control")["cid"], (string)LastSent("set_control")["v"] });
            // Counts the commands first so the check below sees only requests sent during the
            // wait. After 4500 the page must have polled di_43 again and still show switch 2 on,
            // not the off it showed before the toggle.
            int sent = app.Session.Unit.Commands.Count;
            string page = app.Session.Do("wait 4500");
            Assert.Contains(app.Session.Unit.Commands.Skip(sent), c => (string)c["c"] == "get_page_data" && (string)c["pid"] == "di_43");
            Assert.Contains("switch 2: on", page);
            app.Session.Do("back");
            app.Session.Do("back");
        }

        [Fact]
        public void RelayAnalogOutputAndProgrammedAutoRunSendTheirCommands() {
            app.Open("Diagnostics");
            app.Session.Do("tap Analog Outputs and Relays");
            Assert.Contains("switch 3: off", app.Session.Do("tap Relays"));
            app.Session.Do("toggle 3");
            Assert.Equal(new[] { "c_relay_pump", "true" }, new[] { (string)LastSent("set_control")["cid"], (string)LastSent("set_control")["v"] });
            app.Session.Do("back");

            app.Session.Do("tap Analog Outputs");
            Assert.Contains("entry 1: '12'", app.Session.Do("tap Analog Output 2"));
            // The page request carries the output's ID ao_2 in did, alongside page ID di_321.
            Assert.Equal("ao_2", (string)app.Session.Unit.Commands.Last(c => (string)c["pid"] == "di_321")["did"]);
            // Typing 25 shows and sends 20, so the entry is held to a maximum of 20 and sent as
            // 20.0.
            Assert.Contains("entry 1: '20'", app.Session.Do("type 1 25"));
            Assert.Equal("20.0", (string)LastSent("set_control")["v"]);
            app.Session.Do("back");
            app.Session.Do("back");
            app.Session.Do("back");

            app.Session.Do("tap System");
            app.Session.Do("tap Programmed Auto Run");
            app.Session.Do("tap Fire Rate");
            // One increment tap adds a fourth point. Run then sends c_auto_run with mode fr and
            // four points, the last of them 50.
            string page = app.Session.Do("tap icon_incdec_button_inc.png");
            Assert.Contains("Point  4", page);
            Assert.Contains("Running...", app.Session.Do("tap Run"));
            var run = LastSent("set_control");
            Assert.Equal("c_auto_run", (string)run["cid"]);
            Assert.Equal("fr", (string)run["v"]["m"]);
            Assert.Equal(4, ((JArray)run["v"]["p"]).Count);
            Assert.Equal("50", (string)run["v"]["p"][3]["v"]);
            app.Session.Do("tap Stop");
            Assert.Equal("c_auto_run_stop", (string)LastSent("set_control")["cid"]);
        }

        [Fact]
        public void SliderStepsByItsShownDecimalPlaceAndStaysInsideItsRange() {
            // Finds the slider's image by its file name and fires its tap recognizer directly,
            // bypassing the session, so the slider is tested on its own.
            void Tap(SliderView slider, string image) {
                var view = ScreenReader.Elements(slider).OfType<Image>().Single(i => ((FileImageSource)i.Source).File == image);
                view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view);
            }
            var voltage = new SliderView();
            // Range 0 to 10, value 4.5 and 2 decimals: one plus step is 0.01, which gives 4.51.
            voltage.DrawSlider(0, 10, 4.5, 2, "V");
            Tap(voltage, "ui_slider_plus");
            Assert.Equal(4.51, voltage.Value, 5);
            Assert.Equal("4.51", voltage.StringValue);

            var atMax = new SliderView();
            // At the maximum a plus tap leaves 100, and at the minimum a minus tap leaves 0.
            atMax.DrawSlider(0, 100, 100, 0, "%");
            Tap(atMax, "ui_slider_plus");
            Assert.Equal("100", atMax.StringValue);
            var atMin = new SliderView();
            atMin.DrawSlider(0, 100, 0, 0, "%");
            Tap(atMin, "ui_slider_minus");
            Assert.Equal("0", atMin.StringValue);
        }
    }
}

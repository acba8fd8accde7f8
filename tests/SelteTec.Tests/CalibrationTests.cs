/*
 * Drives the calibration screens of the one running app through its session's text commands and
 * checks both what each page shows and the JSON commands the unit recorded. Each test opens the
 * Calibration section, walks down with taps and leaves again with back commands.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class CalibrationTests {
        readonly RunningApp app;

        public CalibrationTests(RunningApp app) {
            this.app = app;
        }

        /// <summary>
        /// Picks the newest recorded command whose c field is set_control. Last throws if none has
        /// been sent, so call it only after a tap that sends one.
        /// </summary>
        JObject LastSent() => app.Session.Unit.Commands.Last(command => (string)command["c"] == "set_control");

        [Fact]
        public void AutomaticCalibrationSendsItsPointStartsAndScreenshotsTheRecord() {
            string menu = app.Open("Calibration");
            Assert.Contains("Automatic Combustion Calibration", menu);
            Assert.Contains("IO Readings", menu);

            string page = app.Session.Do("tap Automatic Combustion Calibration");
            Assert.Contains("3 of 6", page);
            Assert.Contains("45", page);
            app.Session.Do("tap icon_incdec_button_inc_lg.png");
            // The page showed 45, and one increment tap must send 46, so the fire rate steps by
            // one.
            Assert.Equal(new[] { "c_auto_cal_fire_rate", "46" }, new[] { (string)LastSent()["cid"], (string)LastSent()["v"] });
            app.Session.Do("tap Start Calibration");
            Assert.Equal("c_auto_cal_start", (string)LastSent()["cid"]);

            Assert.Contains("O2 5.4%  NOx 9 ppm", app.Session.Do("tap Calibration Data Record"));
            // Counts the commands before the screenshot so that only those sent after it are
            // checked; saving a screenshot must not send i_screenshot to the unit.
            int sent = app.Session.Unit.Commands.Count;
            app.Session.Do("tap Save Screenshot");
            Assert.Equal("Screenshot saved to your photos library.", app.Session.Platform.OpenAlert.Message);
            app.Session.Do("answer Ok");
            Assert.DoesNotContain(app.Session.Unit.Commands.Skip(sent), c => (string)c["cid"] == "i_screenshot");
            app.Session.Do("back");
            app.Session.Do("back");
        }

        [Fact]
        public void CalibrationValuesAreHeldToTheirLimitsAndTheManualPointKeepsItsDevice() {
            app.Open("Calibration");
            Assert.Contains("O2 Target", app.Session.Do("tap Manual Combustion Calibration"));
            var request = app.Session.Unit.Commands.Last(c => (string)c["pid"] == "ca_211");
            Assert.Equal("1", (string)request["did"]);
            // Typing 9 sends 8.0 and typing 1 sends 3.0, so the O2 target is held to 3.0 to 8.0
            // and sent with one decimal place.
            app.Session.Do("type 1 9");
            Assert.Equal(new[] { "c_manual_cal_o2_target", "8.0" }, new[] { (string)LastSent()["cid"], (string)LastSent()["v"] });
            app.Session.Do("type 1 1");
            Assert.Equal("3.0", (string)LastSent()["v"]);
            app.Session.Do("back");

            app.Session.Do("tap Oxygen Sensor");
            app.Session.Do("tap ui_slider_minus");
            Assert.Equal(new[] { "c_o2_offset", "0.0" }, new[] { (string)LastSent()["cid"], (string)LastSent()["v"] });
            app.Session.Do("back");
        }
    }
}

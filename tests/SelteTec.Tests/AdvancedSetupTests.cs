/*
 * Drives the running app through the Advanced Setup pages with text commands to the session. After
 * each change it checks the control id and value of the last set_control command that the unit
 * recorded. Session.Do returns the page as text, and some asserts search that text. The three
 * tests share one app and one unit, and each one starts by reaching Advanced Setup through
 * app.Open.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SelteTec.Tests {
    /// <summary>
    /// Being in the "app" collection, these tests run one at a time with the other classes of that
    /// collection and get the same RunningApp, so state left by one test is seen by the next.
    /// </summary>
    [Collection("app")]
    public class AdvancedSetupTests {
        readonly RunningApp app;

        public AdvancedSetupTests(RunningApp app) {
            this.app = app;
        }

        /// <summary>
        /// Last with a predicate throws if the unit has recorded no set_control command, so every
        /// check needs an earlier send.
        /// </summary>
        JObject LastSent() => app.Session.Unit.Commands.Last(command => (string)command["c"] == "set_control");

        string[] Sent() => new[] { (string)LastSent()["cid"], (string)LastSent()["v"] };

        [Fact]
        public void UnitSettingsCellsSendTheirValuesWithinTheirLimits() {
            string menu = app.Open("Advanced Setup");
            Assert.Contains("Unit Serial Number", menu);
            Assert.Contains("Enter Passcode", menu);

            string page = app.Session.Do("tap Unit Settings");
            Assert.Contains("picker 1: Pick = Fahrenheit", page);
            app.Session.Do("type 1 Boiler 7");
            Assert.Equal(new[] { "c_unit_name", "Boiler 7" }, Sent());
            app.Session.Do("pick 1 Celsius");
            Assert.Equal(new[] { "c_temp_scale", "1" }, Sent());
            // Typing 40 leaves '32' in the entry and sends 32, and typing 0 then sends 1, so in
            // these cases the address is held between 1 and 32.
            Assert.Contains("entry 2: '32'", app.Session.Do("type 2 40"));
            Assert.Equal(new[] { "c_unit_address", "32" }, Sent());
            app.Session.Do("type 2 0");
            Assert.Equal("1", Sent()[1]);
            // 0.2 is raised to 0.50 and 7 is lowered to 1.5; the entry shows the value with one
            // decimal, and the command sends it with two.
            app.Session.Do("type 3 0.2");
            Assert.Equal(new[] { "c_altitude_factor", "0.50" }, Sent());
            Assert.Contains("entry 3: '0.5'", app.Session.Do("type 3 1.234"));
            Assert.Equal("0.50", Sent()[1]);
            Assert.Contains("entry 3: '1.5'", app.Session.Do("type 3 7"));
            Assert.Equal("1.50", Sent()[1]);
            Assert.Contains("Setback Temperature", app.Session.Do("toggle 1"));
            Assert.Equal(new[] { "c_night_setback", "true" }, Sent());
            app.Session.Do("back");

            app.Session.Do("tap Front Panel Configuration");
            app.Session.Do("tap Unit Status");
            Assert.Equal(new[] { "c_front_panel_view", "3" }, Sent());
            app.Session.Do("back");
        }

        [Fact]
        public void ActivationCodeAndSerialNumberAreSentOnlyWhenComplete() {
            app.Open("Advanced Setup");
            app.Session.Do("tap AERtrim Activation");
            // The session answers "nothing to tap" while no code has been typed.
            Assert.StartsWith("nothing to tap", app.Session.Do("tap Activate"));
            app.Session.Do("type 1 A7F3K9");
            app.Session.Do("tap Activate");
            Assert.Equal(new[] { "c_aertrim_code", "A7F3K9" }, Sent());
            app.Session.Do("back");

            app.Session.Do("tap Unit Serial Number");
            Assert.StartsWith("nothing to tap", app.Session.Do("tap 1"));
            // Six keys show G-18-041, and Submit still can't be tapped. The seventh key, 2, gives
            // G-18-0412, which is sent with its dashes. Before any key was tapped, the digit 1
            // couldn't be tapped.
            foreach (var key in new[] { "G", "1", "8", "0", "4", "1" }) app.Session.Do("tap " + key);
            Assert.Contains("G-18-041", app.Session.Do("show"));
            Assert.StartsWith("nothing to tap", app.Session.Do("tap Submit"));
            app.Session.Do("tap 2");
            app.Session.Do("tap Submit");
            Assert.Equal(new[] { "c_serial_number", "G-18-0412" }, Sent());
            app.Session.Do("back");
        }

        [Fact]
        public void PasscodeOfFiveDigitsIsSentWithItsControlId() {
            app.Open("Advanced Setup");
            string passcode = app.Session.Do("tap Enter Passcode");
            Assert.Contains("Enter Passcode", passcode);
            foreach (var digit in new[] { "2", "4", "6", "8" }) app.Session.Do("tap " + digit);
            Assert.Contains("Enter Passcode", app.Session.Do("show"));
            app.Session.Do("tap 0");
            // Four digits leave the passcode page open. After the fifth, the wait runs the loop
            // for a second, after which 24680 has been sent and no modal page is left.
            app.Session.Do("wait 1000");
            Assert.Equal(new[] { "c_passcode", "24680" }, Sent());
            Assert.Empty(app.Session.App.MainPage.Navigation.ModalStack);
        }
    }
}

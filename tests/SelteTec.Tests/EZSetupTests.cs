/*
 * Drives the EZ Setup wizard through the shared running app by text commands, checking the screens
 * it shows and the commands it sends to the unit, then tests the configuration parser directly.
 * Each wizard test starts a new configuration through the Proceed prompt and its Continue alert,
 * taps through pages and reads the unit's command log. Only the latest log entries are read,
 * because the log keeps growing over the shared session. StartNewConfiguration and SaveAfter hold
 * the common start and the final Next and Done, and SaveAfter returns the last set_control command
 * for the caller to inspect. The parser tests fill an EZSetupHelper through its setters and index
 * the JSON the parser writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using SelteTec.Classes;
using SelteTec.Classes.EZSetup;
using SelteTec.Contracts.EZSetup;
using SelteTec.Host;
using SelteTec.Pages.EZSetup;
using SelteTec.UI;
using Xunit;

namespace SelteTec.Tests {
    /// <summary>
    /// Every test class in the "app" collection gets the same RunningApp, so each test must leave
    /// the app with no modal pages open for the next one.
    /// </summary>
    [Collection("app")]
    public class EZSetupTests {
        readonly RunningApp app;

        /// <summary>
        /// xUnit passes in the collection's shared fixture here.
        /// </summary>
        public EZSetupTests(RunningApp app) {
            this.app = app;
        }

        [Fact]
        public void WizardGoesPageByPageToTheSaveOfTheChosenConfiguration() {
            Assert.Contains("Start a new configuration?", app.Open("EZ Setup"));
            // Proceed raises a confirmation alert rather than opening the wizard, and only
            // answering Continue moves on to Select Configuration.
            app.Session.Do("tap Proceed");
            Assert.Equal("New Configuration", app.Session.Platform.OpenAlert.Title);
            Assert.StartsWith("== Select Configuration", app.Session.Do("answer Continue"));

            app.Session.Do("tap Stand Alone");
            foreach (var step in new[] { "Next", "Manager", "Next", "Next", "Next", "No, Set Up New", "Space Heating", "Next" }) {
                // The host replies "nothing to tap" when no element carries the given text, so
                // this check proves that each step found its button.
                Assert.DoesNotContain("nothing to tap", app.Session.Do("tap " + step));
            }
            Assert.StartsWith("== Outdoor Reset", app.Session.Do("show"));
            Assert.Equal(new[] { "ezd_11", "ezd_111111", "ezd_111", "ezd_2", "ezd_3", "ezd_31151" },
                app.Session.Unit.Commands.Where(c => (string)c["c"] == "next_page").Select(c => (string)c["v"]).TakeLast(6));
            Assert.StartsWith("== Analog Input", app.Session.Do("tap Next"));

            string done = app.Session.Do("tap Next");
            // The save is the newest set_control in the log, so Last picks it out even when other
            // tests have run before this one.
            var save = app.Session.Unit.Commands.Last(c => (string)c["c"] == "set_control");
            Assert.Equal("save_ezconfig", (string)save["cid"]);
            // "sa" is the unit role the test expects for the Stand Alone choice.
            Assert.Equal("sa", (string)save["v"]["ur"]);
            Assert.Equal(new[] { "sh" }, ((JArray)save["v"]["ba"]).Select(a => (string)a["ak"]));
            Assert.StartsWith("== Setup Complete", done);
            Assert.Contains("Configuration Saved", done);
            app.Session.Do("tap Done");
            // An empty modal stack shows that Done closed every wizard page and did not leave one
            // open underneath.
            Assert.Empty(app.Session.App.MainPage.Navigation.ModalStack);
        }

        /// <summary>Starts a new configuration and runs the given host commands, each of which must find what it names.</summary>
        void StartNewConfiguration(params string[] commands) {
            // Replies are not checked for the three start steps; only the caller's commands must
            // each find their target.
            app.Open("EZ Setup");
            app.Session.Do("tap Proceed");
            app.Session.Do("answer Continue");
            foreach (var command in commands) {
                Assert.DoesNotContain("nothing to", app.Session.Do(command));
            }
        }

        /// <summary>Runs the commands of a new configuration, then its last Next, and returns the save it sent.</summary>
        JToken SaveAfter(params string[] commands) {
            StartNewConfiguration(commands);
            // The final Next both saves and opens the completion page.
            Assert.StartsWith("== Setup Complete", app.Session.Do("tap Next"));
            app.Session.Do("tap Done");
            Assert.Empty(app.Session.App.MainPage.Navigation.ModalStack);
            var save = app.Session.Unit.Commands.Last(c => (string)c["c"] == "set_control");
            Assert.Equal("save_ezconfig", (string)save["cid"]);
            return save;
        }

        [Fact]
        public void HotWaterGoesThroughItsPagesAndThePriorityPagesToTheSave() {
            // In "type 1 150", 1 picks the first entry on the page and 150 is the text typed into
            // it, here the constant setpoint.
            var save = SaveAfter("tap Multi-Unit", "tap Next", "tap Manager", "tap Next", "tap Next", "tap Next", "tap No, Set Up New",
                "tap Space Heating", "tap Domestic Hot Water", "tap Next", "tap Next", "tap Next",
                "tap Constant Setpoint", "tap Next", "type 1 150", "tap Next",
                "tap Next", "pick 1 4 Port Tank", "tap Next", "tap Next");
            // A four-port tank leads through its own settings pages, and the last of them saves.
            Assert.Equal("ez_4111", (string)save["pid"]);
            // The second element of "ba" holds the hot water application, because Space Heating
            // was chosen first and is written first.
            Assert.Equal(new[] { "dhw", "csp", "150" }, new[] { "ak", "om", "t" }.Select(k => (string)save["v"]["ba"][1][k]));
        }

        [Fact]
        public void OtherWithAnAnalogSetpointSavesThePickedInputDevice() {
            var save = SaveAfter("tap Stand Alone", "tap Next", "tap Manager", "tap Next", "tap Next", "tap Next", "tap No, Set Up New",
                "tap Space Heating", "tap Other", "tap Next", "tap Next", "tap Next",
                "tap Remote Setpoint", "tap Next", "tap Analog", "tap Next", "pick 1 Analog In 2");
            Assert.Equal(new[] { "o", "rs", "a", "ai2" }, new[] { "ak", "om", "sk", "idid" }.Select(k => (string)save["v"]["ba"][1][k]));
        }

        [Fact]
        public void DateAndTimeAreReadAndSentAsMonthDayYearWhateverTheCulture() {
            var culture = CultureInfo.CurrentCulture;
            // A Danish culture is set so that any culture-dependent formatting or parsing would
            // give a different order or separator than month/day/year.
            CultureInfo.CurrentCulture = new CultureInfo("da-DK");
            try {
                StartNewConfiguration("tap Stand Alone", "tap Next", "tap Manager", "tap Next", "tap Next");
                // Single makes the test fail if the page shows no date picker, or more than one.
                var picker = ScreenReader.Elements(app.Session.Screen.VisiblePage).OfType<Xamarin.Forms.DatePicker>().Single();
                Assert.Equal(new DateTime(2026, 12, 13), picker.Date);
                // The date is changed on the main thread, where Xamarin.Forms controls expect to
                // be changed, and the change alone must send the new date.
                app.OnMainThread(() => picker.Date = new DateTime(2026, 3, 7));
                var sent = app.Session.Unit.Commands.Last(c => (string)c["c"] == "set_control");
                Assert.Equal(new[] { "c_date", "03/07/2026" }, new[] { (string)sent["cid"], (string)sent["v"] });
            } finally {
                CultureInfo.CurrentCulture = culture;
                app.CloseModals();
            }
        }

        [Fact]
        public void DynamicProfileLoadRunsToItsStatusPageAndCloses() {
            // Each step name becomes a "tap" command for StartNewConfiguration.
            StartNewConfiguration(new[] { "Stand Alone", "Next", "Manager", "Next", "Next", "Next", "Yes, Load a Profile", "USB Drive", "Next", "Profile B", "Next", "Load Profile" }
                .Select(step => "tap " + step).ToArray());
            Assert.StartsWith("== Profile Loaded", app.Session.Do("show"));
            // The four newest page requests show that the load path asked the unit for each of its
            // pages in order.
            Assert.Equal(new[] { "ezd_21", "ezd_211", "ezd_2111", "ezd_21111" },
                app.Session.Unit.Commands.Where(c => (string)c["c"] == "next_page").Select(c => (string)c["v"]).TakeLast(4));
            app.Session.Do("tap Done");
            Assert.Empty(app.Session.App.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void ProfileLoadSendsTheProfileAndShowsUploadComplete() {
            app.Connected();
            // The profile page is opened directly with a fresh helper, without going through the
            // wizard; the lambda returns 0 only because OnMainThread takes a function.
            app.OnMainThread(() => { User.Instance.CreateEZSetupHelper(); RootPage.Instance.DisplayModalPage(new SelectProfilePage()); return 0; });
            // The wait gives the page time before its profile list is tapped.
            app.Session.Do("wait 500");
            app.Session.Do("tap Profile B");
            app.Session.Do("tap Next");
            // Answering Yes confirms the load, and the reply is the page shown after it.
            string done = app.Session.Do("answer Yes");
            var load = app.Session.Unit.Commands.Last(c => (string)c["c"] == "set_control");
            Assert.Equal("load_config_profile", (string)load["cid"]);
            // Profile B is expected to go out as profile id "2".
            Assert.Equal("2", (string)load["v"]["pid"]);
            Assert.Equal("True", (string)load["v"]["ocv"]);
            Assert.StartsWith("== Upload Complete", done);
            app.Session.Do("tap Done");
        }

        /// <summary>
        /// Parses the parser's string output into a JObject so that tests can index fields by key.
        /// </summary>
        static JObject Parse(EZSetupHelper helper) => JObject.Parse(EZSetupParser.GetJsonStringForNewConfiguration(helper));

        [Fact]
        public void ParserWritesTheUnitRoleAndTheManagerData() {
            var manager = new EZSetupHelper();
            manager.SetConfigType(ConfigType.MultiUnit);
            manager.SetUnitModeType(UnitModeType.Manager);
            manager.SetApplicationTypes(new List<BoilerApplicationType>());
            manager.SetUnitAddress(3);
            manager.SetUnitDate("12/13/2026");
            var json = Parse(manager);
            Assert.Equal("ma", (string)json["ur"]);
            Assert.Equal("3", (string)json["ua"]);
            Assert.Equal("12/13/2026", (string)json["d"]);
            // With no failsafe mode set, a manager is written with 1, 16 and 1 for these fields
            // and -100 as its failsafe value.
            Assert.Equal(new[] { "1", "16", "1", "-100" }, new[] { "mina", "maxa", "ssda", "fsm" }.Select(k => (string)json["mad"][k]));
            manager.SetFailsafeModeType(FailsafeModeType.ConstantSetpoint);
            manager.SetFailsafeSetpont(150);
            // Once a constant-setpoint failsafe is chosen, its setpoint of 150 takes the place of
            // -100.
            Assert.Equal("150", (string)Parse(manager)["mad"]["fsm"]);

            manager.SetUnitModeType(UnitModeType.Client);
            json = Parse(manager);
            Assert.Equal("cl", (string)json["ur"]);
            // For a client the manager block and the date are left out entirely, so the keys are
            // null rather than empty.
            Assert.Null(json["mad"]);
            Assert.Null(json["d"]);
        }

        [Fact]
        public void ParserWritesEachApplicationWithItsResetPointsAndPriorityOnlyForBoth() {
            var helper = new EZSetupHelper();
            helper.SetConfigType(ConfigType.StandAlone);
            helper.SetApplicationTypes(new List<BoilerApplicationType> { BoilerApplicationType.SpaceHeating, BoilerApplicationType.DomesticHotWater });
            Assert.True(helper.SpaceHeatingSelected() && helper.DomesticHotWaterSelected() && !helper.OtherSelected());
            helper.SetSpaceHeatingOperationMode(OperationModeType.OutdoorAirTemperatureReset);
            // The arguments are read back as oatl 0, oath 65, oatm 70, spl 100 and sph 180, which
            // is the order the assertion below checks.
            helper.SetOutdoorAirTempResetData(0, 65, 70, 100, 180);
            helper.SetDHWOperationMode(OperationModeType.ConstantSetpoint);
            helper.SetDHWConstantSetpoint(140);
            helper.SetTankType(TankType.TwoPortTank);
            helper.SetDHWPriorityConfigType(DHWPriorityConfigType.SetpointBoost);

            var json = Parse(helper);
            var spaceHeating = json["ba"][0];
            Assert.Equal(new[] { "sh", "oatr", "100", "180", "0", "65", "70" }, new[] { "ak", "om", "spl", "sph", "oatl", "oath", "oatm" }.Select(k => (string)spaceHeating[k]));
            Assert.Equal(new[] { "dhw", "csp", "140" }, new[] { "ak", "om", "t" }.Select(k => (string)json["ba"][1][k]));
            Assert.Equal(new[] { "2pt", "spb" }, new[] { "a", "p" }.Select(k => (string)json["dhwps"][k]));

            helper.SetApplicationTypes(new List<BoilerApplicationType> { BoilerApplicationType.DomesticHotWater });
            // With hot water as the only application, no priority block "dhwps" is written, even
            // though a tank type and priority type are still set on the helper.
            Assert.Null(Parse(helper)["dhwps"]);
        }
    }
}

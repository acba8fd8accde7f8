/*
 * Checks the Plant Overview section: the unit grid, a unit's status page, a smart plate page and
 * the plant event history. It also checks how page IDs and fault lists change when a test unit is
 * current instead of a live one. The second test swaps the current unit on User and puts the live
 * one back in a finally block, because every other test uses that singleton.
 */
using System.Linq;
using SelteTec.Classes;
using SelteTec.Contracts;
using SelteTec.Pages.PlantOverview;
using SelteTec.UI;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class PlantOverviewTests {
        readonly RunningApp app;

        public PlantOverviewTests(RunningApp app) {
            this.app = app;
        }

        [Fact]
        public void PlantShowsItsUnitsOpensAUnitASmartPlateAndTheHistory() {
            string root = app.Open("Plant Overview");
            Assert.Contains("(icon_ps_hex_yellow)", root);
            Assert.Contains("(icon_plant_dhw)", root);
            Assert.Contains("Domestic Hot Water", root);
            Assert.Contains("128°F", root);

            // Taps unit 2 by its label. Its page is requested as po_1 with did 2, so the unit
            // number travels in did.
            string unit = app.Session.Do("tap 2");
            Assert.StartsWith("== Unit 2", unit);
            Assert.Contains("Low Gas Pressure", unit);
            Assert.Contains("Benchmark 2500", unit);
            // Unit 2 is on standby: its pipes show no flow.
            var pipes = Host.ScreenReader.Elements(app.Session.Screen.VisiblePage).OfType<UI.Animations.UnitPipeAnimationView>().ToList();
            Assert.NotEmpty(pipes);
            Assert.All(pipes, pipe => Assert.False(pipe.Animate));
            var request = app.Session.Unit.Commands.Last(c => (string)c["c"] == "get_page_data");
            Assert.Equal(new[] { "po_1", "2" }, new[] { (string)request["pid"], (string)request["did"] });
            app.Session.Do("back");

            // Tapping 50 opens the smart plate page, which is requested as po_50.
            Assert.Contains("DHW Setpoint", app.Session.Do("tap 50"));
            Assert.Equal("po_50", (string)app.Session.Unit.Commands.Last(c => (string)c["c"] == "get_page_data")["pid"]);
            app.Session.Do("back");

            string history = app.Session.Do("tap Plant Event History");
            Assert.Contains("Unit Power Up", history);
            Assert.Equal("true", (string)app.Session.Unit.Commands.Last(c => (string)c["c"] == "get_event_history")["ipel"]);
            app.Session.Do("back");
        }

        [Fact]
        public void OnTheTestUnitUnitsMapToTheirOwnPagesAndListTheirFaultPictures() {
            app.Connected();
            var live = User.Instance.currentUnit;
            // A manager unit of test type replaces the live one, so the pages built below get
            // test-unit page IDs.
            var test = new Unit { isManager = true, name = "WOPR", unitType = UnitType.TestUnit };
            test.SetUnitModel(UnitModel.Benchmark4000);
            User.Instance.SetCurrentUnit(test);
            try {
                // Pages are built on the main thread. With the test unit current, the smart
                // plate's pageID is po_50_50.
                var plate = app.OnMainThread(() => new PlantSmartPlateStatusPage("50"));
                Assert.Equal("po_50_50", plate.pageID);
                app.Session.Loop.Post(_ => RootPage.Instance.DisplayModalPage(new PlantUnitStatusPage("1")), null);
                string unit = app.Session.Do("wait 800");
                Assert.StartsWith("== Unit 1", unit);
                Assert.Contains("Benchmark 3000", unit);
                // Each fault code must stand on its own line, indented by two spaces, in the
                // rendered page.
                foreach (var code in new[] { "8", "10", "13" }) Assert.Contains("\n  " + code + "\n", unit);
                string details = app.Session.Do("tap 10");
                Assert.StartsWith("== 10", details);
                Assert.Contains("This is a fake event used to test image dot placment", details);
                app.Session.Do("back");
                app.Session.Do("back");
            } finally {
                User.Instance.SetCurrentUnit(live);
            }
            // Once the live unit is back, the same unit page gets po_1 again.
            Assert.Equal("po_1", app.OnMainThread(() => new PlantUnitStatusPage("1")).pageID);
        }
    }
}

/*
 * Checks the Unit Status section: polling, its linked pages, the event history, fault details, and
 * the fault map that places a marker over the unit picture. The detail checks read the views
 * inside the shown EventDetailsView and compare their layout with the fault map entry for the same
 * code, scaled by the parent's width. The last test builds FaultImageData straight from number
 * arrays to show which entries give which marker.
 */
using System.Collections.Generic;
using System.Linq;
using SelteTec.Contracts;
using SelteTec.Data.Readers;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Host;
using SelteTec.UI.UnitStatus;
using Xamarin.Forms;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class UnitStatusTests {
        readonly RunningApp app;

        public UnitStatusTests(RunningApp app) {
            this.app = app;
        }

        /// <summary>
        /// Counts get_page_data commands for one page ID across the whole command log, so tests
        /// compare counts taken before and after.
        /// </summary>
        int PageRequests(string pid) => app.Session.Unit.Commands.Count(c => (string)c["c"] == "get_page_data" && (string)c["pid"] == pid);

        [Fact]
        public void UnitStatusShowsTheUnitPollsAndOpensItsLinks() {
            string status = app.Open("Unit Status");
            Assert.Contains("Firing", status);
            Assert.Contains("Exhaust", status);
            Assert.Contains("190°F", status);
            int requests = PageRequests("us_0");
            // A 2600 run must give at least one more us_0 poll.
            app.Session.Run(2600);
            Assert.True(PageRequests("us_0") > requests);

            string statistics = app.Session.Do("tap Runtime Statistics");
            Assert.Contains("Ignition Cycles", statistics);
            Assert.Contains("3310", statistics);
            app.Session.Do("back");
            // Back before the next poll was due, the page still polls once an interval.
            requests = PageRequests("us_0");
            app.Session.Run(8000);
            // The 3 to 5 range leaves slack for where the polls fall at the two ends of the 8000
            // run.
            Assert.InRange(PageRequests("us_0") - requests, 3, 5);
            Assert.Contains("Air / Fuel Ratio Trim Values", app.Session.Do("tap AERtrim"));
            app.Session.Do("back");
            Assert.Contains("Purge Timer", app.Session.Do("tap Ignition Sequence"));
        }

        [Fact]
        public void EventHistoryListsRecordsAndOpensFaultDetails() {
            app.Open("Unit Status");
            string history = app.Session.Do("tap Unit Event History");
            Assert.Contains("Flame Loss During Run", history);
            Assert.Contains("Low Gas Pressure", history);
            Assert.Contains("(icon_event_hex_yellow.png)", history);
            Assert.Contains(app.Session.Unit.Commands, c => (string)c["c"] == "get_event_history" && (string)c["erc"] == "20");

            string details = app.Session.Do("tap Low Gas Pressure");
            Assert.Contains("10 : 11-11-26 17:02:45", details);
            Assert.Contains("[SEND SERVICE FORM]", details);
            // Fault details are requested as us_121 with the fault code 10 in did.
            var request = app.Session.Unit.Commands.Last(c => (string)c["c"] == "get_page_data");
            Assert.Equal("us_121", (string)request["pid"]);
            Assert.Equal("10", (string)request["did"]);
            // Counted now so that going back can be checked for exactly one more live-event
            // request.
            int liveRequests = app.Session.Unit.Commands.Count(c => (string)c["c"] == "get_live_events");

            // The details view places the fault's marker where the fault map puts it on the picture.
            var fault = JsonFaultImageDataHelper.GetFaultData(UnitModelFamily.Benchmark2500_3000, 10);
            var frame = Shown<SkiaSharpFrameView>().Single();
            double size = ((View)frame.Parent).Width;
            Assert.True(size > 0);
            // The rectangle is moved to the start point times the width and sized to its span
            // times the width. For example, at width 300 with StartX 0.2 and EndX 0.5, it sits at
            // 60 and is 90 wide.
            Assert.Equal(new[] { size * fault.StartX, size * fault.StartY, size * (fault.EndX - fault.StartX) },
                new[] { frame.TranslationX, frame.TranslationY, frame.WidthRequest }, new ToleranceComparer());
            // A rectangle fault shows no dot.
            Assert.Empty(Shown<SkiaSharpDotView>());

            app.Session.Do("back");
            // Back on the whole history, the list asks for the events that came since.
            Assert.Equal(liveRequests + 1, app.Session.Unit.Commands.Count(c => (string)c["c"] == "get_live_events"));
            app.Session.Do("tap Flame Loss During Run");
            fault = JsonFaultImageDataHelper.GetFaultData(UnitModelFamily.Benchmark2500_3000, 8);
            var dot = Shown<SkiaSharpDotView>().Single();
            size = ((View)dot.Parent).Width;
            // The dot's centre, half its 170 size from its corner, is on the fault.
            Assert.Equal(new[] { size * fault.StartX, size * fault.StartY }, new[] { dot.TranslationX + 85, dot.TranslationY + 85 }, new ToleranceComparer());

            app.Session.Do("back");
            Assert.Contains("13 : 10-11-26 06:30:00", app.Session.Do("tap Unit Power Up"));
            // Unit Power Up shows neither kind of marker.
            Assert.Empty(Shown<SkiaSharpDotView>());
            Assert.Empty(Shown<SkiaSharpFrameView>());
        }

        /// <summary>
        /// Looks only inside the single EventDetailsView of the visible page, through its children
        /// and their elements, for views of type T.
        /// </summary>
        IEnumerable<T> Shown<T>() => ScreenReader.Elements(app.Session.Screen.VisiblePage).OfType<EventDetailsView>().Single().Children.SelectMany(ScreenReader.Elements).OfType<T>();

        class ToleranceComparer : IEqualityComparer<double> {
            /// <summary>
            /// Doubles within 0.01 of each other count as equal. The constant hash sends any hashed
            /// comparison on to Equals.
            /// </summary>
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 0.01;
            public int GetHashCode(double value) => 0;
        }

        [Fact]
        public void FaultMapEntriesChooseHowTheFaultIsMarked() {
            var names = new[] { "front.png", "side.png" };
            // Builds an entry from the given numbers, always with the same two picture names and
            // model family.
            FaultImageData Data(params double[] entry) => new FaultImageData(entry, names, UnitModelFamily.Benchmark2500_3000);

            Assert.Equal(FaultImageDetailType.None, Data(1, 0, 0.5, 0.5, 0.5, 0).detailImageType);
            Assert.Equal(FaultImageDetailType.Dot, Data(2, 0.3, 0.4, 0.3, 0.9, 1).detailImageType);
            Assert.Equal(FaultImageDetailType.Dot, Data(3, 0.3, 0.4, 0, 0, 0).detailImageType);
            // Only the entry given seven numbers yields two dots.
            Assert.Equal(FaultImageDetailType.TwoDots, Data(4, 0.6, 0.7, 0.2, 0.1, 0, 1).detailImageType);

            var box = Data(5, 0.6, 0.7, 0.2, 0.1, 1);
            Assert.Equal(FaultImageDetailType.Rectangle, box.detailImageType);
            // The corners come out smallest first: the entry listed 0.6, 0.7 before 0.2, 0.1, but
            // the rectangle starts at 0.2, 0.1 and ends at 0.6, 0.7.
            Assert.Equal(new[] { 0.2f, 0.1f, 0.6f, 0.7f }, new[] { box.StartX, box.StartY, box.EndX, box.EndY });
            // The final 1 matches index 1 of names, side.png. The path joins the resource prefix,
            // the family and that name.
            Assert.Equal("SelteTec.Media.Images.Benchmark2500_3000.side.png", box.ImagePath);

            var fault = JsonFaultImageDataHelper.GetFaultData(UnitModelFamily.Benchmark2500_3000, 10);
            Assert.Equal(FaultImageDetailType.Rectangle, fault.detailImageType);
            // Fault 10's picture must exist as an embedded resource in the assembly that holds
            // JsonLocalReader.
            Assert.NotNull(typeof(JsonLocalReader).Assembly.GetManifestResourceStream(fault.ImagePath));
        }
    }
}

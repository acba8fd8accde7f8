using System.Linq;
using SelteTec.Contracts;
using SelteTec.Data.Readers;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class UnitStatusTests {
        readonly RunningApp app;

        public UnitStatusTests(RunningApp app) {
            this.app = app;
        }

        int PageRequests(string pid) => app.Session.Unit.Commands.Count(c => (string)c["c"] == "get_page_data" && (string)c["pid"] == pid);

        [Fact]
        public void UnitStatusShowsTheUnitPollsAndOpensItsLinks() {
            string status = app.Open("Unit Status");
            Assert.Contains("Firing", status);
            Assert.Contains("Exhaust", status);
            Assert.Contains("190°F", status);
            int requests = PageRequests("us_0");
            app.Session.Run(2600);
            Assert.True(PageRequests("us_0") > requests);

            string statistics = app.Session.Do("tap Runtime Statistics");
            Assert.Contains("Ignition Cycles", statistics);
            Assert.Contains("3310", statistics);
            app.Session.Do("back");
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
            Assert.Contains("10 : 12-11-26 09:14:03", details);
            Assert.Contains("[SEND SERVICE FORM]", details);
            var request = app.Session.Unit.Commands.Last(c => (string)c["c"] == "get_page_data");
            Assert.Equal("us_121", (string)request["pid"]);
            Assert.Equal("10", (string)request["did"]);
        }

        [Fact]
        public void FaultMapEntriesChooseHowTheFaultIsMarked() {
            var names = new[] { "front.png", "side.png" };
            FaultImageData Data(params double[] entry) => new FaultImageData(entry, names, UnitModelFamily.Benchmark2500_3000);

            Assert.Equal(FaultImageDetailType.None, Data(1, 0, 0.5, 0.5, 0.5, 0).detailImageType);
            Assert.Equal(FaultImageDetailType.Dot, Data(2, 0.3, 0.4, 0.3, 0.9, 1).detailImageType);
            Assert.Equal(FaultImageDetailType.Dot, Data(3, 0.3, 0.4, 0, 0, 0).detailImageType);
            Assert.Equal(FaultImageDetailType.TwoDots, Data(4, 0.6, 0.7, 0.2, 0.1, 0, 1).detailImageType);

            var box = Data(5, 0.6, 0.7, 0.2, 0.1, 1);
            Assert.Equal(FaultImageDetailType.Rectangle, box.detailImageType);
            Assert.Equal(new[] { 0.2f, 0.1f, 0.6f, 0.7f }, new[] { box.StartX, box.StartY, box.EndX, box.EndY });
            Assert.Equal("SelteTec.Media.Images.Benchmark2500_3000.side.png", box.ImagePath);

            var fault = JsonFaultImageDataHelper.GetFaultData(UnitModelFamily.Benchmark2500_3000, 10);
            Assert.Equal(FaultImageDetailType.Rectangle, fault.detailImageType);
            Assert.NotNull(typeof(JsonLocalReader).Assembly.GetManifestResourceStream(fault.ImagePath));
        }
    }
}

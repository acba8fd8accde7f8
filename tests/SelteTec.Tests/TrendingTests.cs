/*
 * Covers the Trending section in its fast and slow logging modes, and TrendingGraph and
 * TimeFrameOption on their own. The UI tests open the section in the wanted mode, pick from a
 * choice list, confirm with Proceed, and check both the root page and the set_control command that
 * was sent. The chosen mode is kept in a preference, so a later Open shows the last mode used.
 */
using System.Collections.Generic;
using System.Linq;
using Microcharts.Forms;
using SelteTec.Classes.Trending;
using SelteTec.Constants.Trending;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Host;
using SelteTec.UI.Graphs;
using Xunit;

namespace SelteTec.Tests {
    [Collection("app")]
    public class TrendingTests {
        readonly RunningApp app;

        public TrendingTests(RunningApp app) {
            this.app = app;
        }

        /// <summary>
        /// Reads the values of the graph's single ChartView entries, in order.
        /// </summary>
        static IList<float> Points(TrendingGraph graph) => ScreenReader.Elements(graph).OfType<ChartView>().Single().Chart.Entries.Select(e => e.Value).ToList();

        string OpenInMode(string mode) {
            string root = app.Open("Trending");
            // The root's labels tell the mode: Outdoor Temperature shows in slow logging and Flame
            // Strength in fast. Only when the wrong one shows is the mode switched, followed by a
            // 1500 wait for the redraw.
            if (!root.Contains(mode == "Slow Logging" ? "Outdoor Temperature" : "Flame Strength")) {
                app.Session.Do("tap " + mode);
                root = app.Session.Do("wait 1500");
            }
            return root;
        }

        [Fact]
        public void FastLoggingChoiceIsSentToTheUnitAndShownOnTheRoot() {
            string root = OpenInMode("Fast Logging");
            Assert.Contains("Outlet Temperature", root);
            Assert.Contains("Fire Rate", root);
            var request = app.Session.Unit.Commands.Last(c => (string)c["c"] == "get_tr_graph_data");
            // The fast graph request names its four graphs in gid1 to gid4, in the order shown on
            // the root.
            Assert.Equal(new[] { "g_outlet", "g_fire_rate", "g_flame", "g_o2" }, new[] { 1, 2, 3, 4 }.Select(i => (string)request["gid" + i]));
            var fireRate = ScreenReader.Elements(app.Session.Screen.VisiblePage).OfType<TrendingGraph>().Single(g => g.GraphID == "g_fire_rate");
            Assert.Contains(Points(fireRate), v => v > 0 && v <= 100);

            Assert.Contains("Blower Voltage", app.Session.Do("tap Fire Rate"));
            app.Session.Do("tap Blower Voltage");
            root = app.Session.Do("tap Proceed");
            Assert.Contains("Blower Voltage", root);
            Assert.DoesNotContain("Fire Rate", root);
            var sent = app.Session.Unit.Commands.Last(c => (string)c["c"] == "set_control");
            Assert.Equal("c_fast_logging_graphs", (string)sent["cid"]);
            // Swapping Fire Rate for Blower Voltage keeps the other three graphs in place and
            // sends all four IDs joined by commas.
            Assert.Equal("g_outlet,g_blower,g_flame,g_o2", (string)sent["v"]);
        }

        [Fact]
        public void SlowLoggingTimeFrameIsSentShownAndTheModeKept() {
            string root = OpenInMode("Slow Logging");
            Assert.Contains("1 Hour", root);
            Assert.Equal("SlowLogging", PreferenceHelper.GetPreference(PreferenceKey.TrendingGraphTypeMenuState));
            Assert.Contains(app.Session.Unit.Commands, c => (string)c["c"] == "get_tr_graph_info" && (string)c["gt"] == "s");

            app.Session.Do("tap 1 Hour");
            app.Session.Do("tap 6 Hours");
            root = app.Session.Do("tap Proceed");
            Assert.Contains("6 Hours", root);
            var sent = app.Session.Unit.Commands.Last(c => (string)c["c"] == "set_control");
            Assert.Equal("c_time_frame", (string)sent["cid"]);
            Assert.Equal("t_360", (string)sent["v"]);

            // Open lands in slow logging again because the mode was kept. Tapping Fast Logging
            // then stores FastLogging, so later tests start in fast mode.
            Assert.Contains("Outdoor Temperature", app.Open("Trending"));
            app.Session.Do("tap Fast Logging");
            Assert.Equal("FastLogging", PreferenceHelper.GetPreference(PreferenceKey.TrendingGraphTypeMenuState));
        }

        [Fact]
        public void GraphKeepsItsNewestPointsAcrossItsWidthStartingBlankAtItsMinimum() {
            var graph = new TrendingGraph("#DBBE00", "#B28F2B");
            graph.UpdateGraphProperties(new GraphOption("g_fire_rate", "Fire Rate", GraphOptionType.FastLogging, 10, 90), TimeFrameOption.OptionForFastLogging());
            // A new graph is filled with CHART_ENTRIES_MAX copies of its minimum, 10, so it starts
            // flat at the bottom.
            Assert.Equal(Enumerable.Repeat(10f, TrendingGraph.CHART_ENTRIES_MAX), Points(graph));

            // The three values go in at the end and the count stays the same, so the tail reads
            // 10, 20, 30, 40.
            graph.FillEntriesWithValues(new List<double> { 20, 30, 40 });
            var points = Points(graph);
            Assert.Equal(TrendingGraph.CHART_ENTRIES_MAX, points.Count);
            Assert.Equal(new[] { 10f, 20f, 30f, 40f }, points.Skip(points.Count - 4));

            // With CHART_ENTRIES_MAX + 5 values counting from 1, only the newest fit. The first
            // five drop out, so the first point is 6.
            graph.FillEntriesWithValues(Enumerable.Range(1, TrendingGraph.CHART_ENTRIES_MAX + 5).Select(i => (double)i).ToList());
            Assert.Equal(6f, Points(graph).First());
        }

        [Fact]
        public void TimeFrameDecidesLookupAndHowOftenASlowGraphRefreshes() {
            var options = new List<TimeFrameOption> { new TimeFrameOption("t_060", "1 Hour", 60), new TimeFrameOption("t_360", "6 Hours", 360) };
            Assert.Equal("6 Hours", TimeFrameOption.GetOptionWithID(options, "t_360").Title);
            // A null ID gives the fast logging option even though the list holds none. An unknown
            // ID, and the fast ID looked up in an empty list, both give null.
            Assert.Equal(TimeFrameOption.FAST_LOGGING_ID, TimeFrameOption.GetOptionWithID(options, null).ID);
            Assert.Null(TimeFrameOption.GetOptionWithID(options, "t_999"));
            Assert.Null(TimeFrameOption.GetOptionWithID(new List<TimeFrameOption>(), TimeFrameOption.FAST_LOGGING_ID));

            var graph = new TrendingGraph("#DBBE00", "#B28F2B");
            graph.UpdateGraphProperties(new GraphOption("g_outlet", "Outlet", GraphOptionType.SlowLogging, 40, 240), options[0]);
            Assert.True(graph.NeedsFullRedraw);
            // With the 60 time frame the graph may refresh on iteration 20 but not on 25. After
            // the update with the 360 frame and a fast logging option, 25 is allowed too.
            Assert.True(graph.CanRefreshOnIteration(20));
            Assert.False(graph.CanRefreshOnIteration(25));
            graph.UpdateGraphProperties(new GraphOption("g_o2", "O2", GraphOptionType.FastLogging, 0, 21), options[1]);
            Assert.True(graph.CanRefreshOnIteration(25));
        }
    }
}

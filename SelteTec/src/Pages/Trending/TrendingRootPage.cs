/*
 * Shows up to four trending graphs for fast or slow logging, fetches their data points and keeps
 * refreshing them on timers. Setup runs as a chain of callbacks: the page JSON gives control IDs
 * and restores the last fast/slow choice, LoadGraphSetupData requests setup,
 * OnJsonTrendingGraphSetupInfoReceived builds the graphs, and UpdateGraphData requests points that
 * arrive in OnJsonTrendingGraphDataPointsStringReceived. refreshMode carries the phase between
 * these steps, moving from a first history call through repeated history calls until a short reply
 * switches to live polling. Picker modals report back through OnDetailDataReady, which updates the
 * graphs and sends control commands to live units. Test units skip the server and append generated
 * values on their own timer loop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelteTec.Classes.Trending;
using SelteTec.Constants.Trending;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.Trending;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Pages.Trending;
using SelteTec.UI;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Segment;
using SelteTec.UI.Graphs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.Trending
{
    public class TrendingRootPage : BasePage, IDetailPageParent
    {
        /// <summary>
        /// Fast or slow logging; it selects the setup request letter, the poll intervals and which
        /// picker opens, and is saved as a preference whenever it changes.
        /// </summary>
        GraphOptionType graphType;

        /// <summary>
        /// Control IDs from the page JSON, used by OnDetailDataReady to send a new reading or
        /// time-frame choice to a live unit.
        /// </summary>
        string fastLoggingControlID;
        string slowLoggingControlID;
        string timeFrameControlID;

        /// <summary>
        /// Both lists are rebuilt on every setup reply; after setup, timeFrameOptions holds exactly
        /// one entry.
        /// </summary>
        public IList<GraphOption> graphOptions;
        public IList<TimeFrameOption> timeFrameOptions;

        /// <summary>
        /// Slots are filled in gids order by the setup reply, and DeleteGraphViews clears all four
        /// before a rebuild.
        /// </summary>
        TrendingGraph graph1;
        TrendingGraph graph2;
        TrendingGraph graph3;
        TrendingGraph graph4;

        /// <summary>
        /// The graph whose title was tapped. While it is set, a fast-logging history request asks
        /// for time ID 1; it is cleared once the first download finishes.
        /// </summary>
        TrendingGraph selectedGraph;

        IList<TrendingGraph> graphViews;

        StackLayout mainGraphStack;

        TrendingSegmentView fastSlowSegView;
        TrendingGraphTitleView timeFrameTitleView;

        /// <summary>
        /// Starts at 1 and grows on each test-unit update; each graph uses it to decide whether to
        /// append a value on that pass.
        /// </summary>
        int refreshCounter = 1;
        /// <summary>
        /// Set when a picker modal opens and cleared in OnDetailDataReady once the modal is popped.
        /// </summary>
        bool modalIsOpen = false;

        /// <summary>
        /// Tells UpdateGraphData and the data reply handler which phase the load is in:
        /// FirstHistoryCall, SubsequentHistoryCall or LiveDataCall.
        /// </summary>
        DataPointRefreshMode refreshMode;
        /// <summary>
        /// Point count sent with the last live request; a reply set at least this long means more
        /// history remains.
        /// </summary>
        int requestedDataPointCount;

        ScrollView mainScrollView;
        /// <summary>
        /// Set when the graphs are rebuilt or a picker opens, so the next pending live timer tick
        /// is swallowed instead of refreshing.
        /// </summary>
        bool skipLiveTimer;
        /// <summary>
        /// Raised each time a test loop starts; an older pending loop then sees a different value
        /// and stops.
        /// </summary>
        int testRefreshLoopId;


        public TrendingRootPage() : base("Trending Root")
        {
            BackgroundImage = null;
            BackgroundColor = Styles.Colors.white;

            SetPageID("tr_0");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();



            // graphViews stays null until the first setup reply, so returning to the page restarts
            // a history refresh after 2000 ms only once graphs exist.
            if (graphViews != null)
            {
                StartChartRefreshTimerHistorical(2000);
            }
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            // Reads the three control IDs, sets up the segment view and the time-frame title view,
            // then requests graph setup.
            JsonTrendingPage jobj = JsonConvert.DeserializeObject<JsonTrendingPage>(jsonString);
            ConfigureWithBaseJson(jobj);

            fastLoggingControlID = jobj.flgcid;
            slowLoggingControlID = jobj.slgcid;
            timeFrameControlID = jobj.tfcid;

            // Checks for the preference key and sets what it was last...
            string logType = (string)PreferenceHelper.GetPreference(PreferenceKey.TrendingGraphTypeMenuState);
            // A missing preference or the stored name of FastLogging gives fast logging; any other
            // stored string gives slow logging.
            if (logType == null)
            {
                graphType = GraphOptionType.FastLogging;
            }
            else if (logType == GraphOptionType.FastLogging.ToString())
            {
                graphType = GraphOptionType.FastLogging;
            }
            else
            {
                graphType = GraphOptionType.SlowLogging;
            }

            fastSlowSegView = new TrendingSegmentView();
            fastSlowSegView.SetValuesAndDraw(graphType, GetTerm("fl"), GetTerm("sl"));
            fastSlowSegView.ValueChanged += OnFastSlowSegmentViewValueChange;

            // The title starts blank and is set to the time frame's title only when slow-logging
            // graphs are built.
            timeFrameTitleView = new TrendingGraphTitleView("#DADADA", GetTerm(""));
            timeFrameTitleView.OnPressed += OnTimeFrameTitleButtonPressed;

            // Both views must exist before this call because the setup reply handler places them
            // in the layout.
            LoadGraphSetupData();
        }

        // EVENT --- FAST / SLOW BUTTON 
        void OnFastSlowSegmentViewValueChange(object sender, EventArgs args)
        {
            // Saves the new mode for later visits, tears down the current graphs and requests
            // setup for the new mode; skipLiveTimer swallows a live tick already waiting.
            var fastSlowSegView = sender as TrendingSegmentView;

            graphType = fastSlowSegView.graphType;
            string lt = graphType.ToString();
            PreferenceHelper.StorePreference(PreferenceKey.TrendingGraphTypeMenuState, lt);

            DeleteGraphViews();
            skipLiveTimer = true;

            LoadGraphSetupData();
        }

        async void LoadGraphSetupData()
        {
            await Task.Delay(100);

            // Fast logging asks for setup with "f", slow logging with "s".
            string logChar = "f";
            if (graphType == GraphOptionType.SlowLogging)
            {
                logChar = "s";
            }
            user.GetJsonTrendingGraphSetuInfo(this, logChar);
        }

        /// <summary>
        /// Builds up to four graphs from the setup reply; a graph slot stays null when the reply
        /// lists fewer readings, and graphViews holds only the graphs that were built.
        /// </summary>
        protected override void OnJsonTrendingGraphSetupInfoReceived(string jsonString)
        {
            JsonTrendingGraphSetupInfo jobj = JsonConvert.DeserializeObject<JsonTrendingGraphSetupInfo>(jsonString);

            // Both option lists are replaced, so options from a previous mode never mix with the
            // new ones.
            graphOptions = new List<GraphOption>();
            timeFrameOptions = new List<TimeFrameOption>();

            var gids = new List<string>(); // pass these in to the graphs so they can be set correctly...
            var tids = new List<string>(); // pass these in to the graphs so they can be set correctly...

            foreach (JsonTrendingGraphOption j in jobj.gl)
            {
                // Each reading becomes a GraphOption with its ID, title, the current mode and its
                // min/max range; gids keeps the reply's order, which decides the graph slot.
                var gopt = new GraphOption(j.id, j.t, graphType, j.min, j.max);
                graphOptions.Add(gopt);
                gids.Add(gopt.ID);
            }

            // Fast logging always uses this default option with a Minutes value of 3; slow logging
            // replaces it with the reply's time frame when one is given.
            TimeFrameOption tfo = new TimeFrameOption("t_000", "", 3);

            if (graphType == GraphOptionType.SlowLogging)
            {

                if (jobj.tf != null)
                {
                    tfo = new TimeFrameOption(jobj.tf.id, jobj.tf.t, jobj.tf.m);
                }
            }
            timeFrameOptions.Add(tfo);
            tids.Add(tfo.ID);

            Trace("TimeFrame: " + tfo.ID + " : " + tfo.Title + " : " + tfo.Minutes + " : OUTSIDE ID: " + tids[0]);

            var mainColors = new List<string>();
            mainColors.Add("#DBBE00"); // yellow
            mainColors.Add("#CE734E"); // orange
            mainColors.Add("#d8cec5");
            mainColors.Add("#85ba34");

            var darkColors = new List<string>();
            darkColors.Add("#B28F2B"); // yellow
            darkColors.Add("#6F3416"); // orange
            darkColors.Add("#968b7a");
            darkColors.Add("#4a8a29");


            // Example: a reply listing three readings fills graph1 to graph3 and leaves graph4
            // null. Every graph shares the single time-frame ID tids[0].
            if (gids.Count > 0) {
                graph1 = CreateTrendingGraph(gids[0], tids[0], "#DBBE00", "#B28F2B"); // yellow
            }
            if (gids.Count > 1) {
                graph2 = CreateTrendingGraph(gids[1], tids[0], "#CE734E", "#6F3416"); // orange
            }
            if (gids.Count > 2) {
                graph3 = CreateTrendingGraph(gids[2], tids[0], "#968b7a", "#968b7a");
            }
            if (gids.Count > 3)
            {
                graph4 = CreateTrendingGraph(gids[3], tids[0], "#85ba34", "#4a8a29");
            }

            // The list holds only the graphs that were built, so later loops that call members on
            // each entry never meet an empty slot.
            graphViews = new List<TrendingGraph>();
            foreach (TrendingGraph g in new[] { graph1, graph2, graph3, graph4 })
            {
                if (g != null)
                {
                    graphViews.Add(g);
                }
            }

            // The controls stay disabled until a data reply finishes the first download or a test
            // update runs.
            DisableGraphButtons();

            // The segment view comes first; for slow logging the time-frame title goes in at index
            // 1, between the segment view and the first graph.
            mainGraphStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { fastSlowSegView }
            };
            foreach (TrendingGraph g in graphViews)
            {
                mainGraphStack.Children.Add(g);
            }

            if (graphType == GraphOptionType.SlowLogging)
            {
                timeFrameTitleView.SetTitle(tfo.Title);
                mainGraphStack.Children.Insert(1, timeFrameTitleView);
            }

            // The first ScrollView child of the returned stack is kept so graph touches can freeze
            // scrolling; with none, mainScrollView stays unset.
            StackLayout mainStack = GetMainScrollViewWithJson(jobj, mainGraphStack);

            Content = mainStack;

            // Try to set up the ScrollView...
            foreach (Xamarin.Forms.View c in mainStack.Children)
            {
                if (c is ScrollView)
                {
                    mainScrollView = c as ScrollView;
                    break;
                }
            }

            Trace("Finished Drawing Graphs");

            // Starting in FirstHistoryCall makes the first live request flag a time change.
            refreshMode = DataPointRefreshMode.FirstHistoryCall;
            UpdateGraphData();
        }

        /// <summary>
        /// Live units request points for every graph; test units append generated values and
        /// loop on the timer.
        /// </summary>
        void UpdateGraphData()
        {
            Trace("SHOULD HAVE CALLED: 1");

            // When setup listed no readings there is nothing to request or fill.
            if (graphViews.Count == 0)
            {
                return;
            }

            if (user.currentUnit.unitType == UnitType.LiveUnit)
            {
                var gids = new List<string>();
                foreach (TrendingGraph g in graphViews)
                {
                    gids.Add(g.GraphID);
                }

                // Defaults request 132 points with time ID 0 and no time change.
                int timeID = 0;
                int count = 132;
                bool timeChanged = false;

                Trace("SHOULD HAVE CALLED 2: " + refreshMode);


                // Example: the first call after setup has FirstHistoryCall, so timeChanged is
                // true; a later history call with a selected fast-logging graph sends time ID 1
                // and 132 points.
                if (refreshMode != DataPointRefreshMode.LiveDataCall)
                {
                    if (refreshMode == DataPointRefreshMode.FirstHistoryCall)
                    {
                        timeChanged = true;
                    }

                    Trace("SHould refresh single: " + this.selectedGraph + " : " + graphType);
                    if (this.selectedGraph != null)
                    {
                        if (graphType == GraphOptionType.FastLogging)
                        {
                            timeID = 1;
                            count = 132;
                        }
                    }
                }


                user.GetJsonTrendingGraphDataPoints(this, gids, count, timeID, timeChanged);

                // Set right after sending, even from live mode; the reply handler then decides
                // whether to keep loading history or to go live.
                refreshMode = DataPointRefreshMode.SubsequentHistoryCall;
                requestedDataPointCount = count;

            }
            else if (user.currentUnit.unitType == UnitType.TestUnit)
            {
                // Test units are treated as live at once: each graph gets generated values, the
                // controls are enabled and a new timer loop replaces any earlier one.
                refreshMode = DataPointRefreshMode.LiveDataCall;

                foreach (TrendingGraph g in graphViews)
                {
                    AddFakeValueToGraph(g);
                }
                EnableGraphButtons();

                refreshCounter++;
                StartTestRefreshTimer(++testRefreshLoopId);

            }
        }

        /// <summary>
        /// A set of at least requestedDataPointCount points counts as full, so another history call
        /// is scheduled; when every matching set is shorter, the page goes live. Example: with 132
        /// requested, a 132-point set keeps loading, while sets of 40 switch to live polling.
        /// </summary>
        protected override void OnJsonTrendingGraphDataPointsStringReceived(string jsonString)
        {
            Trace("RECEIVED 1");

            JsonTrendingGraphDataPoints jobj = JsonConvert.DeserializeObject<JsonTrendingGraphDataPoints>(jsonString);

            bool hasFinishedFirstDownload = true;

            foreach (JsonTrendingGraphDataPointSet j in jobj.gdl)
            {
                Trace("Data Here: " + j);

                // Sets whose gid matches no current graph are ignored and do not affect the
                // decision.
                foreach (TrendingGraph g in graphViews)
                {
                    if (g.GraphID.Equals(j.gid))
                    {

                        g.FillEntriesWithValues(j.dpl);

                        if (j.dpl.Count >= requestedDataPointCount)
                        {
                            hasFinishedFirstDownload = false;
                        }

                    }
                }
            }

            Trace("RECEIVED 2");
            // Clearing selectedGraph returns later history requests to time ID 0.
            if (hasFinishedFirstDownload)
            {
                selectedGraph = null;
                refreshMode = DataPointRefreshMode.LiveDataCall;
                StartChartRefreshTimerLive();
                EnableGraphButtons();
                Trace("RECEIVED 3A");
            }
            else
            {
                refreshMode = DataPointRefreshMode.SubsequentHistoryCall;
                // Android waits 1000 ms between history batches, other platforms 125 ms.
                int time = 125;

                // ANDROID
                if (Device.RuntimePlatform == "Android")
                {
                    time = 1000;
                }
                StartChartRefreshTimerHistorical(time);
                Trace("RECEIVED 3B");

            }
        }

        // For use when gathering logged data
        async void StartChartRefreshTimerHistorical(int delay = -1)
        {
            // A delay of -1 means the mode's poll interval: 5000 ms for fast logging, 10000 ms for
            // slow.
            if (delay == -1)
            {
                if (graphType == GraphOptionType.FastLogging)
                {
                    delay = 5000;
                }
                else
                {
                    delay = 10000;
                }
            }
            await Task.Delay(delay);
            UpdateGraphData();
        }

        // Only the most recently started test loop continues, and only while the page is on screen.
        async void StartTestRefreshTimer(int loopId)
        {
            await Task.Delay(graphType == GraphOptionType.FastLogging ? 5000 : 10000);
            if (loopId == testRefreshLoopId && isOnStage)
            {
                UpdateGraphData();
            }
        }

        // For use when gathering live data
        async void StartChartRefreshTimerLive(int delay = -1)
        {
            if (delay == -1)
            {
                if (graphType == GraphOptionType.FastLogging)
                {
                    delay = 5000;
                }
                else
                {
                    delay = 10000;
                }
            }
            await Task.Delay(delay);

            // A pending skip swallows only this tick and resets the flag. No new timer is started
            // here; live polling continues only through the data reply handler, which restarts
            // this timer after each short reply.
            if (skipLiveTimer)
            {
                // Skip the last time args...
                skipLiveTimer = false;
            }
            else
            {

                // Stops if another path has already switched the page back to history loading.
                if (refreshMode != DataPointRefreshMode.LiveDataCall)
                {
                    return;
                }
                if (isOnStage)
                {
                    UpdateGraphData();
                }
            }
        }

        void OnGraphTitleButtonPressed(object sender, EventArgs args)
        {

            // The IDs on the other graphs are passed to the picker; skipLiveTimer swallows the
            // pending live tick while the modal is open.
            selectedGraph = sender as TrendingGraph;

            LoggingPageBase modalPage;

            var existingGraphOptionIDs = new List<string>();
            foreach (TrendingGraph graph in graphViews)
            {
                if (graph != selectedGraph)
                {
                    existingGraphOptionIDs.Add(graph.GraphID);
                    Trace("Added GID: " + graph.GraphID);
                }
            }

            // Fast and slow logging open different picker pages; both report the choice back
            // through OnDetailDataReady.
            if (graphType == GraphOptionType.FastLogging)
            {
                modalPage = new FastLoggingPage(this, GraphOptionType.FastLogging, selectedGraph.GraphID, existingGraphOptionIDs);
            }
            else
            {
                modalPage = new SlowLoggingPage(this, GraphOptionType.SlowLogging, selectedGraph.GraphID, existingGraphOptionIDs);
            }
            modalPage.AddCloseButtonToolbarItem(false);
            RootPage.Instance.DisplayModalPage(modalPage);
            modalIsOpen = true;
            skipLiveTimer = true;
        }

        void OnTimeFrameTitleButtonPressed(object sender, EventArgs args)
        {
            string currentID = null;
            // After setup, timeFrameOptions holds one entry, whose ID is handed to the picker as
            // the current choice.
            if (timeFrameOptions[0] != null)
            {
                currentID = timeFrameOptions[0].ID;
            }

            var sett = new TimeFramePage(this, currentID);

            sett.AddCloseButtonToolbarItem(false);
            RootPage.Instance.DisplayModalPage(sett);
            modalIsOpen = true;
            skipLiveTimer = true;
            Trace("Modal is Open?: " + modalIsOpen.ToString());
        }

        // IDetailPageParent
        public async void OnDetailDataReady(object data)
        {

            // The controls are disabled before the modal is popped and stay so while the choice is
            // applied.
            DisableGraphButtons();

            await Navigation.PopModalAsync();

            modalIsOpen = false;

            await Task.Delay(500); // Attempt to Fix Android Null Pointer Exception (it might have to do with how quickly we return)

            // A time frame is applied only in slow logging; any other result is treated as a
            // GraphOption for selectedGraph.
            if (data is TimeFrameOption && graphType == GraphOptionType.SlowLogging)
            {
                var tfOption = data as TimeFrameOption;
                this.timeFrameTitleView.SetTitle(tfOption.Title);

                foreach (TrendingGraph g in graphViews)
                {
                    g.UpdateGraphProperties(null, tfOption);
                }

                if (user.currentUnit.unitType == UnitType.LiveUnit)
                {
                    refreshMode = DataPointRefreshMode.LiveDataCall;

                    // Live units get the new time-frame ID as a control command, and refreshMode
                    // goes straight to live polling; test units reload history after 100 ms.
                    user.SendJsonControlCommand(timeFrameControlID, tfOption.ID);
                }
                else
                {
                    StartChartRefreshTimerHistorical(100);
                }


                // A new object holds the stored option rather than the instance the picker
                // returned.
                timeFrameOptions[0] = new TimeFrameOption(tfOption.ID, tfOption.Title, tfOption.Minutes);

            }
            else
            {

                var graphOption = data as GraphOption;
                // The picked option is rebuilt with the page's current graphType and the same ID,
                // title and range.
                var newGraphOption = new GraphOption(graphOption.ID, graphOption.Title, graphType, graphOption.Min, graphOption.Max);

                var timeFrameOption = timeFrameOptions[0];

                if (selectedGraph == null)
                {
                    // There seems to be a very rare bug for android in which this will throw
                    Trace("Rare Android Trending Crash Here...");
                    return;
                }
                // Blanks the selected graph before applying the new reading, so the previous
                // reading's values are not shown under the new title.
                selectedGraph.FillEntriesWithBlankValues();
                selectedGraph.UpdateGraphProperties(newGraphOption, timeFrameOption);


                if (user.currentUnit.unitType == UnitType.LiveUnit)
                {
                    // Every graph's ID goes out as one comma-joined string, so the unit receives
                    // the whole set, not just the changed graph.
                    string ids = ListOfGraphIDsAsString();

                    if (graphType == GraphOptionType.FastLogging)
                    {
                        Trace("A: SHould send command");
                        // Fast logging restarts history loading; slow logging blanks the other
                        // graphs too and switches straight to live polling.
                        refreshMode = DataPointRefreshMode.FirstHistoryCall;
                        user.SendJsonControlCommand(fastLoggingControlID, ids);
                    }
                    else
                    {
                        foreach (TrendingGraph g in graphViews)
                        {
                            if (g != selectedGraph)
                            {
                                g.FillEntriesWithBlankValues();
                            }
                        }
                        refreshMode = DataPointRefreshMode.LiveDataCall;
                        user.SendJsonControlCommand(slowLoggingControlID, ids);
                        Trace("Should make live call");
                    }
                }
                else
                {
                    // Test units refill the graph with generated values and reload after the
                    // mode's poll interval.
                    selectedGraph.FillWithFakeValues();
                    StartChartRefreshTimerHistorical();
                }
            }
        }

        void DisableGraphButtons()
        {
            foreach (TrendingGraph graph in graphViews)
            {
                graph.DisableTitleButton();
            }
            // The time-frame title is in the layout only for slow logging, so only then is it
            // toggled.
            if (graphType == GraphOptionType.SlowLogging)
            {
                this.timeFrameTitleView.Disable();
            }
            this.fastSlowSegView.IsEnabled = false;
            this.fastSlowSegView.Opacity = 0.3;
        }

        void EnableGraphButtons()
        {
            foreach (TrendingGraph graph in graphViews)
            {
                graph.EnableTitleButton();
            }
            if (graphType == GraphOptionType.SlowLogging)
            {
                this.timeFrameTitleView.Enable();
            }
            this.fastSlowSegView.IsEnabled = true;
            this.fastSlowSegView.Opacity = 1;
        }

        /// <summary>
        /// Handlers are detached before the graphs are dropped, so discarded graphs no longer call
        /// into this page.
        /// </summary>
        void DeleteGraphViews()
        {
            foreach (TrendingGraph graph in graphViews)
            {
                RemoveEventListenersFromGraph(graph);
            }

            // This also removes the segment view from the stack; the next setup reply builds a new
            // stack with it.
            mainGraphStack.Children.Clear();
            graphViews.Clear();
            graph1 = null;
            graph2 = null;
            graph3 = null;
            graph4 = null;
        }

        string ListOfGraphIDsAsString()
        {
            var ids = new List<string>();
            foreach (TrendingGraph tg in graphViews)
            {
                ids.Add(tg.GraphID);
            }
            // Example: graphs with IDs a and b give "a,b".
            return String.Join(",", ids);
        }

        TrendingGraph CreateTrendingGraph(string graphID, string timeID, string mainColorHex, string darkColorHex)
        {
            var graph = new TrendingGraph(mainColorHex, darkColorHex);
            graph.OnTitlePressed += OnGraphTitleButtonPressed;
            graph.OnGraphPressed += OnGraphPressed;
            graph.OnGraphPressMoved += OnGraphPressMoved;
            graph.OnGraphReleased += OnGraphReleased;

            // Looks up options by ID in the lists just built, so graphOptions and timeFrameOptions
            // must be filled before any graph is created.
            GraphOption go = GraphOption.GetOptionWithID(graphOptions, graphID);
            TimeFrameOption to = TimeFrameOption.GetOptionWithID(this.timeFrameOptions, timeID);

            graph.UpdateGraphProperties(go, to);
            return graph;
        }

        void AddFakeValueToGraph(TrendingGraph graph)
        {
            // A graph needing a full redraw gets a full set of generated values and nothing more
            // this pass. Otherwise it adds values only on iterations it accepts: ten for fast
            // logging, one for slow.
            if (graph.NeedsFullRedraw)
            {
                graph.FillWithFakeValues();
                return;
            }

            if (graph.CanRefreshOnIteration(refreshCounter))
            {

                // Development 
                if (graphType == GraphOptionType.FastLogging)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        graph.AddFakeRandomValueToChartView();
                    }
                }
                else
                {
                    graph.AddFakeRandomValueToChartView();
                }
            }

        }

        void OnGraphPressed(object sender, TouchEventArgs args)
        {
            // Pins the scroll view at its current offset and disables it while a finger is on a
            // graph; Android also makes it input-transparent.
            double currentPosition = mainScrollView.ScrollY;
            mainScrollView.IsEnabled = false;
            mainScrollView.ScrollToAsync(0, currentPosition, false);
            if (Device.RuntimePlatform == "Android")
            {
                mainScrollView.InputTransparent = true;
            }


            foreach (TrendingGraph g in graphViews)
            {
                // Every graph draws its needle at the touch's X, so all needles line up.
                g.ShowNeedleView(args.TouchPoint.X);
            }

        }

        void OnGraphPressMoved(object sender, TouchEventArgs args)
        {
            foreach (TrendingGraph g in graphViews)
            {
                g.ShowNeedleView(args.TouchPoint.X);
            }
        }

        void OnGraphReleased(object sender, TouchEventArgs args)
        {
            // Re-enables scrolling at the current offset, undoes the Android input change and
            // hides every needle.
            double currentPosition = mainScrollView.ScrollY;
            mainScrollView.IsEnabled = true;
            mainScrollView.ScrollToAsync(0, currentPosition, false);
            if (Device.RuntimePlatform == "Android")
            {
                mainScrollView.InputTransparent = false;
            }
            foreach (TrendingGraph g in graphViews)
            {
                g.HideNeedleView();
            }
        }

        /// <summary>
        /// Detaches the same four handlers that CreateTrendingGraph attaches.
        /// </summary>
        public void RemoveEventListenersFromGraph(TrendingGraph graph)
        {
            graph.OnTitlePressed -= OnGraphTitleButtonPressed;
            graph.OnGraphPressed -= OnGraphPressed;
            graph.OnGraphPressMoved -= OnGraphPressMoved;
            graph.OnGraphReleased -= OnGraphReleased;
        }

        public StackLayout FastSlowTopButtonView(GraphOptionType graphType)
        {
            var buttonStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            var fastButton = new Button();
            fastButton.HorizontalOptions = LayoutOptions.FillAndExpand;



            return buttonStack;
        }

    }

    /// <summary>
    /// Holds a graph ID and time ID pair that can be set only through the constructor.
    /// </summary>
    public class SelectedGraphItems
    {
        public string GraphID { get; private set; }
        public string TimeID { get; private set; }

        public SelectedGraphItems(string graphID, string timeID)
        {
            this.GraphID = graphID;
            this.TimeID = timeID;
        }
    }

}

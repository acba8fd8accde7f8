/*
 * Test page that stacks four TrendingGraph views in a scroll view and feeds each one random values
 * on a repeating timer. Each graph gets its own pair of hex colours and a placeholder title, and
 * all four share one title-press handler that records which graph was pressed.
 */
using System;
using SelteTec.Classes;
using SelteTec.Classes.Trending;
using SelteTec.Constants;
using SelteTec.Constants.Trending;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects.Trending;
using SelteTec.Services;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.UI.Graphs;
using Newtonsoft.Json;

using Xamarin.Forms;


namespace SelteTec.Pages.Trending
{
    public class TrendingNewTest : BasePage
    {
        Random randomGenerator = new Random();
        TrendingGraph graph1;
        TrendingGraph graph2;
        TrendingGraph graph3;
        TrendingGraph graph4;

        TrendingGraph selectedGraph;

        ScrollView scrollView;

        public TrendingNewTest() : base ("Trending New Test")
        {
            graph1 = new TrendingGraph("#DBBE00", "#B28F2B");
            graph2 = new TrendingGraph("#CE734E", "#6F3416");
            graph3 = new TrendingGraph("#85ba34", "#4a8a29");
            graph4 = new TrendingGraph("#65A0D3", "#3D77A7");

            graph1.OnTitlePressed += OnTitleButtonPressed;
            graph2.OnTitlePressed += OnTitleButtonPressed;
            graph3.OnTitlePressed += OnTitleButtonPressed;
            graph4.OnTitlePressed += OnTitleButtonPressed;


            graph1.UpdateTitle("Graph 11111");
            graph2.UpdateTitle("Graph 22222");
            graph3.UpdateTitle("Graph 33333");
            graph4.UpdateTitle("Graph 44444");

            StackLayout graphHolder = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children =
                {
                    graph1,
                    graph2,
                    graph3,
                    graph4
                }
            };

            scrollView = new ScrollView();
            scrollView.Content = graphHolder;

            Content = scrollView;

            // Started from the constructor, so values begin arriving as soon as the page is built,
            // not when it appears.
            Device.StartTimer(
                TimeSpan.FromMilliseconds(100), OnTimerFired);
            
        }

        bool OnTimerFired()
        {
            // Random.Next excludes its upper bound, so each value is a whole number from 110 to
            // 114.
            double newVal = (double)randomGenerator.Next(110, 115);
            graph1.AddValueToChartView(newVal, false);

            newVal = (double)randomGenerator.Next(110, 115);
            graph2.AddValueToChartView(newVal, false);

            newVal = (double)randomGenerator.Next(110, 115);
            graph3.AddValueToChartView(newVal, false);

            newVal = (double)randomGenerator.Next(110, 115);
            graph4.AddValueToChartView(newVal, false);

            // Returning true keeps Device.StartTimer firing every 100 ms for as long as the app
            // runs; returning false would stop it.
            return true;
        }

        void OnTitleButtonPressed(object sender, EventArgs args)
        {
            // The as cast leaves selectedGraph null if the event is raised by something other than
            // a TrendingGraph.
            selectedGraph = sender as TrendingGraph;

        }
    }
}

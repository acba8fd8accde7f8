/*
 * Shows a single-choice list of graph options for one trend graph and passes the chosen option to
 * a parent page. The JSON handler builds GraphOption objects, hides options used by other graphs,
 * preselects the current graph and adds a hidden bottom button. Choosing a row shows the button
 * only for a graph other than the current one, and pressing it hands selectedGraphOption to the
 * parent. graphOptions is filled by the JSON handler and read by the selection handler, so the
 * JSON handler must run first.
 */
using System;
using System.Collections.Generic;
using SelteTec.Classes;
using SelteTec.Classes.Trending;
using SelteTec.Constants.Trending;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects.Trending;
using SelteTec.Services;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.Trending
{
    // NOTE: Trending Base Page
    public class LoggingPageBase : BasePage
    {
        private GraphOption selectedGraphOption;

        public IDetailPageParent rootTrendingPage { get; set; }
        public IList<GraphOption> graphOptions { get; set; }

        /// <summary>
        /// IDs of graphs other than the current one; options with these IDs are left out of the
        /// list, and null means nothing is filtered.
        /// </summary>
        private IList<string> otherGIDs;
        private string currentGraphID;

        private GraphOptionType graphOptionType { get; set; }

        public LoggingPageBase (
            string pageName, 
            IDetailPageParent myParent, 
            GraphOptionType graphType, 
            string currentGID = null, 
            IList<string> otherGIDs = null) : base (pageName)
        {
            rootTrendingPage = myParent;
            graphOptionType = graphType;
            currentGraphID = currentGID;
            this.otherGIDs = otherGIDs;
            Trace("Current Graph ID Set: " + currentGraphID);
        }

        protected override void OnJsonStringRecieved (string jsonString)
        {
            JsonTrendingGraphGraphOptions baseJson = JsonConvert.DeserializeObject <JsonTrendingGraphGraphOptions> (jsonString);
            ConfigureWithBaseJson (baseJson);

            graphOptions = new List<GraphOption>();

            // baseJson.go must be non-null; each entry becomes a GraphOption in the same order,
            // which fixes the indexes later used as row IDs.
            foreach (JsonTrendingGraphGraphOptionData graphOptionJson in baseJson.go)
            {
                GraphOption newGraphOption = new GraphOption (
                    graphOptionJson.id,
                    graphOptionJson.t,
                    graphOptionType,
                    graphOptionJson.min,
                    graphOptionJson.max
                );

                graphOptions.Add(newGraphOption);

            }

            foreach (GraphOption graph in graphOptions) {
                Trace("After: " + graph.ID + " : " + graph.Title); 
            }

            // Stays -1 when no option's ID matches currentGraphID, including when currentGraphID
            // is null.
            int selectedIndex = -1;
            IList<RadioSelectionListItem> radioListItems = new List<RadioSelectionListItem>();
            for (int i = 0; i < graphOptions.Count; i++)
            {
                GraphOption currentGraphOption = graphOptions[i];
                bool shouldAdd = true;
                if (otherGIDs != null)
                {
                    foreach (string otherGID in otherGIDs)
                    {
                        // An option is hidden only when its ID is in otherGIDs and its title is
                        // not "None", so the "None" option stays selectable even if another graph
                        // uses its ID.
                        if (currentGraphOption.ID == otherGID && currentGraphOption.Title != "None")
                        {
                            shouldAdd = false;
                            break;
                        }
                    }
                }

                if (shouldAdd)
                {
                    // The item ID is the index into graphOptions, not the position in the filtered
                    // list, so OnRadioItemSelected can index graphOptions directly. Example: with
                    // options A, B, C and otherGIDs {A}, the rows are B with ID 1 and C with ID 2,
                    // and tapping C gives graphOptions[2].
                    RadioSelectionListItem listItem = new RadioSelectionListItem
                    {
                        Title = currentGraphOption.Title,
                        ID = i
                    };

                    Trace("Trying: " + currentGraphID + " : " + currentGraphOption.ID);

                    if (currentGraphOption.ID != null && currentGraphOption.ID.Equals(currentGraphID))
                    {
                        selectedIndex = i;
                    }

                    radioListItems.Add(listItem);
                }
            }

            Trace("Selected Graph ID: " + selectedIndex);

            RadioSelectionListView listView = ListFactory.RadioSelectionList(radioListItems, selectedIndex);

            listView.ItemSelected += OnRadioItemSelected;


            bottomButton = ButtonFactory.BottomButton(GetTerm("p"), OnBottomButtonPressed);
            bottomButton.IsVisible = false;

            StackLayout contentStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentStack.Children.Add(listView);
            contentStack.Children.Add(bottomButton);

            Content = GetMainScrollViewWithJson(baseJson, contentStack);
        }

        void OnRadioItemSelected(object sender, EventArgs args)
        {
            int selectedID = (sender as RadioSelectionListView).SelectedItemID;
            selectedGraphOption = graphOptions[selectedID];

            // Choosing the graph that is already current hides the button again, so the parent is
            // only notified of an actual change.
            if (selectedGraphOption != null && selectedGraphOption.ID != null && selectedGraphOption.ID.Equals(currentGraphID))
            {
                bottomButton.IsVisible = false;
            }
            else
            {
                bottomButton.IsVisible = true;
            }

        }

        void OnBottomButtonPressed(object sender, EventArgs args)
        {
            // Sends the last selected option; with no parent set the press does nothing.
            if (rootTrendingPage != null)
            {
                rootTrendingPage.OnDetailDataReady(selectedGraphOption);
            }
        }
    }
}

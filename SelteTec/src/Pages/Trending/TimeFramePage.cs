/*
 * Shows a single-choice list of time frames for the trend graphs and passes the chosen one to a
 * parent page. The JSON handler turns each tfo entry into a TimeFrameOption, preselects the row
 * matching the current time frame ID and adds a hidden bottom button. Selecting a different row
 * reveals the button, and pressing it passes selectedTimeFrameOption to the parent through
 * OnDetailDataReady. timeFrameOptions must be filled by the JSON handler before any row can be
 * selected.
 */
using System;
using System.Collections.Generic;
using SelteTec.Classes;
using SelteTec.Classes.Trending;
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
    public class TimeFramePage : BasePage
    {
        public IDetailPageParent rootTrendingPage;
        public IList<TimeFrameOption> timeFrameOptions;
        public TimeFrameOption selectedTimeFrameOption;

        /// <summary>
        /// ID of the time frame in use when the page opened; compared against option IDs to
        /// preselect a row and to decide whether a new choice differs.
        /// </summary>
        string currentTimeFrameID;

        public TimeFramePage(IDetailPageParent myParent, string currentTID = null) : base("Trending Time Frame")
        {
            rootTrendingPage = myParent;
            currentTimeFrameID = currentTID;

            SetPageID("tr_121", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonTrendingGraphTimeOptions baseJson = JsonConvert.DeserializeObject<JsonTrendingGraphTimeOptions>(jsonString);
            ConfigureWithBaseJson(baseJson);

            timeFrameOptions = new List<TimeFrameOption>();

            // Options keep the JSON order; baseJson.tfo must be non-null.
            foreach (JsonTrendingGraphTimeOptionData timeFrameOptionJson in baseJson.tfo)
            {
                TimeFrameOption newTimeFrameOption = new TimeFrameOption
                (
                    timeFrameOptionJson.id,
                   timeFrameOptionJson.t,
                   timeFrameOptionJson.m                
                );

                timeFrameOptions.Add(newTimeFrameOption);

                Trace("After: " + newTimeFrameOption.ID + " : " + newTimeFrameOption.Title + " : " + newTimeFrameOption.Minutes);
            }

            IList<RadioSelectionListItem> radioListItems = new List<RadioSelectionListItem>();
            int selectedIndex = -1;
            for (int i = 0; i < timeFrameOptions.Count; i++)
            {
                TimeFrameOption currentTimeFrameOption = timeFrameOptions[i];
                // No rows are filtered out here, so each item ID equals both its row position and
                // its index in timeFrameOptions.
                RadioSelectionListItem listItem = new RadioSelectionListItem
                {
                    Title = currentTimeFrameOption.Title,
                    ID = i
                };

                // A null current ID never matches, leaving selectedIndex at -1 so no row starts
                // selected.
                if (currentTimeFrameID != null && currentTimeFrameID.Equals(currentTimeFrameOption.ID)) {
                    selectedIndex = i;
                }

                radioListItems.Add(listItem);

            }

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

            selectedTimeFrameOption = timeFrameOptions[selectedID];

            // When currentTimeFrameID is null, Equals returns false and the button is shown after
            // any selection.
            if (selectedTimeFrameOption.ID.Equals(currentTimeFrameID))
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
            // Passes the last selected time frame; does nothing without a parent.
            if (rootTrendingPage != null)
            {
                rootTrendingPage.OnDetailDataReady(selectedTimeFrameOption);
            }
        }
    }
}

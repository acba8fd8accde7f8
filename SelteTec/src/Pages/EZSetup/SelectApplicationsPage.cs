/*
 * Builds the application-selection step of the setup flow from page JSON and records the chosen
 * application types in the user's setup helper. OnJsonStringRecieved deserializes the JSON and
 * adds one checklist row for each flag that is true among sh, dhw and ot. It then wires the list's
 * ItemSelected event to OnRadioItemSelected, which rewrites the whole application list on every
 * change and shows or hides Next. OnNextButtonPressed reads the helper back to start the first
 * selected application's branch. The space heating pages later continue to DHW, then to other,
 * then save.
 */
using System;
using System.Collections.Generic;
using SelteTec.UI.CustomRenderers;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup;

namespace SelteTec.Pages.EZSetup
{
    public class SelectApplicationsPage : EZSetupBasePage
    {
        IList<string> icons = new List<string>();

        public SelectApplicationsPage() : base("Select Applications")
        {
            icons.Add("icon_select_app_space_heater");
            icons.Add("icon_select_app_dhw");
            icons.Add("icon_select_app_other");

            SetPageID("ez_3", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonSelectApplicationsPage pg = JsonConvert.DeserializeObject<JsonSelectApplicationsPage>(jsonString);
            ConfigureWithBaseJson(pg);

            IList<MultiRadioSelectionListItem> checkListItems = new List<MultiRadioSelectionListItem>();

            // Row IDs 1, 2 and 3 are later cast straight to BoilerApplicationType, so they must
            // stay equal to that enum's values. A flag that is false leaves its row out, and with
            // all three false the list is empty.
            if (pg.sh)
            {
                checkListItems.Add(new MultiRadioSelectionListItem { Title = GetTerm("sh"), ID = 1, IconImagePrefix = "icon_select_app_space_heater" });
            }
            if (pg.dhw)
            {
                checkListItems.Add(new MultiRadioSelectionListItem { Title = GetTerm("dhw"), ID = 2, IconImagePrefix = "icon_select_app_dhw" });
            }
            if (pg.ot)
            {
                checkListItems.Add(new MultiRadioSelectionListItem { Title = GetTerm("ot"), ID = 3, IconImagePrefix = "icon_select_app_other" });
            }

            StackLayout holderLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Transparent };

            Label instructionalText = LabelFactory.TopHeaderInstructionalText(GetTerm("sba"));
            // Keeps the factory's left, top and right margins but zeroes the bottom one, so the
            // detail text sits right under the instruction.
            instructionalText.Margin = new Thickness(instructionalText.Margin.Left, instructionalText.Margin.Top, instructionalText.Margin.Right, 0);

            Label detailText = LabelFactory.TopHeaderInstructionalDetailText(GetTerm("tsa"));

            holderLayout.Children.Add(instructionalText);
            holderLayout.Children.Add(detailText);

            MultiRadioSelectionListView checkListView = new MultiRadioSelectionListView
            {
                Items = checkListItems,
                ControlID = null,
                SelectedItemsAllowed = pg.msc
            };
            checkListView.DrawItems();
            checkListView.ItemSelected += OnRadioItemSelected;

            holderLayout.Children.Add(checkListView);

            DrawMainContent(pg, holderLayout);
        }

        private void OnRadioItemSelected(object sender, EventArgs args)
        {
            MultiRadioSelectionListView checkedView = (MultiRadioSelectionListView)sender;
            String controlID = checkedView.ControlID;

            // Example: with rows 1 and 3 checked, appTypes holds the types cast from 1 and 3 and
            // Next is shown. Unchecking both stores an empty list and hides Next, so the helper
            // always mirrors the current checks.
            IList<int> selectedItemIDs = checkedView.SelectedIDs();

            IList<BoilerApplicationType> appTypes = new List<BoilerApplicationType>();

            foreach (int itemID in selectedItemIDs)
            {
                BoilerApplicationType appType = (BoilerApplicationType)itemID;
                appTypes.Add(appType);
            }

            user.eZSetupHelper.SetApplicationTypes(appTypes);

            if (appTypes.Count == 0)
            {
                ShowNextButton(false);
            }
            else
            {
                ShowNextButton(true);
            }
        }

        protected override void OnNextButtonPressed()
        {
            // Order decides the branch: space heating wins over DHW, which wins over other. If the
            // helper reports none of the three selected, no page is pushed.
            if (user.eZSetupHelper.SpaceHeatingSelected())
            {
                Navigation.PushAsync(new SpaceHeatingOperationModePage());
            }
            else if (user.eZSetupHelper.DomesticHotWaterSelected()) {
                Navigation.PushAsync(new DHWOperationModePage());
            } else if (user.eZSetupHelper.OtherSelected()) {
                Navigation.PushAsync(new OtherOperationModePage());
            }
        }
    }
}

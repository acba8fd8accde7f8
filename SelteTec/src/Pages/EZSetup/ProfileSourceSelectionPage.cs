/*
 * Asks where the profile comes from, with two radio items and the first preselected, and stores
 * the choice in user.eZSetupHelper as a ProfileSourceType. The Next button appears through
 * OnItemSelected. Next always opens the profile selection page, regardless of the chosen source.
 */
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;

namespace SelteTec.Pages.EZSetup
{
    public class ProfileSourceSelectionPage : EZSetupBasePage
    {
        public ProfileSourceSelectionPage() : base("Profile Source")
        {
            SetPageID("ez_21", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(json);

            // setpoint selection stuff
            IList<RadioSelectionListItem> items = new List<RadioSelectionListItem>();
            items.Add(new RadioSelectionListItem { Title = GetTerm("usb"), ID = 1 });
            items.Add(new RadioSelectionListItem { Title = GetTerm("ob"), ID = 2 });

            // Unlike the other radio pages, the list view alone is passed as the main content,
            // with no header label.
            RadioSelectionListView listView = GetItemListView(items, selectedItemID : items[0].ID);

            DrawMainContent(json, listView);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            // The cast relies on IDs 1 and 2 matching the enum values.
            ProfileSourceType profileSource = (ProfileSourceType)selectedItemID;

            user.eZSetupHelper.SetProfileSourceType(profileSource);

            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            Navigation.PushAsync(new SelectProfilePage());
        }
    }
}

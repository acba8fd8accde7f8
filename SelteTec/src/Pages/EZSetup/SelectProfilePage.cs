/*
 * Lists profiles from page JSON as radio rows and stores the picked profile ID in the setup
 * helper. On Next it asks a yes/no question before passing the ID and the answer to
 * LoadProfileFromUnit.
 */
using System;
using System.Collections.Generic;
using SelteTec.Data.JsonObjects;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;

namespace SelteTec.Pages.EZSetup
{
    public class SelectProfilePage : EZSetupBasePage
    {
        public SelectProfilePage() : base("Select Profile")
        {
            SetPageID("ez_211", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonDataListPage pg = JsonConvert.DeserializeObject<JsonDataListPage>(jsonString);
            ConfigureWithBaseJson(pg);

            IList<RadioSelectionListItem> radioItems = new List<RadioSelectionListItem>();

            foreach (JsonDataListItem dataItem in pg.l)
            {
                String sID = dataItem.v;
                // Each v value must be an integer string: int.Parse throws FormatException on text
                // such as "A1" and OverflowException past int range, so one bad entry stops the
                // whole list.
                int itemID = int.Parse(sID);
                RadioSelectionListItem item = new RadioSelectionListItem() { Title = dataItem.t, ID = itemID };
                
                radioItems.Add(item);
            }

            RadioSelectionListView profileListView = GetItemListView(radioItems, false, false, -1);

            DrawMainContent(pg, profileListView);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            user.eZSetupHelper.SetProfileID(selectedItemID);
            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
           DisplayConfigAlert();   
        }

        async void DisplayConfigAlert() {
            // DisplayAlert returns true when the accept button (the avy term) is tapped and false
            // for the cancel button. The helper's profileID is read after the dialog closes.
            bool answer = await DisplayAlert(null, GetTerm("avm"), GetTerm("avy"), GetTerm("avn"));
            LoadProfileFromUnit(user.eZSetupHelper.profileID, answer);
        }
    }
}

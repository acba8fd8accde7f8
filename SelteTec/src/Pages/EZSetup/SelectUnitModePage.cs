/*
 * Second step for multi-unit setups, pushed from SelectConfigurationPage. It offers manager or
 * client and saves the UnitModeType in the setup helper. On Next it goes to the multi-unit date
 * and time page for a manager or to client communication for a client.
 */
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;

namespace SelteTec.Pages.EZSetup
{
    public class SelectUnitModePage : EZSetupBasePage
    {
        public SelectUnitModePage() : base("Select Unit Mode")
        {
            SetPageID("ez_11", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage pg = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(pg);

            IList<RadioSelectionListItem> radioItems = new List<RadioSelectionListItem>();
            // Row IDs are taken from UnitModeType itself, so the cast back in OnItemSelected
            // always yields the same enum value.
            RadioSelectionListItem item = new RadioSelectionListItem { Title = GetTerm("ma"), ID = (int)UnitModeType.Manager};
            radioItems.Add(item);

            item = new RadioSelectionListItem { Title = GetTerm("cl"), ID = (int)UnitModeType.Client};
            radioItems.Add(item);

            RadioSelectionListView itemListView = GetItemListView(radioItems, true, false, -1);
            DrawMainContent(pg, itemListView);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            UnitModeType unitMode = (UnitModeType)selectedItemID;
            // The stored unit mode is read again by SpaceHeatingOperationModePage, where Client
            // enables the remote fire rate option.
            user.eZSetupHelper.SetUnitModeType(unitMode);
        }

        protected override void OnNextButtonPressed()
        {
            if (user.eZSetupHelper.unitMode == UnitModeType.Manager)
            {
                Navigation.PushAsync(new DateAndTimeMultiUnitPage());
            } else if (user.eZSetupHelper.unitMode == UnitModeType.Client) {
                Navigation.PushAsync(new ClientCommunicationPage());
            }
        }
    }
}

/*
 * Starts the setup flow: it gives the user a new setup helper, offers a single-unit or multi-unit
 * choice, and routes Next by the chosen ConfigType. The helper is created in the constructor,
 * before any selection, so OnItemSelected and every later page write into that fresh object.
 */
using System.Collections.Generic;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;

namespace SelteTec.Pages.EZSetup
{
    public class SelectConfigurationPage : EZSetupBasePage
    {
        public SelectConfigurationPage() : base("Select Configuration")
        {
            user.CreateEZSetupHelper();  // Start fresh here

            SetPageID("ez_1", true);

            AddCloseButtonToolbarItem(false, null);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage pg = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(pg);

            IList<RadioSelectionListItem> radioItems = new List<RadioSelectionListItem>();
            RadioSelectionListItem item = new RadioSelectionListItem { Title = GetTerm("sa"), ID = 1, IconImagePrefix = "icon_ez_config_single"};
            radioItems.Add(item);

            // IDs 1 and 0 are cast to ConfigType in OnItemSelected, so they must match its values;
            // the multi-unit row is listed second even though its ID is lower.
            item = new RadioSelectionListItem { Title = GetTerm("mu"), DetailText = GetTerm("bstc"), ID = 0, IconImagePrefix = "icon_ez_config_multi"};
            radioItems.Add(item);

            RadioSelectionListView itemListView = GetItemListView(radioItems, true, true, -1);
            DrawMainContent(pg, itemListView);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            ConfigType configType = (ConfigType)selectedItemID;
            user.eZSetupHelper.SetConfigType(configType);
        }

        protected override void OnNextButtonPressed()
        {
            // If configType matches neither branch, Next pushes nothing.
            if (user.eZSetupHelper.configType == ConfigType.StandAlone)
            {
                Navigation.PushAsync(new DateAndTimeStandAlonePage());
            }
            else if (user.eZSetupHelper.configType == ConfigType.MultiUnit)
            {
                Navigation.PushAsync(new SelectUnitModePage());
            }
        }
    }
}

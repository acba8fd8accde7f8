/*
 * Asks for the piping arrangement in the EZ setup flow with two radio items, the first
 * preselected. Selecting an item casts its ID to PipingArrangementType, stores it in
 * user.eZSetupHelper and shows Next. Next always opens the load configuration page, whichever
 * arrangement was chosen.
 */
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class PipingArrangementPage : EZSetupBasePage
    {
        public PipingArrangementPage() : base("Piping Arrangement")
        {
            SetPageID("ez_13", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(json);

            // setpoint selection stuff VPIO, PSIO
            IList<RadioSelectionListItem> items = new List<RadioSelectionListItem>();
            items.Add(new RadioSelectionListItem { Title = GetTerm("vp"), ID = 1 });
            items.Add(new RadioSelectionListItem { Title = GetTerm("ps"), ID = 2 });

            Label topHeader = LabelFactory.TopHeaderInstructionalText(GetTerm("in"));
            // items[0].ID preselects the first item in the list view. Next still appears only
            // through OnItemSelected, because ShowNextButton is not called when the page is built.
            RadioSelectionListView listView = GetItemListView(items, selectedItemID : items[0].ID);


            StackLayout contentStack = new StackLayout();
            contentStack.Children.Add(topHeader);
            contentStack.Children.Add(listView);

            DrawMainContent(json, contentStack);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            // IDs 1 and 2 must equal the enum values of the arrangements they stand for.
            PipingArrangementType pipingArrangementType = (PipingArrangementType)selectedItemID;

            user.eZSetupHelper.SetPipingArrangementType(pipingArrangementType);

            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            Navigation.PushAsync(new LoadConfigurationPage());
        }
    }
}

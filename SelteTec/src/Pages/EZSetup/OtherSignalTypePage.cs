/*
 * Asks whether the remote setpoint for the "other" application arrives over the network or as an
 * analog signal, and routes on the choice. Selecting a radio item stores the SignalType in
 * user.eZSetupHelper and reveals the Next button. Analog leads to the analog input page. Network
 * skips that page and goes to the DHW priority page when ShouldShowDHWPriorityScreens allows, or
 * else saves the configuration to the unit.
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
    public class OtherSignalTypePage : EZSetupBasePage
    {
        public OtherSignalTypePage() : base("Other Signal Type")
        {
            SetPageID("ez_332", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(json);

            // setpoint selection stuff Analog/Network
            IList<RadioSelectionListItem> items = new List<RadioSelectionListItem>();
            items.Add(new RadioSelectionListItem { Title = GetTerm("n"), ID = 1 });
            items.Add(new RadioSelectionListItem { Title = GetTerm("a"), ID = 2 });


            Label topHeader = LabelFactory.TopHeaderInstructionalText(GetTerm("rsst"));
            RadioSelectionListView listView = GetItemListView(items);


            StackLayout contentStack = new StackLayout();
            contentStack.Children.Add(topHeader);
            contentStack.Children.Add(listView);

            DrawMainContent(json, contentStack);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            // Item IDs 1 and 2 are cast directly to SignalType, so they must equal the enum values
            // for the matching terms.
            SignalType signalType = (SignalType)selectedItemID;

            user.eZSetupHelper.SetOtherSignalType(signalType);

            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            SignalType signalType = user.eZSetupHelper.otherSignalType;
            Trace("Signal Type: " + signalType);

            // A value that is neither Analog nor Network matches no branch, so Next then does
            // nothing.
            if(signalType == SignalType.Analog)
            {
                Navigation.PushAsync(new OtherAnalognInputPage());
            }
            else if(signalType == SignalType.Network)
            {
                if (ShouldShowDHWPriorityScreens())
                {
                    Navigation.PushAsync(new DHWPriorityPage());
                }
                else
                {
                    SaveEZConfigDataToUnit();
                }
            }
        }
    }
}

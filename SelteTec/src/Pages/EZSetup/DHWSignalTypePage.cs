/*
 * Asks for the domestic hot water signal type from a two-item radio list and routes the setup flow
 * from that choice. The ID of the selected item is cast straight to `SignalType` and stored in
 * `user.eZSetupHelper`. Next is shown only after a selection. `Analog` opens the analog input
 * page, and `Network` moves on to the other-mode page, the priority page or a direct save, in that
 * order of checks.
 */
using System;
using System.Collections.Generic;
using SelteTec.Classes.EZSetup;
using SelteTec.Constants;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class DHWSignalTypePage : EZSetupBasePage
    {

        public DHWSignalTypePage() : base("Domestic Hot Water Signal Type")
        {
            SetPageID("ez_322", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage page = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(page);

            // The IDs become `SignalType` values by a plain cast in `OnItemSelected`, so each ID
            // has to equal the matching enum value.
            IList<RadioSelectionListItem> options = new List<RadioSelectionListItem> {
                new RadioSelectionListItem { Title = GetTerm("n"), ID = 1 },
                new RadioSelectionListItem { Title = GetTerm("a"), ID = 2 },
            };

            Label instructionsLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("rsst"));
            RadioSelectionListView itemListView = GetItemListView(options);

            StackLayout groupLayoutTypeStack = new StackLayout
            {
                Children =
                {
                    instructionsLabel,
                    itemListView
                }
            };

            DrawMainContent(page, groupLayoutTypeStack);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            // Nothing checks the range here; the ID is trusted to be one of the listed options.
            SignalType signalType = (SignalType)selectedItemID;
            user.eZSetupHelper.SetDHWSignalType(signalType);
            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            SignalType signalType = user.eZSetupHelper.dhwSignalType;
            Trace("Signal Type: " + signalType);
            // A `SignalType` that is neither `Analog` nor `Network` matches no branch, so pressing
            // Next does nothing.
            if (signalType == SignalType.Analog)
            {
                Navigation.PushAsync(new DHWAnalogInputPage());
            }
            else if (signalType == SignalType.Network)
            {
                // The "other" operation mode takes precedence over the DHW priority screens.
                if (user.eZSetupHelper.OtherSelected())
                {
                    Navigation.PushAsync(new OtherOperationModePage());
                }
                else if (ShouldShowDHWPriorityScreens()) { 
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

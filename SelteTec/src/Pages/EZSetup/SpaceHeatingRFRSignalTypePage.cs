/*
 * Asks whether the remote fire rate arrives as a network or analog signal and stores the
 * SignalType in the setup helper. On Next it either opens the analog input page or, for a network
 * signal, skips straight to the next application step. The skip uses the same order as the other
 * space heating endings: DHW, then other, else the collected data is saved to the unit.
 */
using System;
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
    public class SpaceHeatingRFRSignalTypePage : EZSetupBasePage
    {
        public SpaceHeatingRFRSignalTypePage() : base("Space Heating Remote Fire Rate Signal Type")
        {
            SetPageID("ez_314", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage pg = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(pg);

            IList<RadioSelectionListItem> radioItems = new List<RadioSelectionListItem>();
            // IDs come from SignalType, so OnItemSelected can cast them straight back.
            RadioSelectionListItem item = new RadioSelectionListItem { Title = GetTerm("n"), ID = (int)SignalType.Network};
            radioItems.Add(item);

            item = new RadioSelectionListItem { Title = GetTerm("a"), ID = (int)SignalType.Analog};
            radioItems.Add(item);

            Label instructionalText = LabelFactory.TopHeaderInstructionalText(GetTerm("rfrst"));
            RadioSelectionListView itemListView = GetItemListView(radioItems, false, false, -1);

            StackLayout holderLayout = new StackLayout { Children = { instructionalText, itemListView } };
            DrawMainContent(pg, holderLayout);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            SignalType signalType = (SignalType)selectedItemID;
            user.eZSetupHelper.SetSpaceHeatingSignalType(signalType);
            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            // The signal type is read from the helper's spaceHeatingSignalType. A value other than
            // Analog or Network pushes nothing and saves nothing.
            SignalType selectedSignalType = user.eZSetupHelper.spaceHeatingSignalType;
            Trace("Signal Type: " + selectedSignalType);
            if (selectedSignalType == SignalType.Analog)
            {
                Navigation.PushAsync(new SpaceHeatingRFRAnalogInputPage());
            } else if (selectedSignalType == SignalType.Network) {

                if (user.eZSetupHelper.DomesticHotWaterSelected())
                {
                    Navigation.PushAsync(new DHWOperationModePage());
                }
                else if (user.eZSetupHelper.OtherSelected())
                {
                    Navigation.PushAsync(new OtherOperationModePage());
                } else
                {
                    // With no other application left, network setups save from this page, because
                    // no analog input page follows.
                    SaveEZConfigDataToUnit();
                }
            }
        }
    }
}

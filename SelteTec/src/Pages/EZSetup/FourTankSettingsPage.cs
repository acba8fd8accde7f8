/*
 * Builds the four-tank settings step of the EZ setup flow from the page JSON. It shows a
 * pump-control picker and a ramp-rate percentage cell whose range and default come from the JSON.
 * Each control's change handler writes straight into the shared user.eZSetupHelper. The JSON
 * handler also seeds the helper with defaults, so the values exist even if the user touches
 * nothing. Next logs the current values and moves on to the indirect settings page.
 */
using System;
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Cells;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class FourTankSettingsPage : EZSetupBasePage
    {
        public FourTankSettingsPage() : base("Four Tank Settings")
        {
            SetPageID("ez_411", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonFourTankSettingsPage json = JsonConvert.DeserializeObject<JsonFourTankSettingsPage>(jsonString);
            ConfigureWithBaseJson(json);

            // Picker entries are keyed by their display term. The IDs 1 and 2 are never read back,
            // because the selection handler compares the chosen text instead. Initial index 0
            // selects the first entry added.
            Dictionary<string, int> selectionsTitleIDDictionary = new Dictionary<string, int>();
            selectionsTitleIDDictionary.Add(GetTerm("ao"), 1);
            selectionsTitleIDDictionary.Add(GetTerm("c"), 2);
            StackLayout pumpControlPicker = CellFactory.PickerCell(GetTerm("pc"), selectionsTitleIDDictionary, 0, OnPumpControlSelected);
            

            JsonControlListPercentage rrRampRatePercentage = new JsonControlListPercentage
            {
                min = json.min,
                max = json.max,
                v = json.dv,
                t = GetTerm("rr")
            };
            StackLayout rampRateCell = CellFactory.DynamicPercentageEntryCell(rrRampRatePercentage, OnRampRateChanged);


            StackLayout contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            contentStack.Children.Add(pumpControlPicker);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(rampRateCell);

            DrawMainContent(json, contentStack);

            // Seed the helper to match what the controls show at the start: picker index 0, which
            // maps to AlwaysOn, and the cell's starting value json.dv.
            user.eZSetupHelper.SetFourTankPumpControlType(PumpControlType.AlwaysOn);
            user.eZSetupHelper.SetFourTankRampRate(json.dv);

            ShowNextButton(true);
        }

        private void OnPumpControlSelected(object sender, EventArgs args)
        {
            Picker p = (sender as Picker);
            string pumpControlName = (string)p.SelectedItem;

            // Any selection whose text is not the "ao" term maps to Controlled; with the two
            // entries added above, that can only be the "c" term.
            if (pumpControlName.Equals(GetTerm("ao")))
            {
                user.eZSetupHelper.SetFourTankPumpControlType(PumpControlType.AlwaysOn);
            }
            else
            {
                user.eZSetupHelper.SetFourTankPumpControlType(PumpControlType.Controlled);
            }
        }


        private void OnRampRateChanged(object sender, EventArgs args)
        {
            DynamicIntCell dynamicCell = (sender as DynamicIntCell);

            user.eZSetupHelper.SetFourTankRampRate(dynamicCell.Value);
        }

        protected override void OnNextButtonPressed()
        {
            Trace("Next pressed: " + user.eZSetupHelper.fourTankPumpControl + " : " + user.eZSetupHelper.fourTankRampRate);

            Navigation.PushAsync(new IndirectSettingsPage());
        }
    }
}

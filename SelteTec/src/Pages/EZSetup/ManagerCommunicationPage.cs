/*
 * Builds the manager communication step of the EZ setup flow: four address steppers, a
 * failsafe-mode picker and a failsafe setpoint cell. The steppers start from values already held
 * in user.eZSetupHelper. The failsafe mode and setpoint, by contrast, are reset to fixed defaults
 * each time the page is built. Every control handler writes its new value into the helper, and the
 * picker also shows or hides the setpoint cell. Next logs the collected values and opens the
 * client address page.
 */
using System;
using System.Collections.Generic;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Cells;
using SelteTec.UI.Factories.IncDec;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class ManagerCommunicationPage : EZSetupBasePage
    {
        /// <summary>
        /// Kept as a field so the failsafe picker handler can toggle the cell's visibility after
        /// the page is built.
        /// </summary>
        private StackLayout setpointCell;

        public ManagerCommunicationPage() : base("Manager Communication")
        {
            SetPageID("ez_1111", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);

            ConfigureWithBaseJson(json);

            // Address
            int address = user.eZSetupHelper.unitAddress;
            int min = user.eZSetupHelper.minimumAddress;
            int max = user.eZSetupHelper.maximumAddress;
            int ssdaddress = user.eZSetupHelper.ssdAddress;
            // All four steppers share the fixed range 1 to 16; the helper values are only their
            // starting points.
            int minAddress = 1;
            int maxAddress = 16;

            StackLayout addressCell = CellFactory.IncDecCell(GetTerm("ua"), minAddress, maxAddress, address, OnAddressChanged);
            StackLayout minCell = CellFactory.IncDecCell(GetTerm("mina"), minAddress, maxAddress, min, OnMinChanged);
            StackLayout maxCell = CellFactory.IncDecCell(GetTerm("maxa"), minAddress, maxAddress, max, OnMaxChanged);
            StackLayout ssdCell = CellFactory.IncDecCell(GetTerm("ssda"), minAddress, maxAddress, ssdaddress, OnSSDChanged);
            
            Dictionary<string, int> selectionsTitleIDDictionary = new Dictionary<string, int>();
            selectionsTitleIDDictionary.Add(GetTerm("csp"), 1);
            selectionsTitleIDDictionary.Add(GetTerm("sd"), 2);
            // Initial index 0 selects the first entry, the "csp" term, which matches the
            // ConstantSetpoint mode stored below. The IDs 1 and 2 are not read back, because the
            // handler compares text.
            StackLayout failsafeOptionSelection = CellFactory.PickerCell(GetTerm("pfsm"), selectionsTitleIDDictionary, 0, OnFailsafeOptionSelected);

            // Fixed range 0 to 190 with a start of 100. The same 100 is written to the helper
            // below, so the cell and the helper agree until the user edits the cell.
            JsonControlListTemperature fsTemp = new JsonControlListTemperature
            {
                t = GetTerm("sp"),
                min = 0,
                max = 190,
                v = 100
            };
            setpointCell = CellFactory.DynamicTemperatureEntryCell(fsTemp, OnSetpointChanged);


            StackLayout contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            contentStack.Children.Add(addressCell);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(minCell);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(maxCell);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(ssdCell);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(failsafeOptionSelection);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(setpointCell);

            DrawMainContent(json, contentStack);

            ShowNextButton(true);

            // Reset the failsafe settings to match the controls' initial state, overwriting
            // whatever the helper held before this page was built.
            user.eZSetupHelper.SetFailsafeModeType(FailsafeModeType.ConstantSetpoint);
            user.eZSetupHelper.SetFailsafeSetpont(100);
        }

        private void OnAddressChanged(object sender, EventArgs args)
        {
            int val = GetIncDecValue(sender);

            user.eZSetupHelper.SetUnitAddress(val);
        }

        private void OnMinChanged(object sender, EventArgs args)
        {
            int val = GetIncDecValue(sender);

            user.eZSetupHelper.SetMinimumAddress(val);
        }

        private void OnMaxChanged(object sender, EventArgs args)
        {
            int val = GetIncDecValue(sender);

            user.eZSetupHelper.SetMaximumAddress(val);
        }

        private void OnSSDChanged(object sender, EventArgs args)
        {
            int val = GetIncDecValue(sender);

            user.eZSetupHelper.SetSSDAddress(val);
        }

        /// <summary>
        /// Shared by the four stepper handlers. The sender is the IncDecView that changed, and its
        /// Value is cast to int before it is stored.
        /// </summary>
        private int GetIncDecValue(object sender)
        {
            IncDecView incDec = sender as IncDecView;

            return (int)incDec.Value;
        }
        
        private void OnFailsafeOptionSelected(object sender, EventArgs args)
        {
            Trace("Sender: " + sender);

            Picker p = (sender as Picker);

            Trace("selected; " + p.SelectedIndex + " : " + p.SelectedItem);

            // Constant setpoint needs a temperature, so the setpoint cell is shown. Any other
            // choice selects Shutdown and hides the cell. Hiding the cell does not clear the
            // stored failsafe setpoint.
            if (((string)p.SelectedItem).Equals(GetTerm("csp")))
            {
                user.eZSetupHelper.SetFailsafeModeType(FailsafeModeType.ConstantSetpoint);

                setpointCell.IsVisible = true;
            }
            else
            {
                user.eZSetupHelper.SetFailsafeModeType(FailsafeModeType.Shutdown);

                setpointCell.IsVisible = false;
            }
        }
        
        private void OnSetpointChanged(object sender, EventArgs args)
        {
            DynamicIntCell dynamicCell = (sender as DynamicIntCell);

            user.eZSetupHelper.SetFailsafeSetpont(dynamicCell.Value);
        }


        protected override void OnNextButtonPressed()
        {
            Trace("Next pressed: " + user.eZSetupHelper.unitAddress + " : " + user.eZSetupHelper.minimumAddress + " : " + user.eZSetupHelper.maximumAddress + " : " + user.eZSetupHelper.ssdAddress);
            Trace("More        : " + user.eZSetupHelper.failsafeModeType + " : " + user.eZSetupHelper.failsafeSetpoint);

            // Only logs and navigates, since the helper already holds every value written by the
            // handlers.
            Navigation.PushAsync(new ClientAddressPage());
        }
    }
}

/*
 * Collects the domestic hot water constant setpoint with a large numeric entry bounded by the JSON
 * min and max and starting at the JSON default. The default is written into the helper right after
 * drawing, so pressing Next without touching the control still stores a setpoint. Each change then
 * overwrites it. Next follows the same order of routes as the analog input page: the
 * other-operation page, then DHW priority, then saving to the unit.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.LargeNumericEntry;
using SelteTec.Data.JsonObjects.EZSetup;

namespace SelteTec.Pages.EZSetup
{
    public class DHWConstantSetpointPage : EZSetupBasePage
    {
        public DHWConstantSetpointPage() : base("Domestic Hot Water Constant Setpoint")
        {
            SetPageID("ez_321");
        }

        //
        //  JSON Handling
        //
        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupConstantSetpointPage json = JsonConvert.DeserializeObject<JsonEZSetupConstantSetpointPage>(jsonString);
            ConfigureWithBaseJson(json);

            // Create and set up the control
            LargeNumericEntryView entryView = new LargeNumericEntryView();
            // Passes the minimum, maximum and default from the JSON, with the label taken from the
            // "ts" term.
            entryView.SetValuesAndDraw(json.min, json.max, json.dv, null, null, GetTerm("ts"));
            entryView.VerticalOptions = LayoutOptions.CenterAndExpand;
            entryView.ValueChanged += OnTemperatureValueChanged;

            StackLayout topStack = new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand};
            topStack.Children.Add(entryView);

            DrawMainContent(json, topStack);

			// Runs on every payload, so reloading the page resets the stored setpoint to the JSON
			// default and drops any earlier edit.
			user.eZSetupHelper.SetDHWConstantSetpoint(json.dv);

            ShowNextButton(true);
        }

        void OnTemperatureValueChanged(object sender, System.EventArgs args)
        {
            LargeNumericEntryView view = sender as LargeNumericEntryView;
            // The cast truncates, so an entry value of 120.7 is stored as 120.
            user.eZSetupHelper.SetDHWConstantSetpoint((int)view.Value);
        }

        //
        // Next Button
        //
        protected override void OnNextButtonPressed()
        {
            int setpoint = user.eZSetupHelper.dhwConstantSetpoint;
            Trace("setpoint: " + setpoint);

            // we call next on the other operation page unless it is the logic
            if (user.eZSetupHelper.OtherSelected())
            {
                Navigation.PushAsync(new OtherOperationModePage());
                return;
            }

            // Reached only when "other" is not selected.
            if (ShouldShowDHWPriorityScreens())
            {
                Navigation.PushAsync(new DHWPriorityPage());
                return;
            }

            SaveEZConfigDataToUnit();
        }
    }
}

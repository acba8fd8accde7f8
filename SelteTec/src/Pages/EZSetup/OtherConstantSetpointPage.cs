/*
 * Builds the constant setpoint step for the "other" application. It shows one large numeric entry
 * whose min, max and default come from the page JSON, titled with the "ts" term. Changes go into
 * user.eZSetupHelper, which is seeded with the JSON default so Next works without an edit. Next
 * opens the DHW priority page when ShouldShowDHWPriorityScreens allows, and otherwise saves the
 * configuration to the unit.
 */
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.UI.Factories.LargeNumericEntry;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class OtherConstantSetpointPage : EZSetupBasePage
    {
        public OtherConstantSetpointPage() : base("Space Heating Constant Setpoint")
        {
            SetPageID("ez_331", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupConstantSetpointPage json = JsonConvert.DeserializeObject<JsonEZSetupConstantSetpointPage>(jsonString);
            ConfigureWithBaseJson(json);

            LargeNumericEntryView largeNumericView = new LargeNumericEntryView();
            largeNumericView.SetValuesAndDraw(json.min, json.max, json.dv, null, null, GetTerm("ts"));
            largeNumericView.VerticalOptions = LayoutOptions.CenterAndExpand;
            largeNumericView.ValueChanged += OnTemperatureValueChanged;

            StackLayout contentStack = new StackLayout();
            contentStack.Children.Add(largeNumericView);
            contentStack.VerticalOptions = LayoutOptions.CenterAndExpand;

            DrawMainContent(json, contentStack);

            // Matches the helper to the entry's initial json.dv value.
            user.eZSetupHelper.SetOtherConstantSetpoint(json.dv);

            ShowNextButton(true);
        }

        private void OnTemperatureValueChanged(object sender, System.EventArgs args)
        {
            LargeNumericEntryView entryView = (sender as LargeNumericEntryView);
            // Value is cast to int before storing, because the helper's otherConstantSetpoint is
            // read back as an int on Next.
            int temperature = (int)entryView.Value;

            user.eZSetupHelper.SetOtherConstantSetpoint(temperature);
        }


        protected override void OnNextButtonPressed()
        {
            int setpoint = user.eZSetupHelper.otherConstantSetpoint;
            Trace("setpoint: " + setpoint);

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

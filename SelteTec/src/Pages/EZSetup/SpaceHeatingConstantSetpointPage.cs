/*
 * Lets the user set a constant space heating setpoint with a large numeric entry bounded by the
 * JSON min and max. It keeps the value in the setup helper and on Next moves to DHW, to other, or
 * saves the configuration.
 */
using System;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.LargeNumericEntry;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class SpaceHeatingConstantSetpointPage : EZSetupBasePage
    {
        public SpaceHeatingConstantSetpointPage() : base("Space Heating Constant Setpoint")
        {
            SetPageID("ez_311", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupConstantSetpointPage pg = JsonConvert.DeserializeObject<JsonEZSetupConstantSetpointPage>(jsonString);
            ConfigureWithBaseJson(pg);

            LargeNumericEntryView tempView = new LargeNumericEntryView();
            tempView.SetValuesAndDraw(pg.min, pg.max, pg.dv, null, null, GetTerm("ts"));
            tempView.VerticalOptions = LayoutOptions.CenterAndExpand;
            tempView.ValueChanged += OnTemperatureValueChanged;

            var layout = new StackLayout { Children = { tempView }, VerticalOptions = LayoutOptions.CenterAndExpand };
            DrawMainContent(pg, layout);

            // Storing the JSON default right away and showing Next lets the user accept the
            // default without touching the control. Later edits overwrite it through
            // OnTemperatureValueChanged.
            user.eZSetupHelper.SetSpaceHeatingConstantSetpoint(pg.dv);
            ShowNextButton(true);
        }

        private void OnTemperatureValueChanged(object sender, EventArgs args)
        {
            LargeNumericEntryView view = (LargeNumericEntryView)sender;
            // The (int) cast drops any fraction from Value, truncating toward zero, so 71.8 would
            // be stored as 71.
            int value = (int)view.Value;
            user.eZSetupHelper.SetSpaceHeatingConstantSetpoint(value);
        }

        protected override void OnNextButtonPressed()
        {
            int setpoint = user.eZSetupHelper.spaceHeatingConstantSetpoint;
            Trace("setpoint: " + setpoint);
            // Same branch order as the other space heating endings: DHW first, then other, else
            // the collected data is saved to the unit.
            if (user.eZSetupHelper.DomesticHotWaterSelected())
            {
                Navigation.PushAsync(new DHWOperationModePage());
            }
            else if (user.eZSetupHelper.OtherSelected())
            {
                Navigation.PushAsync(new OtherOperationModePage());
            }
            else
            {
                SaveEZConfigDataToUnit();
            }
        }
    }
}

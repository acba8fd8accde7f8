/*
 * Builds the indirect settings step of the EZ setup flow. It shows two percentage entry cells, one
 * for ramp rate and one for setpoint offset, each taking its min, max and default from the page
 * JSON. The handlers write each change into user.eZSetupHelper, and the defaults are written there
 * once the content is drawn, so Next works without any edits. Next ends this branch of the flow by
 * saving the collected EZ configuration to the unit instead of opening another page.
 */
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Cells;
using SelteTec.UI.Factories.LargeNumericEntry;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class IndirectSettingsPage : EZSetupBasePage
    {
        public IndirectSettingsPage() : base("Indirect Settings Page")
        {
            SetPageID("ez_4111", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonIndirectSettingsPage json = JsonConvert.DeserializeObject<JsonIndirectSettingsPage>(jsonString);
            ConfigureWithBaseJson(json);

            // Ramp Rate Percentage Cell
            JsonControlListPercentage rrPercentage = new JsonControlListPercentage
            {
                min = json.srrmin,
                max = json.srrmax,
                v = json.srrdv,
                t = GetTerm("srr")
            };
            StackLayout rampRatePercentageCell = CellFactory.DynamicPercentageEntryCell(rrPercentage, OnRampRateChanged);

            // Setpoint offset percentage cell
            JsonControlListPercentage soPercentage = new JsonControlListPercentage
            {
                min = json.somin,
                max = json.somax,
                v = json.sodv,
                t = GetTerm("dhwso")
            };
            StackLayout setpointOffsetPercentageCell = CellFactory.DynamicPercentageEntryCell(soPercentage, OnSetpointOffsetChanged);


            StackLayout contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            contentStack.Children.Add(rampRatePercentageCell);
            contentStack.Children.Add(CellFactory.CellDivider(false));
            contentStack.Children.Add(setpointOffsetPercentageCell);

            DrawMainContent(json, contentStack);

            // Store the JSON defaults so the helper matches the cells' starting values even if
            // neither cell is edited.
            user.eZSetupHelper.SetIndirectRampRate(json.srrdv);
            user.eZSetupHelper.SetIndirectSetpointOffset(json.sodv);

            ShowNextButton(true);
        }

        private void OnRampRateChanged(object sender, System.EventArgs args)
        {
            // The sender is the cell built from rrPercentage, and its Value goes to the helper as
            // the new indirect ramp rate.
            DynamicIntCell dynamicCell = (sender as DynamicIntCell);

            user.eZSetupHelper.SetIndirectRampRate(dynamicCell.Value);
        }

        private void OnSetpointOffsetChanged(object sender, System.EventArgs args)
        {
            DynamicIntCell dynamicCell = (sender as DynamicIntCell);

            user.eZSetupHelper.SetIndirectSetpointOffset(dynamicCell.Value);
        }

        /// <summary>
        /// Logs both stored values, then sends the whole EZ configuration to the unit; this page
        /// pushes no further page.
        /// </summary>
        protected override void OnNextButtonPressed()
        {
            Trace("Next pressed: " + user.eZSetupHelper.indirectRampRate + " : " + user.eZSetupHelper.indirectSetpointOffset);

            SaveEZConfigDataToUnit();
        }
    }
}

/*
 * Offers the space heating operation modes, stores the chosen OperationModeType in the setup
 * helper, and on Next opens the page for that mode. The four targets are constant setpoint, remote
 * setpoint signal type, the outdoor air reset chart and remote fire rate signal type. The list
 * depends on earlier choices read from the helper, so configType and unitMode must already be set
 * by the configuration pages.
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
    public class SpaceHeatingOperationModePage : EZSetupBasePage
    {
        public SpaceHeatingOperationModePage() : base("Space Heating Operation Mode")
        {
            SetPageID("ez_31", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage pg = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(pg);

            IList<RadioSelectionListItem> detailRadioItems = new List<RadioSelectionListItem>();
            RadioSelectionListItem item = new RadioSelectionListItem { Title = GetTerm("csp"), ID = (int)OperationModeType.ConstantSetpoint};
            detailRadioItems.Add(item);

            item = new RadioSelectionListItem { Title = GetTerm("rsp"), ID = (int)OperationModeType.RemoteSetpoint};
            detailRadioItems.Add(item);

            item = new RadioSelectionListItem { Title = GetTerm("oatr"), ID = (int)OperationModeType.OutdoorAirTemperatureReset};
            detailRadioItems.Add(item);

            // Remote fire rate is offered only for a stand-alone unit or a multi-unit client; a
            // multi-unit manager sees just the first three modes.
            if (user.eZSetupHelper.configType == ConfigType.StandAlone || user.eZSetupHelper.unitMode == UnitModeType.Client) {
                item = new RadioSelectionListItem { Title = GetTerm("rfr"), ID = (int)OperationModeType.RemoteFireRate };
                detailRadioItems.Add(item);
            }

            Label instructionalText = LabelFactory.TopHeaderInstructionalText(GetTerm("shom"));
            RadioSelectionListView itemListView = GetItemListView(detailRadioItems, false, false, -1);

            StackLayout holderLayout = new StackLayout { Children = { instructionalText, itemListView } };
            DrawMainContent(pg, holderLayout);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            // Row IDs come from OperationModeType, so the cast restores the enum directly; Next is
            // shown once a row is picked.
            OperationModeType operationModeType = (OperationModeType)selectedItemID;
            user.eZSetupHelper.SetSpaceHeatingOperationMode(operationModeType);
            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            // The mode is read back from the helper rather than from the list. A value matching
            // none of the four branches pushes no page.
            OperationModeType selectedOperationModeType = user.eZSetupHelper.spaceHeatingOperationMode;
            Trace("Mode: " + selectedOperationModeType);
            if (selectedOperationModeType == OperationModeType.ConstantSetpoint)
            {
                Navigation.PushAsync(new SpaceHeatingConstantSetpointPage());
            }
            else if (selectedOperationModeType == OperationModeType.RemoteSetpoint)
            {
                Navigation.PushAsync(new SpaceHeatingSignalTypePage());
            }
            else if (selectedOperationModeType == OperationModeType.OutdoorAirTemperatureReset)
            {
                Navigation.PushAsync(new SpaceHeatingOutdoorResetPage());
            }
            else if (selectedOperationModeType == OperationModeType.RemoteFireRate)
            {
                Navigation.PushAsync(new SpaceHeatingRFRSignalTypePage());
            }
        }
    }
}

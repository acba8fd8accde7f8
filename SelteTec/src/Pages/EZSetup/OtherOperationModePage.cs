/*
 * Asks how the "other" application is operated, offering two radio items, and routes the EZ setup
 * flow on the answer. No selectedItemID is passed to the list view. Selecting an item stores it in
 * user.eZSetupHelper and only then reveals the Next button. Next opens the constant setpoint page
 * or the signal type page, depending on the stored mode.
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
    public class OtherOperationModePage : EZSetupBasePage
    {
        public OtherOperationModePage() : base("Other Operation Mode")
        {
            SetPageID("ez_33", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(json);

            // setpoint selection stuff
            IList<RadioSelectionListItem> items = new List<RadioSelectionListItem>();
            items.Add(new RadioSelectionListItem { Title = GetTerm("csp"), ID = 1 });
            items.Add(new RadioSelectionListItem { Title = GetTerm("rsp"), ID = 2 });


            Label topHeader = LabelFactory.TopHeaderInstructionalText(GetTerm("oom"));
            RadioSelectionListView listView = GetItemListView(items);


            StackLayout contentStack = new StackLayout();
            contentStack.Children.Add(topHeader);
            contentStack.Children.Add(listView);

            DrawMainContent(json, contentStack);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
            // The radio ID is cast straight to the enum, so item IDs 1 and 2 must equal the values
            // of the operation modes they stand for.
            OperationModeType operationMode = (OperationModeType)selectedItemID;

            user.eZSetupHelper.SetOtherOperationMode(operationMode);

            ShowNextButton(true);
        }

        protected override void OnNextButtonPressed()
        {
            OperationModeType operationMode = user.eZSetupHelper.otherOperationMode;

            Trace("Mode: " + operationMode);

            // A stored mode other than these two pushes no page, so Next then does nothing.
            if (operationMode == OperationModeType.ConstantSetpoint)
            {
                Navigation.PushAsync(new OtherConstantSetpointPage());
            }
            else if (operationMode == OperationModeType.RemoteSetpoint)
            {
                Navigation.PushAsync(new OtherSignalTypePage());
            }
        }
    }
}

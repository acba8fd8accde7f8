/*
 * Offers a two-item choice between constant and remote setpoint for domestic hot water. The chosen
 * item's ID is cast straight to OperationModeType and stored in the setup helper, and only then is
 * Next shown. Next reads the stored mode and opens either the constant setpoint page or the signal
 * type page.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.RadioSelection;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Contracts.EZSetup;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.EZSetup
{
    public class DHWOperationModePage : EZSetupBasePage
    {
        public DHWOperationModePage() : base("Domestic Hot Water Operation Mode")
        {
            SetPageID("ez_32");
        }

        //
        //  JSON Handling
        //
        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(json);

            IList<RadioSelectionListItem> localList = new List<RadioSelectionListItem>();
			// OnItemSelected casts the ID directly to OperationModeType, so each ID is the enum
			// value stored for that choice.
			localList.Add(new RadioSelectionListItem() {Title = GetTerm("csp"), ID = 1});
			localList.Add(new RadioSelectionListItem() {Title = GetTerm("rsp"), ID = 2});


            Label infoLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("dhwom"));
			RadioSelectionListView listView = GetItemListView(localList, false, false);

            StackLayout topStack = new StackLayout
            {
                Children = {
                    infoLabel,
                    listView
                }
            };

            DrawMainContent(json, topStack);
        }

        protected override void OnItemSelected(int selectedItemID)
        {
			OperationModeType selectedMode = (OperationModeType)selectedItemID;
			user.eZSetupHelper.SetDHWOperationMode(selectedMode);

            // Next appears only after a selection, so the mode read on Next has been set on this
            // visit.
            ShowNextButton(true);
        }

        //
        //  Next Button
        //
        protected override void OnNextButtonPressed()
        {
            OperationModeType setMode = user.eZSetupHelper.dhwOperationMode;
            Trace("Mode: " + setMode);

            // Any mode other than these two leaves Next doing nothing.
            if(setMode == OperationModeType.ConstantSetpoint) 
            {
                Navigation.PushAsync(new DHWConstantSetpointPage());
            }
            else if(setMode == OperationModeType.RemoteSetpoint)
            {
                Navigation.PushAsync(new DHWSignalTypePage());   
            }
        }
    }
}

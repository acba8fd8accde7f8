/*
 * An EZ setup step that shows a warning icon with instructional text and keeps the identify
 * control ID from the JSON. OnIdentifyButtonPressed sends that ID to the unit as a control
 * command. Next moves on to LoadConfigurationPage.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.EZSetup
{
    public class ClientAddressPage : EZSetupBasePage
    {
        /// <summary>
        /// Replaced on every payload from json.icid, and null until the first payload arrives.
        /// </summary>
        string identifyControlID;

        public ClientAddressPage() : base("Client Address")
        {
            SetPageID("ez_11111");
        }

        //
        //  JSON Handling
        //
        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonClientAddressPage json = JsonConvert.DeserializeObject<JsonClientAddressPage>(jsonString);
            ConfigureWithBaseJson(json);

            identifyControlID = json.icid;

			Image icon = ImageFactory.WarningMessageIcon();
            // The text comes from the term keyed "in" in the page's JSON terms.
            Label infoLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("in"));
            infoLabel.HorizontalTextAlignment = TextAlignment.Start;
            infoLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

			StackLayout stack = new StackLayout();
            stack.VerticalOptions = LayoutOptions.CenterAndExpand;
            stack.Children.Add(icon);
            stack.Children.Add(infoLabel);

            DrawMainContent(json, stack);

			// Next is shown straight away because this page has no input to check.
			ShowNextButton(true);
        }

        void OnIdentifyButtonPressed(object sender, EventArgs args)
        {
            user.SendJsonControlCommand(identifyControlID, null, false);
        }

        //
        // Next
        //
        protected override void OnNextButtonPressed()
        {
            Navigation.PushAsync(new LoadConfigurationPage());
        }
    }
}

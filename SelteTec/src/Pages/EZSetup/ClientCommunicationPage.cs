/*
 * Lets the user choose a unit address from 1 to 16 with an increment/decrement control. The
 * starting value is read from the setup helper, so returning to the page shows the address chosen
 * before. Every change is written back to the helper at once, and Next only logs that value and
 * moves on to LoadConfigurationPage.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Data;

namespace SelteTec.Pages.EZSetup
{
    public class ClientCommunicationPage : EZSetupBasePage
    {
        public ClientCommunicationPage() : base("Client Communication")
        {
            SetPageID("ez_112");
        }

        //
        //  JSON Handling
        //
        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage json = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(json);

            int unitAddress = user.eZSetupHelper.unitAddress;
            // The bounds are 1 and 16, and the initial value is the helper's current unitAddress.
            StackLayout topStack = CellFactory.IncDecCell(GetTerm("sua"), 1, 16,
                                                          unitAddress,               // value
                                                          OnIncDecChanged, true, null);
            topStack.VerticalOptions = LayoutOptions.CenterAndExpand;

			StackLayout stack = new StackLayout();
            stack.VerticalOptions = LayoutOptions.FillAndExpand;
			stack.Children.Add(topStack);

            DrawMainContent(json, stack);

            ShowNextButton(true);
        }

        void OnIncDecChanged(object sender, EventArgs args)
        {
            IncDecView view = sender as IncDecView;
            // Value is a double. The int cast below truncates it, so 3.0 is stored as 3.
            double value = view.Value;
            user.eZSetupHelper.SetUnitAddress((int)value);
        }

        //
        //  Next Button
        //
        protected override void OnNextButtonPressed()
        {
            Trace("Next pressed: " + user.eZSetupHelper.unitAddress);
            Navigation.PushAsync(new LoadConfigurationPage());
        }
    }
}

/*
 * Shows a question with two bottom buttons on the load-configuration step of the EZ setup flow and
 * branches on the answer. Yes opens the profile selection page and no opens the application
 * selection page. Nothing is written to user.eZSetupHelper here, and no Next button is shown, so
 * the two buttons are the only way forward.
 */
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class LoadConfigurationPage : EZSetupBasePage
    {
        public LoadConfigurationPage() : base("Load Configuration")
        {
            SetPageID("ez_2", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonClientAddressPage json = JsonConvert.DeserializeObject<JsonClientAddressPage>(jsonString);
            ConfigureWithBaseJson(json);

            // Ask the question and the buttons
            Label instruction = LabelFactory.TopHeaderInstructionalText(GetTerm("in"));
            // Center the instruction text and let the label expand so it fills the free space
            // above the buttons, which are pinned to the end of the stack.
            instruction.VerticalTextAlignment = TextAlignment.Center;
            instruction.VerticalOptions = LayoutOptions.FillAndExpand;

            AEBottomButton yesButton = ButtonFactory.BottomButton(GetTerm("yb"), OnYesButtonPressed);
            yesButton.VerticalOptions = LayoutOptions.End;
            // The 100-unit top margin on the yes button keeps a gap between the question and the
            // button pair.
            yesButton.Margin = new Thickness(20, 100, 20, 10);

            AEBottomButton noButton = ButtonFactory.BottomButton(GetTerm("nb"), OnNoButtonPressed);
            noButton.VerticalOptions = LayoutOptions.End;

            StackLayout contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            contentStack.Children.Add(instruction);
            contentStack.Children.Add(yesButton);
            contentStack.Children.Add(noButton);
            
            DrawMainContent(json, contentStack);
        }

        private void OnYesButtonPressed(object sender, System.EventArgs args)
        {
            Navigation.PushAsync(new SelectProfilePage());
        }

        private void OnNoButtonPressed(object sender, System.EventArgs args)
        {
            Navigation.PushAsync(new SelectApplicationsPage());
        }
    }
}

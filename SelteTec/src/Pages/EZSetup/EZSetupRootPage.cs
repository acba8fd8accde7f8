/*
 * Entry screen of EZ Setup. When its JSON arrives, it builds a column of messages above a proceed
 * button. Pressing the button opens a confirmation alert, and if the user accepts,
 * `SelectConfigurationDynamicPage` is shown modally through `RootPage.Instance`. The page is also
 * set to refresh whenever it reappears.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Dynamic;
using SelteTec.Styles;
using SelteTec.UI;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class EZSetupRootPage : BasePage
    {
        public EZSetupRootPage() : base("EZ Setup Root Page")
        {
            refreshPageOnReappearing = true;
            SetPageID("ez_0", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonConfigurationSummaryPage page = JsonConvert.DeserializeObject<JsonConfigurationSummaryPage>(jsonString);
            ConfigureWithBaseJson(page);

            // `ConfigureWithBaseJson` always runs, but the content is built only once the initial
            // data has been received.
            if (!receivedInitialData)
            {
                return;
            }
            Content = GetMainScrollViewWithJson(page, MainStack(), OnProceedButtonPressed);
        }

        private StackLayout MainStack()
        {
            // Stays null unless the "dt" term exists; the "sd" text is added only inside that
            // branch, so "sd" on its own is never shown.
            Label lastMessages = null;
            if (HasTerm("dt"))
            {
                lastMessages = LabelFactory.GetLabel(GetTerm("dt"), 18, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                lastMessages.HorizontalOptions = LayoutOptions.Center;
                lastMessages.HorizontalTextAlignment = TextAlignment.Center;
                if (HasTerm("sd"))
                {
                    lastMessages.Text += "\n" + GetTerm("sd");
                }
            }

            Label topMessage = LabelFactory.GetLabel(GetTerm("sdt"), 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            Label bottomMessage = LabelFactory.GetLabel(GetTerm("qt"), 18, Colors.textBlack, CustomFont.Helvetica_55_Roman);
            bottomMessage.HorizontalOptions = LayoutOptions.Center;
            bottomMessage.HorizontalTextAlignment = TextAlignment.Center;
            // `EndAndExpand` inside the `FillAndExpand` stack pushes this message to the bottom of
            // the available space.
            bottomMessage.VerticalOptions = LayoutOptions.EndAndExpand;

            StackLayout labels = new StackLayout
            {
                Padding = new Thickness(20, 40, 20, 20),
                Spacing = 35,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            if (lastMessages != null) {
                labels.Children.Add(lastMessages);
            }
            labels.Children.Add(topMessage);
            labels.Children.Add(bottomMessage);

            return labels;
        }

        private void OnProceedButtonPressed(object sender, System.EventArgs args)
        {
            DisplayConfigAlert();
        }

        private async void DisplayConfigAlert()
        {
            // `DisplayAlert` returns true when the user taps the accept button ("at" term) and
            // false for cancel ("ct" term).
            bool proceed = await DisplayAlert(GetTerm("avt"), GetTerm("avm"), GetTerm("at"), GetTerm("ct"));
            if (proceed)
            {
                SelectConfigurationDynamicPage page = new SelectConfigurationDynamicPage();
                RootPage.Instance.DisplayModalPage(page, true);
            }
        }

    }
}

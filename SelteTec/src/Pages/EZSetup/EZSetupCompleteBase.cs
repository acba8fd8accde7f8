/*
 * Base for setup-completion pages. It hides the back button and, when JSON arrives, shows a
 * success icon with a title and a message. Subclasses override SetTitleAndMessage to fill those
 * fields before they are read. Next dismisses the modal page.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.Data.JsonObjects;

namespace SelteTec.Pages.EZSetup
{
    public class EZSetupCompleteBase : EZSetupBasePage
    {
        protected string title;
        protected string message;

		public EZSetupCompleteBase(string pageName) : base(pageName) {
            NavigationPage.SetHasBackButton(this, false);
        }

        //
        //  JSON Handling
        //
        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonDataListPage json = JsonConvert.DeserializeObject<JsonDataListPage>(jsonString);
            ConfigureWithBaseJson(json);

            // Must run before the stack is built, since title and message are read right after.
            // The default only logs, leaving both null.
            SetTitleAndMessage();
            StackLayout topStack = MessagePageTitleAndMessageStack(ImageFactory.SuccessMessageIcon(), 
                                                                          title, message);
            DrawMainContent(json, topStack);

            ShowNextButton(true);
        }

        protected virtual void SetTitleAndMessage()
        {
            Trace("Override 'SetTitleAndMessage'");
        }

        //
        //  Next Button
        //
        protected override async void OnNextButtonPressed()
        {
            // Pops the top modal page instead of pushing a next step, which ends the setup flow
            // from this page.
            await Navigation.PopModalAsync();
        }
    }
}

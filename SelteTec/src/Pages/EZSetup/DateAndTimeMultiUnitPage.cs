/*
 * The date-and-time step on the multi-unit path: the base class handles the entry, and Next opens
 * ManagerCommunicationPage.
 */
using SelteTec.Pages.EZSetup.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup {
    public class DateAndTimeMultiUnitPage : SetDateAndTimeBasePage {
        
        public DateAndTimeMultiUnitPage() : base("Set Date and Time Page") {
            SetPageID("ez_111");
        }

        //
        // Next Button
        //
        protected override void OnNextButtonPressed()
        {
            Navigation.PushAsync(new ManagerCommunicationPage());
        }
    }
}

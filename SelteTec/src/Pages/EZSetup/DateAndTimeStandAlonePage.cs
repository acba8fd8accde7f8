/*
 * The date-and-time step on the stand-alone path: Next logs the date and time strings held by the
 * helper, then opens LoadConfigurationPage.
 */
using SelteTec.Pages.EZSetup.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class DateAndTimeStandAlonePage : SetDateAndTimeBasePage
    {
        public DateAndTimeStandAlonePage() : base("Set Date and Time Page")
        {
            SetPageID("ez_12");
        }

        //
        // Next Button
        //
        protected override void OnNextButtonPressed()
        {
            Trace("go to next page: " + user.eZSetupHelper.dateString + " : " + user.eZSetupHelper.timeString);
            Navigation.PushAsync(new LoadConfigurationPage());
        }
    }
}

/*
 * Base for EZSetup steps that set the unit's date and time. Each payload applies the base settings
 * and sends the phone's current date and time to the setup helper. It then builds date and time
 * picker cells filled with those same strings and shows the Next button. Later picker changes go
 * through the same two helper calls. Subclasses supply only the page name.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup.Base
{
    public class SetDateAndTimeBasePage : EZSetupBasePage
    {
        public SetDateAndTimeBasePage(string pageName) : base(pageName)
        {

        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupBasePage page = JsonConvert.DeserializeObject<JsonEZSetupBasePage>(jsonString);
            ConfigureWithBaseJson(page);

            // Both values are sent to the unit before the pickers exist, so moving on without
            // touching them still sets the unit clock. It uses the phone's local time, e.g. 14:05
            // on 03/07/2025 sends "03/07/2025" and "14:05", whatever the phone's culture.
            DateTime now = DateTime.Now;
            string currentDate = now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            string currentTime = now.ToString("HH:mm", CultureInfo.InvariantCulture);
            SetUnitDate(currentDate);
            SetUnitTime(currentTime);

            // The pickers start from the strings just sent, so what is shown matches what the unit
            // holds until the user edits it.
            StackLayout dateCell = CellFactory.DatePickerCell(GetTerm("d"), currentDate, OnDateEntered);
            StackLayout timeCell = CellFactory.TimePickerCell(GetTerm("t"), currentTime, OnTimeEntered);

            StackLayout mainStack = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    dateCell,
                    CellFactory.CellDivider(),
                    timeCell,
                    CellFactory.CellDivider()
                }
            };

            // DrawMainContent places the cells, and ShowNextButton then makes moving on possible
            // right away.
            DrawMainContent(page, mainStack);
            ShowNextButton(true);
        }

        protected void OnDateEntered(object sender, EventArgs args)
        {
            // Sent as MM/dd/yyyy, as on load, whatever the phone's culture.
            string dateString = (sender as DatePicker).Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            SetUnitDate(dateString);
        }

        protected void OnTimeEntered(object sender, EventArgs args)
        {
            // TimeSpan.ToString gives hh:mm:ss. For example, 09:30:00 splits into "09", "30" and
            // "00", and only "09:30" is sent, matching the HH:mm form used on load.
            string timeString = (sender as TimePicker).Time.ToString();
            string[] timeBits = timeString.Split(':');
            timeString = timeBits[0] + ":" + timeBits[1];

            SetUnitTime(timeString);
        }

        /// <summary>
        /// Both setters pass the string straight to user.eZSetupHelper, which holds the values for
        /// the setup flow.
        /// </summary>
        private void SetUnitDate(string dateString)
        {
            user.eZSetupHelper.SetUnitDate(dateString);
        }

        private void SetUnitTime(string timeString)
        {
            user.eZSetupHelper.SetUnitTime(timeString);
        }
    }
}

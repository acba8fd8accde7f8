/*
 * Time picker cell that sends the chosen time as hours and minutes. It sends only when the result
 * differs from the last one seen.
 */
using System;
using SelteTec.Classes;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicTimePickerCell : DynamicCell
    {
        /// <summary>
        /// Null until the first selection, so the first event always sends.
        /// </summary>
        private string oldValue;

        public DynamicTimePickerCell() : base()
        {
            
        }

        #region UI Events

        public void OnPickerSelectedItem(object sender, EventArgs args)
        {
            TimePicker picker = sender as TimePicker;

            string timeString = picker.Time.ToString();
            string[] components = timeString.Split(':');
            // TimeSpan text such as "07:30:00" is cut down to "07:30".
            timeString = components[0] + ":" + components[1];

            if (timeString != this.oldValue)
            {
                this.SendControlCommand(timeString);
            }

            this.oldValue = timeString;
        }
        #endregion
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;
using SelteTec.Classes;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Contracts;
using SelteTec.UI.CustomRenderers;
using SelteTec.Styles;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicDatePickerCell : DynamicCell
    {
        public DynamicDatePickerCell() : base()
        {
            
        }

        /// <summary>
        /// Sends the picker's date as MM/dd/yyyy, whatever the phone's culture.
        /// </summary>
        public void OnPickerSelectedItem(object sender, EventArgs args)
        {
            DatePicker picker = sender as DatePicker;

            String dateString = picker.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

            this.SendControlCommand(dateString);
        }
    }
}

using System;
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
        /// Keeps only the date part of the picker's text, before the first space, then zero-pads it
        /// before sending.
        /// </summary>
        public void OnPickerSelectedItem(object sender, EventArgs args)
        {
            DatePicker picker = sender as DatePicker;

            // The result follows the current culture's date format.
            String dateString = picker.Date.ToString();
            dateString = dateString.Split(' ')[0];
            dateString = StringUtils.PadDateStringWithZeros(dateString);

            this.SendControlCommand(dateString);
        }
    }
}

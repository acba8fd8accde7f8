/*
 * Picker cell that converts a selection into an integer and sends it. It also pauses page
 * refreshing while the picker is focused and resumes it afterwards.
 */
using System;
using System.Collections.Generic;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicPickerCell : DynamicCell
    {
        public int Min { get; set; }
        public int Max { get; set; }

        public DynamicPickerCell() : base()
        {
            
        }
        
        #region UI Events

        public void OnPickerFocusStarted(object sender, EventArgs args)
        {
            this.OnFormElementFocused(this, null);
        }

        public void OnPickerFocusEnded(object sender, EventArgs args)
        {
            this.OnFormElementUnFocused(this, null);
        }

        public void OnPickerSelectedItem(object sender, EventArgs args)
        {
            ASPicker aePicker = sender as ASPicker;

            Dictionary<string, int> pickerOptions = aePicker.PickerItems;

            int value = -1;

            // The selected text is looked up in the picker's text-to-value map. Example: with
            // {"Low": 10, "High": 20}, picking "High" sends 20.
            if (pickerOptions.ContainsKey(aePicker.SelectedItem as string))
            {
                value = pickerOptions[aePicker.SelectedItem as string];
            }

            // A missing key, or a mapped value of -1, falls back to the position in the list; for
            // example, the third item sends 2.
            if (value == -1) // if item wasn't selected from the list/doesn't parse to Int value, pass the value by selected index
            {
                value = aePicker.SelectedIndex;
            }

            this.SendControlCommand(value);
        }
        #endregion
    }
}

/*
 * Picker that also holds a map from item text to an integer value. DynamicPickerCell reads that
 * map to turn a selection into the number it sends.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class ASPicker : Picker
    {
        public Dictionary<string, int> PickerItems {get; private set;}

        public ASPicker() : base()
        {
        }

        public void SetPickerItems(Dictionary<string, int> pickerItems)
        {
            this.PickerItems = pickerItems;
        }
    }
}

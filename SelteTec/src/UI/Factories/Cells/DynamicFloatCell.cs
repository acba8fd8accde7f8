/*
 * Decimal text entry, kept within limits while typing and formatted on completion. While typing,
 * text above Max is replaced by Max, and edits that add a second '.' or more than DecimalPlaces
 * decimals are undone. On completion the value is clamped to Min..Max, with unparsable text
 * becoming Min. The value is then formatted to DecimalPlaces and sent as a string, and the page
 * refresh paused on entry start is resumed.
 */
using System;
using SelteTec.Contracts;
using SelteTec.DRANEDOR.Utils;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicFloatCell : DynamicCell, IDynamicNumericCell
    {
        public float Min { get; set; }
        public float Max { get; set; }
        public int DecimalPlaces { get; set; }

        public DynamicFloatCell() : base()
        {
            this.HeightRequest = 38;
        }

        #region Events

        public void OnTextEntryStarted(object sender, EventArgs args)
        {
            this.OnFormElementFocused(this, null);
        }

        public void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = sender as Entry;
            string newValue = args.NewTextValue;

            try
            {
                // Unparsable text, such as an empty field or a lone "-", throws into the empty
                // catch, so the text is left as typed until completion.
                double value = Double.Parse(newValue);
                if (value > this.Max)
                {
                    entry.Text = this.Max.ToString();
                }
                else
                {
                    string[] components = newValue.Split('.');

                    if (components.Length > 2)
                    {
                        entry.Text = args.OldTextValue;
                    }
                    else if (components.Length == 2 && components[1].Length > this.DecimalPlaces)
                    {
                        entry.Text = args.OldTextValue;
                    }
                }
            }
            catch
            {
            }
        }

        public void OnTextEntryCompleted(object sender, EventArgs args)
        {            
            Entry entry = sender as Entry;

            string stringValue = entry.Text;

            try
            {
                double value = Double.Parse(stringValue);
                if (value > this.Max)
                {
                    stringValue = this.Max.ToString();
                }
                else if (value < this.Min)
                {
                    stringValue = this.Min.ToString();
                }
            }
            catch
            {
                // Empty or non-numeric text falls back to Min.
                stringValue = this.Min.ToString();
            }

            entry.Text = stringValue;
            // Example: Min 0, Max 10, DecimalPlaces 1 and text "12.3" become "10" in the entry,
            // and the formatted value of 10 to one decimal place is sent.
            string roundedString = StringUtils.FormattedFloat(Double.Parse(stringValue), this.DecimalPlaces);
            this.SendControlCommand(roundedString);

            this.OnFormElementUnFocused(this, null);
        }

        #endregion
    }
}

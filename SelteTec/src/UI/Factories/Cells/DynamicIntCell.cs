/*
 * Whole-number text entry. While typing, text above Max is replaced by Max and other numbers are
 * floored. On completion the text is clamped to Min..Max, with unparsable text becoming Min. The
 * result is stored in Value and sent only when ControlID is set. ValueChanged is then raised and
 * the paused page refresh resumed. This lets the cell serve either as a control or as a plain
 * number input that other code listens to.
 */
using System;
using SelteTec.Contracts;
using SelteTec.DRANEDOR.Utils;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicIntCell : DynamicCell, IDynamicNumericCell
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public int Value { get; private set; }

        public event EventHandler ValueChanged;

        public DynamicIntCell() : base()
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
                // Parses as a double so that decimal input can be floored. For example, "7.9"
                // becomes "7", and "150" with Max 100 becomes "100".
                double value = Double.Parse(newValue);
                if (value > this.Max)
                {
                    entry.Text = this.Max.ToString();
                }
                else
                {
                    entry.Text = Math.Floor(value).ToString();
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
                else
                {
                    stringValue = Math.Floor(value).ToString();
                }
            }
            catch
            {
                // Empty or non-numeric text falls back to Min. Example: Min 0 and text "abc" store
                // Value 0.
                stringValue = this.Min.ToString();
            }
            
            entry.Text = stringValue;

            // stringValue at this point is always Min, Max or a floored number, so it parses as an
            // int.
            this.Value = Int32.Parse(stringValue);
            
            if (this.ControlID != null)
            {
                this.SendControlCommand(this.Value);
            }

            // Raised on every completion, whether or not a command was sent.
            this.BroadcastValueChangedEvent();

            this.OnFormElementUnFocused(this, null);
        }

        #endregion
        
        #region Handlers

        private void BroadcastValueChangedEvent()
        {
            if (this.ValueChanged != null)
            {
                EventArgs args = new EventArgs();
                this.ValueChanged(this, args);
            }
        }

        #endregion
    }
}

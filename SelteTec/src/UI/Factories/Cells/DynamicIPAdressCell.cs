/*
 * IP address cell built on the string cell, limited to 15 characters. On completion the text is
 * sent only if it has the dotted form of four groups of 1–3 digits; otherwise an input alert is
 * shown and nothing is sent.
 */
using System;
using System.Text.RegularExpressions;
using SelteTec.Classes;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicIPAdressCell : DynamicStringCell
    {
        public DynamicIPAdressCell()
        {
            this.SetMaxChars(15);
        }

        #region Events

        public override void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = sender as Entry;

            this.CheckLengthOfTextInEntry(entry, args);

            string newValue = args.NewTextValue;
        }

        public override void OnTextEntryCompleted(object sender, EventArgs args)
        {
            Entry entry = sender as Entry;

            string stringValue = entry.Text;

            if (Regex.IsMatch(stringValue, "^[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}$"))
            {
                this.SendControlCommand(stringValue);
            }
            else
            {
                User user = User.Instance;
                user.DisplayInputAlert("Make sure the IP address you've entered is in the correct format.  Ex: 111.222.333.444");
            }
        }

        #endregion
    }
}

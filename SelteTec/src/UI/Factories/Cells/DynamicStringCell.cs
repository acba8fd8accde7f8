/*
 * Plain text entry cell. It rejects edits that exceed MaxChars and sends the text unchanged when
 * entry completes. SetMaxChars also sizes the cell to the character limit. Subclasses override the
 * two virtual handlers to add checks, as the IP address cell does.
 */
using System;
using SelteTec.DRANEDOR.Utils;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Cells
{
    public class DynamicStringCell : DynamicCell
    {
        /// <summary>
        /// Starts at 0, so until SetMaxChars is called any non-empty edit is undone by
        /// CheckLengthOfTextInEntry.
        /// </summary>
        public int MaxChars { get; set; }

        public DynamicStringCell() : base()
        {
            this.HeightRequest = 38;
        }

        #region Events

        public virtual void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = sender as Entry;
            this.CheckLengthOfTextInEntry(entry, args);
        }

        public virtual void OnTextEntryCompleted(object sender, EventArgs args)
        {
            Entry entry = sender as Entry;
            this.SendControlCommand(entry.Text);
        }

        #endregion

        #region Other Methods

        public void CheckLengthOfTextInEntry(Entry entry, TextChangedEventArgs args)
        {
            // Restores the previous text instead of trimming. With MaxChars 5, going from "hello"
            // to "hello!" gives back "hello".
            if (args.NewTextValue.Length > this.MaxChars)
            {
                entry.Text = args.OldTextValue;
            }
        }

        public void SetMaxChars(int charCount)
        {
            this.MaxChars = charCount;
            // Roughly 9 units per character plus 20 of padding; for example, 10 characters give 20
            // + 90 = 110.
            this.WidthRequest = (20 + (this.MaxChars * 9));
        }

        #endregion
    }
}

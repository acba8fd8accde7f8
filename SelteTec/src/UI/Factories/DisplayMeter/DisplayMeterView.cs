/*
 * A white vertical stack shows one large value with an optional upper caption, an optional
 * character to its right and an optional lower caption. SetTextAndDraw builds the children once
 * and creates the value label. The UpdateValue overloads later rewrite only that label's text.
 * SetValuesAndDraw is the numeric entry point: it builds with empty text, then stores
 * decimalPlaces before formatting the first number with it.
 */
using SelteTec.DRANEDOR.Utils;
using SelteTec.Styles;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.DisplayMeter
{
    public class DisplayMeterView : StackLayout
    {
        /// <summary>
        /// Used by UpdateValue(double). It stays 0 unless SetValuesAndDraw set it.
        /// </summary>
        private int decimalPlaces;
        private Label valueLabel;

        public DisplayMeterView()
        {
            this.Orientation = StackOrientation.Vertical;
            this.BackgroundColor = Colors.white;
            this.Padding = new Thickness(0, 0, 0, 15);
        }

        public void SetValuesAndDraw(double initialValue, int decPlaces = 0, string rightChar = null, string upperLabelText = null, string lowerLabelText = null, int fontSize = 100)
        {
            this.SetTextAndDraw("", upperLabelText, lowerLabelText, fontSize, rightChar);
            // Must come before UpdateValue below, or the first number would be formatted with the
            // previous decimal places.
            this.decimalPlaces = decPlaces;
            this.UpdateValue(initialValue);
        }

        public void SetTextAndDraw(string value, string upperLabelText = null, string lowerLabelText = null, int fontSize = 100, string rightChar = null)
        {
            // Appends children on every call, so calling it again adds a second set of labels.
            if (upperLabelText != null)
            {
                this.Children.Add(LabelFactory.DisplayMeterUpperLabel(upperLabelText));
            }

            StackLayout labelWithRightChar = new StackLayout() { Orientation = StackOrientation.Horizontal };
            labelWithRightChar.HorizontalOptions = LayoutOptions.Center;

            this.valueLabel = LabelFactory.DisplayMeterValueLabel("", fontSize);
            this.UpdateValue(value);
            labelWithRightChar.Children.Add(this.valueLabel);

            if (rightChar != null)
            {
                // The character uses half the value's font size, cast to int before dividing. For
                // fontSize 100 that gives 50; for 75 it gives 37.
                Label charLabel = LabelFactory.DisplayMeterCharacterLabel((int) this.valueLabel.FontSize/2, rightChar);
                charLabel.VerticalOptions = LayoutOptions.Start;
                charLabel.HorizontalOptions = LayoutOptions.StartAndExpand;

                // Shifts the character down by an eighth of the font size (12 for fontSize 100),
                // with a -4 left margin that pulls it against the number.
                int vertOff = (int) this.valueLabel.FontSize/8;
                charLabel.Margin = new Thickness(-4, vertOff, 0, 0);
                
                labelWithRightChar.Children.Add(charLabel);

                this.valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            }

            this.Children.Add(labelWithRightChar);

            if (lowerLabelText != null)
            {
                this.Children.Add(LabelFactory.DisplayMeterLowerLabel(lowerLabelText));
            }
        }

        public void UpdateValue(double value)
        {
            // Requires SetTextAndDraw to have run first, since valueLabel is created there.
            this.valueLabel.Text = StringUtils.FormattedFloat(value, this.decimalPlaces);
        }

        public void UpdateValue(string stringValue)
        {
            this.valueLabel.Text = stringValue;
        }
    }
}

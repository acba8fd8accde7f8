/*
 * Shows one large numeric text entry inside a rounded frame, with optional upper and lower
 * captions and a unit character beside the number. SetValuesAndDraw builds the frame and wires the
 * entry's focus events. Nothing is checked while typing; the value is committed only when the
 * entry loses focus. At that point OnTextEntryCompleted bounds the typed text to Min and Max and
 * updates Value, StringValue and the shown text. It then raises ValueChanged followed by
 * OnUnfocused.
 */
using System;
using Xamarin.Forms;
using SelteTec.UI.CustomRenderers;
using SelteTec.Styles;
using SelteTec.DRANEDOR.Utils;

#pragma warning disable CS0108
namespace SelteTec.UI.Factories.LargeNumericEntry
{
    public class LargeNumericEntryView: StackLayout
    {
        Entry numericEntry;
        Label rightCharLabel;

        StackLayout mainStack;

        public double Min { get; private set; }
        public double Max { get; private set; }
        public double Value { get; private set; }
        /// <summary>
        /// Stays null until the first commit, since SetValuesAndDraw only sets Value.
        /// </summary>
        public string StringValue { get; private set; }
        int decimalPlaces;

        public event EventHandler OnFocused;
        public event EventHandler OnUnfocused;
        public event EventHandler ValueChanged;

        public LargeNumericEntryView()
        {
        }

        /// <summary>
        /// Integer convenience overload; it forwards with zero decimal places.
        /// </summary>
        public void SetValuesAndDraw(int min, int max, int initialValue, string rightCharacter = null, string upperLabelText = null, string lowerLabelText = null) {
            SetValuesAndDraw((double)min, (double)max, (double) initialValue, rightCharacter, upperLabelText, lowerLabelText);
        }

        public void SetValuesAndDraw(double min, double max, double initialValue, string rightCharacter = null, string upperLabelText = null, string lowerLabelText = null, int decimalPlaces = 0) {

            Frame roundedFrame = CellFactory.RoundedGreenFrame();
            roundedFrame.WidthRequest = 250;
            roundedFrame.HorizontalOptions = LayoutOptions.Center;

            this.Min = min;
            this.Max = max;
            this.Value = initialValue;
            this.decimalPlaces = decimalPlaces;

            mainStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Margin = 0,
                Spacing = 0
            };
            roundedFrame.Content = mainStack;

            if (upperLabelText != null) {
                Label upperLabel = LabelFactory.GetLabel (upperLabelText, 18, Styles.Colors.white, CustomFont.Helvetica_55_Roman);
                upperLabel.Margin = new Thickness (0, 10, 0, 0);
                upperLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                mainStack.Children.Add(upperLabel);
            }

            // Text Entry.
            numericEntry = new ASEntry {
                FontSize = 80,
                TextColor = Colors.textWhite,
                Text = initialValue.ToString(),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular),
                Keyboard = Keyboard.Numeric,
                WidthRequest = 240
            };
            // Focus is only relayed outward, and TextChanged goes to an empty handler. The
            // committed value changes solely in the Unfocused handler.
            numericEntry.Focused += OnTextFocused;
            numericEntry.TextChanged += OnTextChanged;
            numericEntry.Unfocused += OnTextEntryCompleted;

            ///Sticking distanceUnitLabel to side
            if (rightCharacter != null) {
                StackLayout sideCharLabelStack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                // With a unit character, the digits are right-aligned inside the 240-wide entry so
                // they end next to the unit label instead of sitting in the middle.
                numericEntry.HorizontalTextAlignment = TextAlignment.End;
                sideCharLabelStack.Children.Add(numericEntry);

                rightCharLabel = LabelFactory.LargeEntryCharacterLabel(40, rightCharacter);
                sideCharLabelStack.Children.Add(rightCharLabel);

                mainStack.Children.Add(sideCharLabelStack);
            }
            else {
                numericEntry.HorizontalTextAlignment = TextAlignment.Center;
                mainStack.Children.Add(numericEntry);
            }

            if (lowerLabelText != null) {
                Label lowerLabel = LabelFactory.GetLabel (lowerLabelText, 16, Styles.Colors.white, CustomFont.Helvetica_55_Roman);
                lowerLabel.Margin = new Thickness (0, 0, 0, 15);
                lowerLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                mainStack.Children.Add(lowerLabel);
            }
            else {
                // Without a lower caption, the entry itself supplies the bottom spacing that the
                // caption's margin would otherwise give.
                numericEntry.Margin = new Thickness(0,0,0, 10);
            }

            Children.Add(roundedFrame);
        }

        public void OnTextChanged(object sender, TextChangedEventArgs args) {

        }

        public void OnTextEntryCompleted(object sender, EventArgs args) {
            Entry entry = sender as Entry;
            // The text returned by MathUtils.EnforceMinMaxOnDoubleEntryTextCompleted, given Min,
            // Max and the decimal places, becomes the new Value and replaces what the user typed,
            // so the display and Value agree after a commit. Double.Parse throws if that text is
            // not a number.
            string boundedString = MathUtils.EnforceMinMaxOnDoubleEntryTextCompleted(entry.Text, Min, Max, decimalPlaces);
            Value = Double.Parse(boundedString);
            StringValue = StringUtils.FormattedFloat(Value, decimalPlaces);
            entry.Text = boundedString.ToString();
            // ValueChanged fires before OnUnfocused on every commit, even when the value is
            // unchanged, and both pass null event args.
            if (ValueChanged != null) {
                ValueChanged (this, null);
            }
            if (OnUnfocused != null) {
                OnUnfocused (this, null);
            }
        }

        /// <summary>
        /// Disabling dims the entry and the unit character to a quarter opacity and turns the unit
        /// text black; enabling restores white text at full opacity. This must run after
        /// SetValuesAndDraw, which creates numericEntry.
        /// </summary>
        public void ChangeEnabledState(bool isEnabled) {
            if (isEnabled) {
                numericEntry.IsEnabled = true;
                numericEntry.Opacity = 1;
                if (rightCharLabel != null) {
                    rightCharLabel.Opacity = 1;
                    rightCharLabel.TextColor = Colors.textWhite;
                }
            }
            else {
                numericEntry.IsEnabled = false;
                numericEntry.Opacity = 0.25;
                if (rightCharLabel != null) {
                    rightCharLabel.Opacity = 0.25;
                    rightCharLabel.TextColor = Colors.textBlack;
                }
            }
        }

        void OnTextFocused(object sender, EventArgs args) {
            if (OnFocused != null) {
                OnFocused (this, null);
            }
        }
    }
}

/*
 * Builds a stepper made of a decrement button, a value label and an increment button, and reports
 * user changes through ValueChanged after a short settling delay. SetValuesAndDraw stores the
 * range, rounds the starting value, and creates and lays out the children. It must run before any
 * tap, since the handlers use the buttons and label it creates. Each tap goes through
 * ChangeValueAndUpdate, which steps and clamps Value, refreshes StringValue and the label, then
 * calls BroadcastValueChangedEvent. A range of exactly -1 to 1 switches to a mode where taps only
 * report a direction and Value stays put.
 */
using System;
using Xamarin.Forms;
using SelteTec.Styles;
using System.Threading.Tasks;
using SelteTec.DRANEDOR.Utils;

namespace SelteTec.UI.Factories.IncDec
{
    public class IncDecView: StackLayout
    {
        Button decButton;
        Button incButton;

        public string ControlID { get; set; }
        public double Value { get; private set; }
        public string StringValue { get; private set; }
        double Min { get; set; }
        double Max { get; set; }
        int DecimalPlaces { get; set; }

        Label valueLabel { get; set; }
        /// <summary>
        /// Set only when SetValuesAndDraw gets min -1 and max 1; in that mode DumbValue carries the
        /// last pressed direction instead of a stepped Value.
        /// </summary>
        public bool DumbModeEnabled { get;private set; } = false;
        public int DumbValue { get; private set; }

        public event EventHandler ValueChanged;
        public event EventHandler IncDecOnFocused;
        public event EventHandler IncDecOnUnfocused;

        public IncDecView()
        {
        }

        public void SetValuesAndDraw(double min, double max, double initialValue, int decimalPlaces = 0, bool isLarge = false, string rightChar = null, string upperLabelText = null, string lowerLabelText = null, int largeFontSize = 60) {
            Min = min;
            Max = max;
            DecimalPlaces = decimalPlaces;
            // Rounded to the requested places, e.g. 21.46 with one place becomes 21.5; the label
            // created below still shows the unrounded initialValue text.
            Value = Math.Round(initialValue, decimalPlaces);
            UpdateStringValue();

            if (Min == -1 && Max == 1) {
                DumbModeEnabled = true;
            }

            decButton = IncDecButton(false, isLarge);
            decButton.Clicked += OnDecButtonPressed;

            valueLabel = LabelFactory.IncDecLabel(initialValue.ToString(), isLarge, largeFontSize);

            incButton = IncDecButton(true, isLarge);
            incButton.Clicked += OnIncButtonPressed;

            // Large layout: an optional upper label, then a 240-wide row of button, value,
            // optional unit character and button, then an optional lower label. Children are
            // appended rather than replaced, so the method is meant to run once.
            if (isLarge) {
                Orientation = StackOrientation.Vertical;
                StackLayout stack = new StackLayout {
                    WidthRequest = 240,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                if (upperLabelText != null) {
                    Children.Add(LabelFactory.IncDecUpperLabel(upperLabelText));
                }
                decButton.HorizontalOptions = LayoutOptions.Start;
                stack.Children.Add(decButton);
                valueLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                stack.Children.Add(valueLabel);
                //add right char hex degree
                if (rightChar != null) {
                    // The unit character is drawn at half the value font and lifted toward the
                    // top. With a 60-point label that gives size 30 and a top margin of 7 after
                    // integer division, and the -4 left margin tucks it against the digits.
                    Label degLabel = LabelFactory.SliderCharacterLabel(((int)valueLabel.FontSize) / 2, rightChar);
                    degLabel.VerticalOptions = LayoutOptions.Start;
                    degLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                    degLabel.Margin = new Thickness(-4, (int)valueLabel.FontSize / 8, 0, 0);
                    stack.Children.Add(degLabel);
                    // Pushes the digits right so they sit against the unit character rather than
                    // centred in the row.
                    valueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                }

                incButton.HorizontalOptions = LayoutOptions.End;
                stack.Children.Add(incButton);
                Children.Add(stack);
                if (lowerLabelText != null) {
                    this.Children.Add(LabelFactory.IncDecLowerLabel(lowerLabelText));
                }
            }
            else {
                Orientation = StackOrientation.Horizontal;
                Children.Add(decButton);
                Children.Add(valueLabel);
                Children.Add(incButton);
            }
        }

        void OnIncButtonPressed(object sender, EventArgs args){
            ChangeValueAndUpdate(1);
        }

        void OnDecButtonPressed(object sender, EventArgs args){
            ChangeValueAndUpdate(-1);
        }

        /*
            Offset is number between -1 and 1
        */
        void ChangeValueAndUpdate(int offset) {
            if (DumbModeEnabled) {
                DumbValue = offset;
                BroadcastValueChangedEvent();
                return;
            }
            double newValue;
            // Whole-number controls step by 1; any other setting steps by 0.1 and rounds to one
            // place. For example, 20.5 plus one tap gives 20.6, and the rounding keeps repeated
            // additions from drifting.
            if (DecimalPlaces == 0) {
                newValue = Value + offset;
            }
            else {
                newValue = Value + offset * 0.1;
                newValue = Math.Round(newValue, 1);
            }
            // Out-of-range results are clamped to the limit. When the clamp lands on the current
            // value, the method returns without updating or raising anything; e.g. with Max 30 and
            // Value 30, a further increment is ignored.
            if (newValue > Max) {
                newValue = Max;
                if (newValue == Value) {
                    return;
                }
            }
            else if (newValue < Min) {
                newValue = Min;
                if (newValue == Value) {
                    return;
                }
            }
            Value = newValue;
            UpdateStringValue();
            if (DecimalPlaces == 0) {
                valueLabel.Text = newValue.ToString();
            }
            else {
                valueLabel.Text = newValue.ToString(".0");
            }
            BroadcastValueChangedEvent();
        }


        /// <summary>
        /// Nothing happens unless ValueChanged has a listener. In the stepping mode, each tap
        /// raises IncDecOnFocused at once and starts its own 500 ms wait. A wait raises
        /// ValueChanged and IncDecOnUnfocused only if Value has not moved since its tap, so a burst
        /// of taps is reported once, after the last. In the direction mode, the event is raised at
        /// once and both buttons are disabled for 500 ms to space out presses.
        /// </summary>
        async void BroadcastValueChangedEvent() {
            if (ValueChanged != null) {
                if (DumbModeEnabled) {
                    EventArgs eventArgs = new EventArgs ();
                    ValueChanged (this, eventArgs);
                    DisableIncDecButtons (true);
                    await Task.Delay(500);
                    DisableIncDecButtons (false);
                }
                else {
                    double valueBeforeDelay = Value;
                    if (IncDecOnFocused != null) {
                        IncDecOnFocused (this, null);
                    }
                    await Task.Delay(500);
                    if (valueBeforeDelay == Value) {
                        EventArgs eventArgs = new EventArgs ();
                        ValueChanged (this, eventArgs);
                        if (IncDecOnUnfocused != null) {
                            IncDecOnUnfocused (this, null);
                        }
                    }
                }
            }
        }

        void DisableIncDecButtons(bool disable = true) {
            if (disable == true) {
                incButton.IsEnabled = false;
                incButton.Opacity = 0.25;

                decButton.IsEnabled = false;
                decButton.Opacity = 0.25;
            }
            else {
                incButton.IsEnabled = true;
                incButton.Opacity = 1;

                decButton.IsEnabled = true;
                decButton.Opacity = 1;
            }
        }

        /// <summary>
        /// Picks the image name and size from the two flags. For example, a large increment button
        /// is icon_incdec_button_inc_lg.png at 55 by 44, and a small decrement one is
        /// icon_incdec_button_dec.png at 44 by 34.
        /// </summary>
        public static Button IncDecButton(bool isInc, bool isLarge) {
            string imageUri = "icon_incdec_button_";
            int width = 44;
            int height = 34;
            if (isInc == true) {
                imageUri += "inc";
            }
            else {
                imageUri += "dec";
            }
            if (isLarge) {
                imageUri += "_lg";
                width = 55;
                height = 44;
            }
            imageUri += ".png";
            return new Button{
                WidthRequest = width,
                HeightRequest = height,
                BackgroundColor = Color.Transparent,
                Image = imageUri
            };
        }

        /// <summary>
        /// Keeps StringValue in step with Value; it is called after each change of Value so
        /// listeners reading either property see the same number.
        /// </summary>
        void UpdateStringValue() {
            string valueString = StringUtils.FormattedFloat(Value, DecimalPlaces);
            StringValue = valueString;    
        }
    }
}

/*
 * Builds a labelled slider with minus and plus step buttons and reports its value as both a
 * rounded number and a formatted string. From top to bottom, DrawSlider lays out an optional upper
 * label, the value label with an optional '+' sign and trailing character, an optional lower
 * label, a row of minus, track and plus images, and a CustomSlider pulled up over that track.
 * Touching the slider raises SliderFocused, and moving it updates Value and the label. Releasing
 * it or tapping a step button raises SliderValueChanged after a short settle delay, followed by
 * SliderUnfocused. DrawSlider must run before the other methods because it creates the slider and
 * labels they use.
 */
using System;
using System.Threading.Tasks;
using SelteTec.DRANEDOR.Utils;
using SelteTec.UI.CustomRenderers;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.SliderView
{
    public class SliderView : StackLayout
    {
        public string ControlID;
        private double sliderMin;
        private double sliderMax;
        private Label valueLabel;
        private Label plusMinusLabel;

        CustomSlider slider;
        int decimalPlaces;
        
        public event EventHandler SliderValueChanged;
        public event EventHandler SliderFocused;
        public event EventHandler SliderUnfocused;

        public double Value { get; private set; }
        public string StringValue { get; private set; }

        public SliderView()
        {
            Spacing = 0;
        }

        public void DrawSlider(double min, double max, double initialValue, int decimalPlaces = 0, string rightChar = null, bool isPlusMinus = false, string upperLabelText = null, string lowerLabelText = null)
        {
            this.decimalPlaces = decimalPlaces;
            sliderMin = min;
            sliderMax = max;

            if (upperLabelText != null)
            {
                Children.Add(LabelFactory.sliderUpperLabel(upperLabelText));
            }

            valueLabel = LabelFactory.SliderValueLabel("");
            
            if (isPlusMinus || rightChar != null)
            {
                var temporaryStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    WidthRequest = valueLabel.Width,
                    Spacing = 0,
                    Padding = new Thickness(0, 0, 0, 10)
                };

                valueLabel.HorizontalOptions = LayoutOptions.Center;
                valueLabel.Margin = new Thickness(5, 0, 5, 0);

                if (isPlusMinus)
                {
                    // The sign label is three quarters of the value font size; with a 40 point
                    // value it is 30.
                    plusMinusLabel = LabelFactory.SliderCharacterLabel((int)(valueLabel.FontSize * 0.75), "+");
                    temporaryStack.Children.Add(plusMinusLabel);
                }

                temporaryStack.Children.Add(valueLabel);

                if (rightChar != null)
                {
                    // The trailing character is half the value font size and pushed down by an
                    // eighth of it, so a 40 point value gives a 20 point character with a 5 unit
                    // top margin, aligned to the top of the number.
                    var rightLabel = LabelFactory.SliderCharacterLabel((int)valueLabel.FontSize / 2, rightChar);
                    rightLabel.VerticalOptions = LayoutOptions.Start;
                    rightLabel.Margin = new Thickness(0, (int)valueLabel.FontSize / 8, 0, 0);
                    temporaryStack.Children.Add(rightLabel);
                }

                Children.Add(temporaryStack);
            }
            else
            {
                valueLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                Children.Add(valueLabel);
            }

            if (lowerLabelText != null)
            {
                Children.Add(LabelFactory.sliderLowerLabel(lowerLabelText));
            }

            var controlStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center
            };

            var decImage = new Image {Source = "ui_slider_minus"};
            var decTapGesture = new TapGestureRecognizer();
            decTapGesture.Tapped += OnDecButtonPressed;
            decImage.GestureRecognizers.Add(decTapGesture);
            controlStack.Children.Add(decImage);

            var sliderTrackImage = new Image {Source = "ui_slider_track_one_v2"};
            if (isPlusMinus)
            {
                sliderTrackImage.Source = "ui_slider_track_two_v2";
            }

            controlStack.Children.Add(sliderTrackImage);

            var incImage = new Image { Source = "ui_slider_plus" };
            var incTapGesture = new TapGestureRecognizer();
            incTapGesture.Tapped += OnIncButtonPressed;
            incImage.GestureRecognizers.Add(incTapGesture);
            controlStack.Children.Add(incImage);

            Children.Add(controlStack);

            // The negative top margin pulls the slider up over the track image drawn in the row
            // above.
            slider = new CustomSlider
            {
                WidthRequest = 252,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -12, 0, 0),                
                Maximum = max,
                Minimum = min,
                Value = initialValue
            };
            
            slider.ValueChanged += OnSliderMoved;
            slider.OnSliderTouchUp += OnSliderTouchUp;
            slider.OnSliderTouchDown += OnSliderTouchDown;
            Children.Add(slider);
            // Value holds the slider position rounded to decimalPlaces; OnSliderMoved keeps it in
            // sync.
            Value = Math.Round(slider.Value, decimalPlaces);

            UpdateStringValueAndLabel();
        }

        /// <summary>
        /// Steps by one unit in the last shown decimal place: with two decimals, 1.25 becomes 125,
        /// then 126, then 1.26. Setting slider.Value applies the slider's own range limits and
        /// triggers its ValueChanged handler. The call to OnSliderTouchUp treats the tap like a
        /// release.
        /// </summary>
        private void OnIncButtonPressed(object sender, EventArgs args)
        {
            var tempValue = slider.Value;

            if (decimalPlaces == 0)
            {
                tempValue += 1;
            }
            else
            {
                tempValue *= Math.Pow(10, decimalPlaces);
                tempValue += 1;
                tempValue /= Math.Pow(10, decimalPlaces);
            }

            slider.Value = tempValue;

            UpdateStringValueAndLabel();
            OnSliderTouchUp(null, null);
        }

        /// <summary>
        /// Mirror of OnIncButtonPressed, stepping down by one unit in the last decimal place.
        /// </summary>
        private void OnDecButtonPressed(object sender, EventArgs args)
        {
            var tempValue = slider.Value;

            if (decimalPlaces == 0)
            {
                tempValue -= 1;
            }
            else
            {
                tempValue *= Math.Pow(10, decimalPlaces);
                tempValue -= 1;
                tempValue /= Math.Pow(10, decimalPlaces);
            }

            slider.Value = tempValue;

            UpdateStringValueAndLabel();
            OnSliderTouchUp(null, null);
        }

        private void OnSliderMoved(object sender, EventArgs args)
        {
            // Only a change in the rounded value updates Value and the label, so movement smaller
            // than one step is ignored.
            var newValue = Math.Round(slider.Value, decimalPlaces);

            if (newValue != Value)
            {
                Value = newValue;                
                UpdateStringValueAndLabel();
            }
        }

        /// <summary>
        /// Debounces release events: it waits 325 ms and raises SliderValueChanged only if Value is
        /// unchanged, so a burst of taps or drags usually reports only the final value.
        /// SliderUnfocused follows, after the delay when there is a SliderValueChanged listener.
        /// </summary>
        private async void OnSliderTouchUp(object sender, SliderTouchArgs e)
        {
            if (SliderValueChanged != null)
            {
                var valueBeforeDelay = Value;

                await Task.Delay(325);

                //check to see if the value has changed again.
                //if it has, don't do anything
                //if it hasnt, change the value
                if (Value == valueBeforeDelay)
                    SliderValueChanged(this, null);
            }

            if (SliderUnfocused != null)
            {
                SliderUnfocused(this, null);
            }
        }

        private void OnSliderTouchDown(object sender, SliderTouchArgs e)
        {
            if (SliderFocused != null)
            {
                SliderFocused(this, null);
            }
        }

        /// <summary>
        /// Sets the bounds in an order that keeps Minimum below Maximum at each step. Moving from
        /// 10–20 to 0–5 lowers the minimum first, while moving from 0–5 to 10–20 raises the maximum
        /// first.
        /// </summary>
        public void UpdateMinMax(double min, double max)
        {
            sliderMin = min;
            sliderMax = max;
            if (max < slider.Minimum)
            {
                slider.Minimum = min;
                slider.Maximum = max;
            }
            else
            {
                slider.Maximum = max;
                slider.Minimum = min;
            }
            UpdateStringValueAndLabel();
        }

        /// <summary>
        /// Unlike UpdateMinMax, UpdateMin and UpdateMax do not refresh the label.
        /// </summary>
        public void UpdateMin(double min)
        {
            sliderMin = min;
            slider.Minimum = min;
        }

        public void UpdateMax(double max)
        {
            sliderMax = max;
            slider.Maximum = max;
        }

        /// <summary>
        /// Formats the rounded slider value into StringValue and the label. The sign label shows
        /// '+' only for positive values and is blank at zero or below.
        /// </summary>
        public void UpdateStringValueAndLabel()
        {
            var value = StringUtils.FormattedFloat(Math.Round(slider.Value, decimalPlaces), decimalPlaces);
            StringValue = value;
            valueLabel.Text = value;

            if (plusMinusLabel != null)
            {
                if (slider.Value > 0)
                {
                    plusMinusLabel.Text = "+";
                }
                else if (slider.Value < 0)
                {
                    plusMinusLabel.Text = "";
                }
                else
                {
                    plusMinusLabel.Text = "";
                }
            }
        }
    }
}

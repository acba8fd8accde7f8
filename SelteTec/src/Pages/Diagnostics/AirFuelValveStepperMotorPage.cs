/*
 * Shows and drives the air-fuel valve stepper motor. The layout is built from the first JSON
 * string the page receives, and every string after that updates the valve-opening meter, the
 * auto-stroke button and the step buttons. The increment and decrement buttons each send a command
 * with no value to their own control ID. They then lock both buttons for half a second and show a
 * "Moving..." label, which stays visible until the next payload hides it. The auto-stroke button
 * flips a local flag, sends 1 or 0 to the main control ID and restyles itself, and each later
 * payload replaces that flag with the unit's reported state.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects.Diagnostics;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.DisplayMeter;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.LargeNumericEntry;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelteTec.Pages.Diagnostics
{
    public class AirFuelValveStepperMotorPage : BasePage
    {
        /// <summary>
        /// Main control ID, taken from ascid. Both the auto-stroke toggle and the numeric value
        /// handler send to it.
        /// </summary>
        string controlID;
        /// <summary>
        /// Local copy of the unit's auto-stroke state. The button sets it straight away, and each
        /// payload overwrites it with asip.
        /// </summary>
        bool autoStrokeInProgress;

        DisplayMeterView meterView;
        Button autoStrokeButton;

        string incControlID;
        string decControlID;

        Label messageLabel;

        /// <summary>
        /// Shared with UpdateIncDecButtonsEnabledStates. It is true only from a step press until
        /// the 500 ms delay ends, or until an earlier payload clears it.
        /// </summary>
        bool disableIncDecButtons;
        Button incButton;
        Button decButton;

        public AirFuelValveStepperMotorPage() : base("Air Fuel Valve Stepper Motor Page")
        {
            SetPageID("di_41", true);

            // Data refresh is switched on, so the code after the pageContentLoaded block can run
            // again on later payloads. That code is what moves the meter and releases the
            // step-button lock.
            pageDataShouldRefresh = true;
            dataRefreshRate = 1;
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonAirFuelValveStepperMotorPage page = JsonConvert.DeserializeObject<JsonAirFuelValveStepperMotorPage>(jsonString);

            // Controls are created only while pageContentLoaded is false. The statements after
            // this block run on every payload and rely on the fields assigned here.
            if (!pageContentLoaded)
            {
                ConfigureWithBaseJson(page);

                controlID = page.ascid;
                decControlID = page.dcid;
                incControlID = page.icid;

                meterView = new DisplayMeterView();
                // The meter starts at the payload's vop, shown in %. After this, only UpdateValue
                // changes it.
                meterView.SetValuesAndDraw(page.vop, 1, "%", GetTerm("vop"), null, 100);
                meterView.VerticalOptions = LayoutOptions.End;
                meterView.BackgroundColor = Color.Transparent;
                meterView.Margin = new Thickness(0, 30, 0, 0);

                decButton = IncDecView.IncDecButton(false, true);
                decButton.Clicked += OnDecButtonPressed;

                incButton = IncDecView.IncDecButton(true, true);
                incButton.Clicked += OnIncButtonPressed;

                StackLayout buttonsStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(20,20,20,80),
                    Children =
                    {
                        decButton,
                        incButton
                    }

                };

                messageLabel = LabelFactory.GetLabel("Moving...", 15, Colors.textLightGrey, CustomFont.Helvetica_55_Roman);
                messageLabel.HorizontalTextAlignment = TextAlignment.Center;
                messageLabel.HorizontalOptions = LayoutOptions.Center;
                messageLabel.VerticalOptions = LayoutOptions.StartAndExpand;
                // Hidden with Opacity 0 rather than IsVisible. Its space stays in the layout, so
                // showing it does not move the buttons above it.
                messageLabel.Opacity = 0;

                StackLayout spoofStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        meterView,
                        buttonsStack,
                        messageLabel
                    }
                };

                autoStrokeButton = ButtonFactory.BottomButton(GetTerm("ias"), OnInitiateAutoStrokeButtonClicked);
                autoStrokeButton.VerticalOptions = LayoutOptions.End;

                StackLayout mainStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Children =
                    {
                        spoofStack,
                        autoStrokeButton
                    }
                };

                Content = GetMainScrollViewWithJson(page, mainStack);
            }

            meterView.UpdateValue(page.vop);
            // Once a payload arrives, the unit's reported state wins over any local toggle from
            // the button.
            autoStrokeInProgress = page.asip;
            UpdateAutoStrokeInProgressUI();

            // Any payload re-enables the step buttons and hides the message, even one that arrives
            // within the 500 ms after a press.
            disableIncDecButtons = false;
            UpdateIncDecButtonsEnabledStates();

            messageLabel.Opacity = 0;
        }

        void OnValveInPositionValueChanged(object sender, EventArgs args)
        {
            LargeNumericEntryView numericEntry = sender as LargeNumericEntryView;
            user.SendJsonControlCommand(controlID, numericEntry.Value);
        }

        /// <summary>
        /// Toggles the auto-stroke run. For example, if the flag is false it becomes true, 1 is
        /// sent and the button shows the "sas" term on red. A second press sends 0 and restores the
        /// "ias" term on green.
        /// </summary>
        void OnInitiateAutoStrokeButtonClicked(object sender, EventArgs args)
        {
            int postValue = 0;
            if (autoStrokeInProgress)
            {
                autoStrokeInProgress = false;
            }
            else
            {
                autoStrokeInProgress = true;
                postValue = 1;
            }

            user.SendJsonControlCommand(controlID, postValue);
            UpdateAutoStrokeInProgressUI();
        }

        void UpdateAutoStrokeInProgressUI()
        {
            if (autoStrokeInProgress)
            {
                autoStrokeButton.Text = GetTerm("sas");
                autoStrokeButton.BackgroundColor = Colors.red;
            }
            else
            {
                autoStrokeButton.Text = GetTerm("ias");
                autoStrokeButton.BackgroundColor = Colors.green;
            }
        }

        void OnDecButtonPressed(object sender, EventArgs args)
        {
            // The value is null: the decrement control ID alone names the action.
            user.SendJsonControlCommand(decControlID, null);
            DisableIncDecButtons();
        }

        void OnIncButtonPressed(object sender, EventArgs args)
        {
            user.SendJsonControlCommand(incControlID, null);
            DisableIncDecButtons();
        }

        /// <summary>
        /// async void, so the click handler returns at once. After 500 ms the continuation
        /// re-enables the buttons, but messageLabel stays visible until the next payload sets its
        /// Opacity back to 0.
        /// </summary>
        async void DisableIncDecButtons()
        {
            disableIncDecButtons = true;
            UpdateIncDecButtonsEnabledStates();
            messageLabel.Opacity = 1;
            await Task.Delay(500);

            disableIncDecButtons = false;
            UpdateIncDecButtonsEnabledStates();
        }

        /// <summary>
        /// Dims both buttons to 0.35 and blocks taps while disabled; otherwise both are restored to
        /// full opacity and enabled.
        /// </summary>
        void UpdateIncDecButtonsEnabledStates()
        {
            if (disableIncDecButtons)
            {
                decButton.Opacity = 0.35;
                incButton.Opacity = 0.35;
                decButton.IsEnabled = false;
                incButton.IsEnabled = false;
            }
            else
            {
                decButton.Opacity = 1;
                incButton.Opacity = 1;
                decButton.IsEnabled = true;
                incButton.IsEnabled = true;
            }
        }
    }
}

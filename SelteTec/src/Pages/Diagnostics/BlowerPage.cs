/*
 * Blower diagnostics page with a speed meter, a voltage slider, a profile picker and a run-profile
 * button. The layout is built from the first JSON string. Each payload then shows or hides the
 * meter and reapplies the run state from prip. The slider sends its string value to its own
 * control ID, and the picker sends the chosen option's integer to spcid. The run button sends 1 or
 * 0 to rpcid. While a profile is running, the slider and the picker are dimmed and disabled.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects.Diagnostics;
using SelteTec.Data.JsonObjects;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.DisplayMeter;
using SelteTec.UI.Factories.SliderView;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.Pages.Diagnostics
{
    public class BlowerPage : BasePage
    {
        string blowerVoltageInControlID;
        string setProfileControlID;
        string runProfileControlID;

        /// <summary>
        /// Local copy of the run state. The button sets it straight away, and each payload
        /// overwrites it with prip.
        /// </summary>
        bool profileRunInProgress;

        DisplayMeterView meterView;
        SliderView blowerVoltageSlider;

        Button runProfileButton;

        /// <summary>
        /// Holds the chosen option's value, not its position in the list. It stays -1 until the
        /// first payload sets it.
        /// </summary>
        int selectedProfileIndex = -1;

        StackLayout profilePickerCell;

        public BlowerPage() : base("Blower Page")
        {
            SetPageID("di_42", true);
            pageDataShouldRefresh = true;
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonBlowerPage page = JsonConvert.DeserializeObject<JsonBlowerPage>(jsonString);

            if (!pageContentLoaded)
            {
                ConfigureWithBaseJson(page);

                blowerVoltageInControlID = page.bvicid;
                setProfileControlID = page.spcid;
                runProfileControlID = page.rpcid;

                meterView = new DisplayMeterView();
                meterView.SetValuesAndDraw(page.bs, 0, null, GetTerm("bs"), GetTerm("rpm"), 100);
                meterView.VerticalOptions = LayoutOptions.CenterAndExpand;
                meterView.BackgroundColor = Color.Transparent;
                meterView.Margin = new Thickness(0, 30, 0, 0);

                blowerVoltageSlider = new SliderView();
                blowerVoltageSlider.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The slider carries its own control ID, and OnBlowerVoltageSliderValueChanged
                // reads it back from there.
                blowerVoltageSlider.ControlID = page.bvicid;
                // The slider is bounded by min and max, starts at bvi and is shown in volts.
                blowerVoltageSlider.DrawSlider(page.min, page.max, page.bvi, 2, "V", false, GetTerm("bvi"), null);
                blowerVoltageSlider.SliderValueChanged += OnBlowerVoltageSliderValueChanged;
                blowerVoltageSlider.SliderFocused += PauseRefreshPolls;
                blowerVoltageSlider.SliderUnfocused += ResumeRefreshPolls;
                blowerVoltageSlider.Margin = new Thickness(0, 0, 0, 60);

                JsonControlListPicker pickerItem = page.pp;
                // Maps each option's display text to its value. Two options with the same text
                // make Add throw, which stops the build.
                Dictionary<string, int> pickerItemDict = new Dictionary<string, int>();
                foreach (JsonControlListOptionItem item in pickerItem.l)
                {
                    pickerItemDict.Add(item.t, item.v);
                }

                profilePickerCell = CellFactory.PickerCell(pickerItem.t, pickerItemDict, pickerItem.v, OnProfliePickerItemSelected);
                // The picker opens on option value v, and the same value is stored as the current
                // profile.
                selectedProfileIndex = pickerItem.v;

                StackLayout profilePickerCellStack = new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        CellFactory.CellDivider(),
                        profilePickerCell,
                        CellFactory.CellDivider()
                    },

                    VerticalOptions = LayoutOptions.End

                };

                runProfileButton = ButtonFactory.BottomButton(GetTerm("rp"), OnRunProfileButtonClicked);
                runProfileButton.VerticalOptions = LayoutOptions.End;

                StackLayout mainStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Children =
                    {
                        meterView,
                        blowerVoltageSlider,
                        profilePickerCellStack,
                        runProfileButton
                    }
                };

                Content = GetMainScrollViewWithJson(page, mainStack);
            }

            // The meter is shown only when the terms have an "rpm" label for this page. When it is
            // shown, it also takes the new bs value.
            if (user.terms.HasLabelTextForPage(pageID, "rpm"))
            {
                meterView.UpdateValue(page.bs);
                meterView.IsVisible = true;
            }
            else
            {
                meterView.IsVisible = false;
            }

            // The unit's reported run state replaces any local toggle and restyles the controls.
            profileRunInProgress = page.prip;
            UpdateProfileRunInProgressUI();
        }

        void OnBlowerVoltageSliderValueChanged(object sender, EventArgs args)
        {
            string controlValue = blowerVoltageSlider.StringValue;
            user.SendJsonControlCommand(blowerVoltageSlider.ControlID, controlValue);
        }

        void OnProfliePickerItemSelected(object sender, EventArgs args)
        {
            // SelectedItem is the option's display text. PickerItems maps it back to the value;
            // for example, choosing an option whose value is 3 sends 3 to spcid.
            var picker = sender as UI.CustomRenderers.ASPicker;
            string pickerKey = (string)picker.SelectedItem;
            selectedProfileIndex = picker.PickerItems[pickerKey];
            user.SendJsonControlCommand(setProfileControlID, selectedProfileIndex);
        }

        void OnRunProfileButtonClicked(object sender, EventArgs args)
        {
            // Starting sends 1 and stopping sends 0. The flag changes at once and is confirmed by
            // the next payload's prip.
            if (!profileRunInProgress)
            {
                user.SendJsonControlCommand(runProfileControlID, 1);
                profileRunInProgress = true;
            }
            else
            {
                user.SendJsonControlCommand(runProfileControlID, 0);
                profileRunInProgress = false;
            }

            UpdateProfileRunInProgressUI();
        }

        void UpdateProfileRunInProgressUI()
        {
            if (profileRunInProgress)
            {
                // While running, voltage and profile changes are blocked, so the profile runs with
                // the settings already chosen.
                blowerVoltageSlider.IsEnabled = false; blowerVoltageSlider.Opacity = 0.25;
                profilePickerCell.IsEnabled = false; profilePickerCell.Opacity = 0.25;
                runProfileButton.Text = GetTerm("spr");
                runProfileButton.BackgroundColor = Colors.red;
            }
            else
            {
                blowerVoltageSlider.IsEnabled = true; blowerVoltageSlider.Opacity = 1;
                profilePickerCell.IsEnabled = true; profilePickerCell.Opacity = 1;
                runProfileButton.Text = GetTerm("rp");
                runProfileButton.BackgroundColor = Colors.green;
            }
        }
    }
}

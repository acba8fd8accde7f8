/*
 * Shows one analog output: a feedback meter, an entry for the output level and a read-only offset.
 * The layout is built once from the first JSON string. After that, each payload only moves the
 * meter to pvf. Changing the level sends the entry's string value to the lcid control ID. The
 * refresh polls are paused while the entry has focus and resumed when it loses focus.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects.Diagnostics;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.DisplayMeter;
using SelteTec.UI.Factories.LargeNumericEntry;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace SelteTec.Pages.Diagnostics
{
    public class AnalogOutputDetailsPage : BasePage
    {
        string controlID;

        DisplayMeterView meterView;
        Label offsetLabel;

        public AnalogOutputDetailsPage() : base("Analog Output Details Page")
        {
            pageDataShouldRefresh = true;
            reloadPageText = true;
            SetPageID("di_321", false);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonAnalogOutputDetailsPage page = JsonConvert.DeserializeObject<JsonAnalogOutputDetailsPage>(jsonString);

            if (!pageContentLoaded)
            {
                ConfigureWithBaseJson(page);

                // Control ID used by OnLevelValueChanged for every level change.
                controlID = page.lcid;

                meterView = new DisplayMeterView();
                // The meter starts at 0. Its real value is set from pvf after the build block, on
                // the first payload as on every later one.
                meterView.SetValuesAndDraw(0, 1, null, GetTerm("pvf"), GetTerm("rpm"), 100);
                meterView.VerticalOptions = LayoutOptions.CenterAndExpand;
                meterView.BackgroundColor = Color.Transparent;

                // With no "pvf" term for the page, the meter is hidden. It is still updated below,
                // just not shown.
                if (!HasTerm("pvf"))
                {
                    meterView.IsVisible = false;
                }

                LargeNumericEntryView levelEntry = new LargeNumericEntryView();
                // The entry is bounded by the payload's min and max and starts at lvl.
                levelEntry.SetValuesAndDraw(page.min, page.max, page.lvl, null, GetTerm("lvl"), GetTerm("vma"), 1);
                levelEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
                levelEntry.ValueChanged += OnLevelValueChanged;
                // The refresh polls stop while the entry has focus and resume when focus leaves.
                levelEntry.OnFocused += PauseRefreshPolls;
                levelEntry.OnUnfocused += ResumeRefreshPolls;

                Label offsetTextLabel = LabelFactory.GetLabel(GetTerm("ofs"), 24, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                offsetTextLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                // The offset text is set once from ofs. Later payloads do not update it.
                offsetLabel = LabelFactory.GetLabel(page.ofs, 24, Colors.textBlack, CustomFont.Helvetica_55_Roman);
                offsetLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

                StackLayout offsetStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 220,
                    Children =
                    {
                        offsetTextLabel,
                        offsetLabel
                    },
                    Margin = new Thickness(0, 20, 0, 100)

                };

                StackLayout mainStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 0,
                    Children =
                    {
                        meterView,
                        levelEntry,
                        offsetStack
                    }
                };

                Content = GetMainScrollViewWithJson(page, mainStack);
            }

            meterView.UpdateValue(page.pvf);
        }

        void OnLevelValueChanged(object sender, EventArgs args)
        {
            LargeNumericEntryView levelEntry = sender as LargeNumericEntryView;

            // Sends StringValue, not the numeric Value, to the level control.
            user.SendJsonControlCommand(controlID, levelEntry.StringValue);
        }
    }
}

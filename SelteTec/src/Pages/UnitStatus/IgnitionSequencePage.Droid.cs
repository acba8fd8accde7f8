/*
 * Draws an ignition sequence as five stacked steps, numbered 5 at the top down to 1, with the
 * current step highlighted. The page JSON value ciss is a signed step: its absolute value picks
 * the highlighted row, and a negative value marks that step as failed, shown in red instead of
 * yellow. The step rows sit in a middle column between two empty gutter columns whose matching
 * rows take the same color, so the highlight spans the full width. An optional data list follows,
 * and the page asks for refreshed data with dataRefreshRate 2.
 */
using System;
using Xamarin.Forms;
using SelteTec.Data.JsonObjects.UnitStatus;
using Newtonsoft.Json;
using SelteTec.UI.Factories;
using SelteTec.Structs;
using SelteTec.Styles;

namespace SelteTec.Pages.UnitStatus
{
    public class IgnitionSequencePage : BasePage
    {
        public IgnitionSequencePage() : base("Ignition Sequence Page")
        {
            pageDataShouldRefresh = true;
            dataRefreshRate = 2;
            SetPageID("us_14");
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var jsonData = JsonConvert.DeserializeObject<JsonIgnitionSequencePage>(jsonString);
            ConfigureWithBaseJson(jsonData);

            var ciss = jsonData.ciss;

            var root = new StackLayout { Margin = new Thickness(0, 0, 0, 40), HorizontalOptions = LayoutOptions.FillAndExpand };

            var tabletBuffer = new StackLayout { Margin = new Thickness(0, 30, 0, 40), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };

            // Tablets get larger top and bottom margins around the three columns.
            if (Device.Idiom == TargetIdiom.Tablet)
                tabletBuffer.Margin = new Thickness(0, 40, 0, 55);

            var column1 = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };

            column1.Children.Add(GutterRow(5, ciss));
            column1.Children.Add(GutterRow(4, ciss));
            column1.Children.Add(GutterRow(3, ciss));
            column1.Children.Add(GutterRow(2, ciss));
            column1.Children.Add(GutterRow(1, ciss));

            tabletBuffer.Children.Add(column1);

            var column2 = new StackLayout() { Spacing = 0 };
            // These row indexes must match those of the gutter columns so that highlighted rows
            // line up across the page.
            column2.Children.Add(StatusRow(GetTerm("i"), 5, ciss));
            column2.Children.Add(StatusRow(GetTerm("sc"), 4, ciss));
            column2.Children.Add(StatusRow(GetTerm("p"), 3, ciss));
            column2.Children.Add(StatusRow(GetTerm("ad"), 2, ciss));
            column2.Children.Add(StatusRow(GetTerm("d"), 1, ciss));
            tabletBuffer.Children.Add(column2);

            var column3 = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };

            column3.Children.Add(GutterRow(5, ciss));
            column3.Children.Add(GutterRow(4, ciss));
            column3.Children.Add(GutterRow(3, ciss));
            column3.Children.Add(GutterRow(2, ciss));
            column3.Children.Add(GutterRow(1, ciss));

            tabletBuffer.Children.Add(column3);

            root.Children.Add(tabletBuffer);

            // The data list is only added when isdl is present.
            if (jsonData.isdl != null)
            {
                var list = ListFactory.IgnitionSequenceDataList(jsonData.isdl);
                root.Children.Add(list);
            }

            Content = GetMainScrollViewWithJson(jsonData, root);
        }

        private IgnitionSequenceStatusRow StatusRow(String title, int rowIndex, int currentStep)
        {
            return new IgnitionSequenceStatusRow(title, rowIndex, currentStep);
        }

        private StackLayout GutterRow(int rowIndex, int currentStep)
        {
            // Heights of 35 and 60 match IgnitionSequenceStatusRow so the gutter rows and status
            // rows stay aligned.
            var row = new StackLayout { HeightRequest = 35 };

            if (Device.Idiom == TargetIdiom.Tablet)
                row.HeightRequest = 60;

            // Example: currentStep -3 colors row 3 red; 3 colors row 3 yellow; 0 matches no row
            // and leaves every gutter row uncolored.
            var activeRowIndex = Math.Abs(currentStep);
            var isErrorStep = currentStep < 0;

            if (rowIndex == activeRowIndex)
            {
                if (isErrorStep) {
                    row.BackgroundColor = Colors.red;
                } else {
                    row.BackgroundColor = Colors.yellow;
                }
            }

            return row;
        }
    }

    public class IgnitionSequenceStatusRow : StackLayout
    {
        public IgnitionSequenceStatusRow(string title, int rowIndex, int ignitionStep)
        {
            VerticalOptions = LayoutOptions.Center;
            Orientation = StackOrientation.Horizontal;
            var isTablet = Device.Idiom == TargetIdiom.Tablet;

            var buffer = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

            Image image;
            Color textColor = Colors.textGrey;
            var activeRowIndex = Math.Abs(ignitionStep);
            var isErrorStep = ignitionStep < 0;

            // Rows below the active step count as passed and show a filled icon, while rows above
            // it show an empty icon in grey. Example: step 4 fills rows 1 to 3, highlights row 4
            // and leaves row 5 empty.
            if (rowIndex == activeRowIndex)
            {
                if (isErrorStep)
                {
                    image = ImageFactory.IgnitionSequenceErrorRedX(false);
                    BackgroundColor = Colors.red;
                }
                else
                {
                    image = ImageFactory.RadioHexIcon(false, isTablet);
                    // The icon is hidden by opacity rather than removed, so it still takes up
                    // space and the title stays aligned with the other rows.
                    image.Opacity = 0;
                    BackgroundColor = Colors.yellow;
                }
                // White text sits on the red or yellow highlight.
                textColor = Colors.white;
            }
            else if (activeRowIndex > rowIndex)
            {
                image = ImageFactory.RadioHexIcon(true, isTablet);
                textColor = Colors.textBlack;
            }
            else
            {
                image = ImageFactory.RadioHexIcon(false, isTablet);
            }

            buffer.Children.Add(image);

            var titleLabel = LabelFactory.GetLabel(title, 16, textColor, CustomFont.Helvetica_65_Medium);
            titleLabel.Margin = new Thickness(0, 0, 15, 0);
            titleLabel.VerticalOptions = LayoutOptions.Center;

            buffer.Children.Add(titleLabel);

            HeightRequest = 35;

            // Tablets use rows 60 high and 20-point titles.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                HeightRequest = 60;
                titleLabel.FontSize = 20;
            }

            Children.Add(buffer);

        }
    }
}

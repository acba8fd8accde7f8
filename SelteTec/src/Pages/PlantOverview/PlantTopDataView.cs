/*
 * Shows the plant fire rate block: a title, a large number followed by a separate smaller "%"
 * label, and a firing count line below. The value labels start as "--" and "..." placeholders
 * until UpdateValues replaces them.
 */
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;


namespace SelteTec.Pages.PlantOverview
{
    public class PlantTopDataView : StackLayout
    {
        Label fireRateLabel;
        Label firingCountLabel;

        public PlantTopDataView(string fireRateTitle)
        {
            var title = LabelFactory.GetLabel(fireRateTitle, 18, Colors.green, CustomFont.Brutal_Regular);
            title.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Children.Add(title);

            var fireRateStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10)
            };

            Children.Add(fireRateStack);

            var fireRateSize = 72;
            var percentSize = 48;

            // Tablets enlarge only the number, to 88; the percent label stays 48 in both cases.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                fireRateSize = 88;
                percentSize = 48;
            }

            fireRateLabel = LabelFactory.GetLabel("--",
                fireRateSize, Colors.textWhite, CustomFont.Brutal_Light);

            fireRateLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;

            fireRateStack.Children.Add(fireRateLabel);

            var firingPercentLabel = LabelFactory.GetLabel("%",
                percentSize, Colors.textWhite, CustomFont.Brutal_Regular);

            firingPercentLabel.VerticalOptions = LayoutOptions.Start;
            // The top margin of 13 keeps the smaller "%" aligned near the top of the larger number
            // instead of centred beside it.
            firingPercentLabel.Margin = new Thickness(0, 13, 0, 0);
            fireRateStack.Children.Add(firingPercentLabel);

            firingCountLabel = LabelFactory.GetLabel("...", 17, 
                                  Colors.textWhite, CustomFont.Brutal_Regular);
            firingCountLabel.HorizontalTextAlignment = TextAlignment.Center;
            firingCountLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            Children.Add(firingCountLabel);
        }

        /// <summary>
        /// Texts are shown exactly as given, so the caller must strip any percent sign to avoid
        /// showing it twice.
        /// </summary>
        public void UpdateValues(string fireRateText, string firingCountText)
        {
            fireRateLabel.Text = fireRateText;
            firingCountLabel.Text = firingCountText;
        }
    }
}

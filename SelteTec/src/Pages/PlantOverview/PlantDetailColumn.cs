/*
 * A column showing an icon above a title and a large value for one plant detail reading. Only
 * OutdoorAirTemp has its own icon; every other id uses icon_plant_sr. On tablets the column
 * becomes horizontal so the icon sits to the left of the labels. SetValue replaces the "--°"
 * placeholder text.
 */
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.PlantOverview {

    public class PlantDetailColumn : StackLayout {
        
        /// <summary>
        /// Kept so SetValue can update the text without rebuilding the column.
        /// </summary>
        Label valueLabel;

        public PlantDetailColumn(PlantDetailIconID iconID, string title, bool isTablet)
		{
			Margin = new Thickness(15, 0);
			Spacing = 0;
			HorizontalOptions = LayoutOptions.CenterAndExpand;

			// Icon Stack
			StackLayout topStack = new StackLayout
			{
				HeightRequest = 50,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            Children.Add(topStack);

			string imageName = "icon_plant_sr";
			if(iconID == PlantDetailIconID.OutdoorAirTemp )
			{
                imageName = "icon_plant_oat";
            }

			Image image = new Image 
			{
                Source = imageName,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            topStack.Children.Add(image);

			// Label Stack
			StackLayout bottomStack = new StackLayout() {
				Spacing = 0
			};
            Children.Add(bottomStack);

            Label titleLabel = LabelFactory.GetLabel(title, 15, 
                                                     Colors.textLightGrey,
                                                     CustomFont.Helvetica_55_Roman);
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            bottomStack.Children.Add(titleLabel);

            valueLabel = LabelFactory.GetLabel("--°", 32,
                                               Colors.textBlack,
                                               CustomFont.Brutal_Regular);
            valueLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            bottomStack.Children.Add(valueLabel);

			// Tablet parameters
			if(isTablet)
			{
				Orientation = StackOrientation.Horizontal;
                VerticalOptions = LayoutOptions.CenterAndExpand;
				topStack.VerticalOptions = LayoutOptions.CenterAndExpand;
				topStack.Margin = new Thickness(0, 0, 25, 0);
			}
		}

		//
		// Public
		//
		public void SetValue(string value)
		{
			valueLabel.Text = value;
		}
    } // End of PlantDetailColumn class
} // End of namespace

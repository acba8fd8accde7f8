/*
 * A horizontal row that summarizes one plant application: an icon, a large temperature, and two
 * title/value pairs for setpoint and fire rate. The constructor adds the children left to right
 * with the placeholders "--°F" and "--%" and keeps references to the icon and value labels.
 * SetValues can then replace them later without rebuilding the layout. The private helpers give
 * each piece its shared styling.
 */
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.PlantOverview {

    //
    // Is a Xamarin.Forms.StackLayout
    //
    public class PlantApplicationView : StackLayout {

        /// <summary>
        /// Set once in the constructor and updated only through SetValues.
        /// </summary>
        Image 	iconImage;
        Label 	temperatureLabel;
        Label   setpointLabel;
        Label   fireRateLabel;
 
        /// <summary>
        /// The two titles are fixed here; only the icon, temperature and values change afterward.
        /// </summary>
        public PlantApplicationView(PlantApplicationIconID iconID, string setpointTitle, string fireRateTitle ) : base()
		{ 
            Orientation = StackOrientation.Horizontal;
			Padding = new Thickness (0, 20, 0, 25);

			// Image
			iconImage = IconImage(iconID);
            Children.Add(iconImage);

            // Temperature
            temperatureLabel = LabelFactory.GetLabel("--°F", 32,
                                                     Colors.textBlack,
                                                     CustomFont.Brutal_Regular);
            temperatureLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            temperatureLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            Children.Add(temperatureLabel);

			//
			// Add Setpoint
			//
			StackLayout setpointStack = TitleValueStack();
            // The stack is added before its labels are filled in, with the title placed above the
            // value.
            Children.Add(setpointStack);
			setpointStack.Children.Add(TitleLabel(setpointTitle));
			setpointLabel = ValueLabel();
			setpointStack.Children.Add(setpointLabel);

			//
			// Add FireRate
			//
			StackLayout fireRateStack = TitleValueStack();
			Children.Add(fireRateStack);
			fireRateStack.Children.Add(TitleLabel(fireRateTitle));
            fireRateLabel = ValueLabel();
			fireRateStack.Children.Add(fireRateLabel);
        }

        //
        // Pubilc
        //
        public void SetValues (
			string imageName,
			string temperature,
			string setpoint, 
			string fireRate)
		{
			// The image name passed here replaces the icon chosen from iconID. Every call
			// overwrites all four parts together.
			iconImage.Source = imageName;

			temperatureLabel.Text = temperature;
			setpointLabel.Text = setpoint;
			fireRateLabel.Text = fireRate;
		}

		//
		// Private
		//
		Image IconImage(PlantApplicationIconID iconID)
		{
			// DomesticHotWater and Other have their own icons; every other id falls back to
			// icon_plant_sh.
			string imageName = "icon_plant_sh";

			if (iconID == PlantApplicationIconID.DomesticHotWater)
			{
				imageName = "icon_plant_dhw";

			} else if (iconID == PlantApplicationIconID.Other)
			{
				imageName = "icon_plant_o";
			}

			Image image = new Image
			{
				Source = imageName,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 10, 0),
			};
			return image;
		}

		StackLayout TitleValueStack()
		{
			StackLayout stack = new StackLayout()
			{
				Spacing = 0,

			};
			// The 15-unit left margin separates each title/value pair from whatever precedes it in
			// the row.
			stack.Margin = new Thickness(15, 0, 0, 0);
			stack.VerticalOptions = LayoutOptions.Center;
			return stack;
		}

		Label TitleLabel(string title)
		{
			Label label = LabelFactory.GetLabel(title, 15,
			                                    Colors.textLightGrey,
			                                    CustomFont.Helvetica_45_Light);
			label.HorizontalOptions = LayoutOptions.CenterAndExpand;
			return label;
		}

		Label ValueLabel()
		{
			// "--%" shows until SetValues supplies a real value.
			Label label = LabelFactory.GetLabel("--%", 21,
			                                    Colors.textBlack,
			                                    CustomFont.Brutal_Regular);
			label.HorizontalOptions = LayoutOptions.CenterAndExpand;
			return label;
		}
   } // End of PlantApplicationView class
} // End of namespace

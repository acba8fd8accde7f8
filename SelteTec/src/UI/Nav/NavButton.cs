/*
 * Shows a horizontal navigation row made of an optional icon and a text label. A tap first runs
 * the row's own highlight handler, then the handler passed in by the owner. ShowSelected and
 * Unselect swap the icon between its plain and "_o" image, change the label colour and toggle
 * IsEnabled, so a highlighted row ignores taps until its owner unselects it.
 */
using System;
using Xamarin.Forms;
using SelteTec.Constants;
using SelteTec.Styles;
using SelteTec.UI.Factories;

namespace SelteTec.UI.Nav
{
	public class NavButton : Xamarin.Forms.StackLayout
	{
        public string ImageName;
		public string Title;
        public NavCommand navCommand;

		Image iconImage;
		Label label;

		public NavButton(string title, NavCommand command, EventHandler eventHandler, string imageName = null)
		{
			Orientation = StackOrientation.Horizontal;
			HeightRequest = 40;

			ImageName = imageName;
			Title = title;
			navCommand = command;

			// Add tap gesture recognizer
			var tapRecognizer = new TapGestureRecognizer();
			// Subscribed before the owner's handler, so the row is already highlighted when the
			// owner reacts to the tap.
			tapRecognizer.Tapped += OnTapped;
			tapRecognizer.Tapped += eventHandler;
			GestureRecognizers.Add(tapRecognizer);

			label = new Label();
            label.Text = title;
            label.TextColor = Styles.Colors.navBotomButtonText;
            label.BackgroundColor = Color.Transparent;

			label.HeightRequest = 40;
			label.FontSize = 17;
			label.Margin = new Thickness(26, 0, 0, 0);
			label.HorizontalOptions = LayoutOptions.Start;
			label.FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular);
			
			// Icon rows are slightly shorter and use white text placed close to the icon;
			// text-only rows keep the wider left margin.
			if (imageName != null) {
				HeightRequest = 38;
				label.HeightRequest = 38;
				label.TextColor = Colors.white;
				label.Margin = new Thickness(6, 8, 0, 0);

				iconImage = new Image();
				iconImage.Source = ImageName + ".png";

				Children.Add(iconImage);
			}

			Children.Add(label);
		}

		void OnTapped(object sender, EventArgs args)
		{
			ShowSelected ();
		}

		/// <summary>
		/// Only icon rows and the row titled exactly "Plant Overview" change appearance here; any
		/// other text row stays enabled and looks the same. Example: image name
		/// "icon_menu_trending" becomes source "icon_menu_trending_o.png".
		/// </summary>
		public void ShowSelected()
		{
			if (iconImage != null) {
				iconImage.Source = ImageName + "_o.png";

				label.TextColor = Colors.green;
				IsEnabled = false;
			} else if (Title == "Plant Overview") {
				label.TextColor = Colors.textWhite;
				IsEnabled = false;
			}
		}

		public void Unselect()
		{
			if (iconImage != null) {
				iconImage.Source = ImageName + ".png";

				label.TextColor = Colors.white;
				IsEnabled = true;
			} else if (Title == "Plant Overview") {
				label.TextColor = Colors.navBotomButtonText;
				IsEnabled = true;
			}
		}
	}
}

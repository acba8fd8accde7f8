/*
 * Builds preconfigured Xamarin.Forms buttons, plus one button-like navigation row, using the app's
 * shared colours, fonts and sizes. Each method returns a new control, which the caller adds to its
 * own layout. StringButton and IntegerButton both go through ControlListButton, so all list
 * buttons share one style. BottomButton and ManualModeButton adjust their margins or height for
 * the device idiom or the platform.
 */
using System;
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.UI.Factories
{
	public static class ButtonFactory
	{

		static ButtonFactory()
		{

		}


		/// <summary>
		/// When text is given it is upper-cased; when it is null, Text is left unset. The handler
		/// is attached to AEBottomButton's own OnClicked event.
		/// </summary>
		public static AEBottomButton BottomButton(string text, EventHandler clickedHandler = null)
		{
			var button = new AEBottomButton
			{
				BackgroundColor = Colors.buttonGreen,
				HeightRequest = 50,
				FontSize = 18,
				TextColor = Colors.buttonTextWhite,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.EndAndExpand,
				FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Medium),
				CornerRadius = 10,
				Margin = new Thickness(20, 20)
			};

			if (text != null)
			{
				button.Text = text.ToUpper();
			}

			if (clickedHandler != null)
			{
				button.OnClicked += clickedHandler;
			}

			// On tablets the bottom margin grows from 20 to 35 and the other sides stay at 20.
			// This replaces the whole Margin set above.
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				button.Margin = new Thickness(20, 20, 20, 35);
			}

			return button;
		}

		public static Button StringButton(string text)
		{
			return ControlListButton(text);
		}

		public static Button IntegerButton(Int32 value)
		{
			return ControlListButton(value.ToString());
		}

		/// <summary>
		/// StringButton and IntegerButton both end here, so list buttons look the same. An int
		/// becomes text through ToString, which uses the current culture.
		/// </summary>
		public static Button ControlListButton(string text)
		{
			return new ButtonWithPadding(40)
			{
				BackgroundColor = Colors.buttonGreen,
				HeightRequest = 38,
				FontSize = 15,
				TextColor = Colors.buttonTextWhite,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Text = text,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 10
			};
		}

		public static Button ManualModeButton(string text)
		{
			var button = new Button
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 30,
				Margin = new Thickness(0, 0, 0, 0),
				FontSize = 15,
				TextColor = Colors.manualModeText,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Text = text,
				FontFamily = LabelFactory.CustomFontName(CustomFont.Helvetica_65_Medium),
			};

			// Android gets 4 more units of height and a -2 top margin, which shifts the button up
			// slightly.
			if (Device.RuntimePlatform == Device.Android)
			{
				button.HeightRequest = 34;
				button.Margin = new Thickness(0, -2, 0, 0);
			}

			return button;
		}


		/// <summary>
		/// Returns a plain horizontal row, not a Button, and adds no tap handling, so callers must
		/// attach their own gesture recognizer. The children are the icon (only when a name is
		/// given), then the title, then the chevron.
		/// </summary>
		public static StackLayout IconNavigationButton(string title, string iconImageName = null)
		{
			var navButtonStack = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				HeightRequest = 60,
				Spacing = 15,
				Padding = new Thickness(15, 0, 15, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Colors.white
			};

			if (iconImageName != null)
			{
				var iconImage = new Image()
				{
					Source = iconImageName
				};

				navButtonStack.Children.Add(iconImage);
			}

			var navTitle = LabelFactory.GetLabel(title, 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
			navTitle.VerticalOptions = LayoutOptions.Center;
			navButtonStack.Children.Add(navTitle);

			var navChevron = ImageFactory.NavigationChevron();
			navButtonStack.Children.Add(navChevron); 


			return navButtonStack;
		}



	}
}

/*
 * Builds the side navigation page, exposed as a shared instance, as one scrolling column. The
 * column holds a logo header, a unit section with name, model and serial labels over six unit
 * buttons, and a lower section of four general buttons. Each button's tap reaches OnButtonTapped,
 * which either opens an external web page or asks RootPage to navigate to the button's section. It
 * also tracks the selected button so the previous one can be unselected. ConfigureWithUnit and
 * ShowNotConnected switch label texts and button visibility to match the connected unit. Both rely
 * on fields that the constructor's builder methods assign.
 */
using System;

using Xamarin.Forms;
using SelteTec.Classes;
using SelteTec.Constants;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;

using SelteTec.UI.Factories;
using SelteTec.DependencyServices;

namespace SelteTec.UI.Nav
{
	public sealed class RootNav : ContentPage
	{
		// SINGLETON IMPLEMENTATION
		private static readonly RootNav instance = new RootNav();
		public static RootNav Instance {
			get {
				return instance;
			}
		}

        public NavButton unitStatusButton;
        public NavButton trendingButton;
        public NavButton diagnosticsButton;
        public NavButton calibrationButton;
        public NavButton ezSetupButton;
        public NavButton advancedSetupButton;

        public NavButton plantOverviewButton;
        public NavButton deviceListButton;
        public NavButton serviceFormsButton;
        public NavButton onAERButton;

        /// <summary>
        /// Last button passed to OnButtonTapped; null until the first tap or ConfigureWithUnit
        /// call, so no Unselect happens that first time.
        /// </summary>
        private NavButton selectedButton = null;

        private Label nameLabel, managerLabel, modelLabel, serialNumberLabel;

        public RootNav()
		{
			this.Title = "Root Nav";
			this.Icon = "icon_hamburger.png";
			this.Padding = new Thickness (0, 0, 0, 0);

			var stack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.navBotomGrey,
				Spacing = 0,
				Padding = new Thickness(0,0,0,0), Margin = new Thickness(0,0,0,0)
			};

            // The builder methods assign the label and button fields used later, so they must run
            // here before ConfigureWithUnit or ShowNotConnected is called.
            stack.Children.Add(TopHeader());
			stack.Children.Add(DeviceNav());
            stack.Children.Add(BottomNav());

            Content = new ScrollViewNoBars {
				Content = stack
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		/// <summary>
		/// With a unit, shows its name and serial and all six unit buttons, and shows Plant
		/// Overview only for a manager unit; without one, hides them through ShowNotConnected.
		/// Either way it then routes to the unit status section and highlights that button.
		/// ShowSelected is called directly because the tap recognizer's own highlight handler does
		/// not run on this path.
		/// </summary>
		public void ConfigureWithUnit(Unit unit = null)
		{
			if (unit == null) {
				// there's no unit connected
				ShowNotConnected();
			} else {
				nameLabel.Text = unit.GetModelNameString();
				modelLabel.Text = unit.serialNumber;
				serialNumberLabel.Text = "Manager";

				managerLabel.IsVisible = false;

				unitStatusButton.IsVisible = true;
				trendingButton.IsVisible = true;
				diagnosticsButton.IsVisible = true;
				calibrationButton.IsVisible = true;
				ezSetupButton.IsVisible = true;
				advancedSetupButton.IsVisible = true;

				modelLabel.IsVisible = true;
				serialNumberLabel.IsVisible = true;

				// The serial label text set above is replaced here: it reads "Manager" only for
				// manager units and is empty otherwise.
				if (unit.isManager){
					plantOverviewButton.IsVisible = true;
					serialNumberLabel.Text = "Manager";
				} else {
					plantOverviewButton.IsVisible = false;
					serialNumberLabel.Text = "";
				}
			}

			// Passing the button as sender lets OnButtonTapped read its command and make it the
			// selected button, unselecting whichever was selected before.
			OnButtonTapped (unitStatusButton, null);
			unitStatusButton.ShowSelected ();
		}

		/// <summary>
		/// Hides the unit buttons, Plant Overview and the detail labels; the Device List, Service
		/// Form and web-link buttons stay visible.
		/// </summary>
		public void ShowNotConnected()
		{
			nameLabel.Text = "Not Connected";
			unitStatusButton.IsVisible = false;
			trendingButton.IsVisible = false;
			diagnosticsButton.IsVisible = false;
			calibrationButton.IsVisible = false;
			ezSetupButton.IsVisible = false;
			advancedSetupButton.IsVisible = false;
			plantOverviewButton.IsVisible = false;

			managerLabel.IsVisible = false;
			modelLabel.IsVisible = false;
			serialNumberLabel.IsVisible = false;
		}

		StackLayout TopHeader()
		{
			var stack = new StackLayout {
				Padding = new Thickness(0,0,0,0), Margin = new Thickness(0),
				Orientation = StackOrientation.Horizontal,
                BackgroundColor = Colors.navTopGrey,
				Spacing = 0
			};

			var selteTecLabel = new Label
			{
				FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular),
				Text = "Edge",
                TextColor = Colors.green,
				FontSize = 34,
				Margin = new Thickness(17, 65, 0 ,0),
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			// Tapping the logo image opens the version alert from ShowVersionInfo.
			var niceBug = new Image ();
			niceBug.Source = "icon_nav_logo_bug.png";
			niceBug.HorizontalOptions = LayoutOptions.End;
			niceBug.Margin = new Thickness (0, 63, 15, 0);
			var tapRecognizer = new TapGestureRecognizer ();
			tapRecognizer.Tapped += ShowVersionInfo;
			niceBug.GestureRecognizers.Add (tapRecognizer);

			stack.Children.Add (selteTecLabel);
			stack.Children.Add (niceBug);

			return stack;
		}

        StackLayout DeviceNav()
        {
			var stack = new StackLayout
			{
		                Orientation = StackOrientation.Vertical,
		                BackgroundColor = Colors.navMiddleGrey,
		                Padding = new Thickness(0,0,0,20),
		                Spacing = 0,
			};

			nameLabel = new Label
			{
				TextColor = Colors.white,
				Text = "Fake Unit",
				HorizontalOptions =LayoutOptions.StartAndExpand,
				FontSize = 28,
				FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Medium)
			};

			managerLabel = new Label
			{
				TextColor = Colors.white,
				Text = "Manager",
				HorizontalTextAlignment = TextAlignment.End,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				FontSize = 18,
				Margin = new Thickness(0,10,0,0),
				FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Regular)
			};

			var titleStack = new StackLayout
			{
						Orientation = StackOrientation.Horizontal,
						Padding = new Thickness(17, 25, 17, 0),
						Spacing = 0
			};

			titleStack.Children.Add(nameLabel);
			titleStack.Children.Add(managerLabel);

			stack.Children.Add(titleStack);

			var line = new BoxView
			{
				HeightRequest = 1,
				Margin = new Thickness(15, 0, 0, 0),
                BackgroundColor = Colors.green
			};

			stack.Children.Add(line);

			modelLabel = new Label
			{
				FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Light),
				TextColor = Colors.white,
				Text = "Benchmark 3000",
				HorizontalOptions =LayoutOptions.StartAndExpand,
				FontSize = 15
			};

			serialNumberLabel = new Label
			{
				FontFamily = LabelFactory.CustomFontName(CustomFont.Brutal_Light),
				TextColor = Colors.white,
				Text = "SN: 123456789",
				HorizontalTextAlignment = TextAlignment.End,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				FontSize = 15
			};

			var modelStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(17, 3, 17, 10),
				Spacing = 0,
			};

			modelStack.Children.Add(modelLabel);
			modelStack.Children.Add(serialNumberLabel);

			stack.Children.Add(modelStack);

			// Navigation buttons

			unitStatusButton = new NavButton("Unit Status", NavCommand.UnitStatus, OnButtonTapped, "icon_menu_unit_status");
			unitStatusButton.Margin = new Thickness (0, 5.0, 0, 0);
            stack.Children.Add(unitStatusButton);

            trendingButton = new NavButton("Trending", NavCommand.Trending, OnButtonTapped, "icon_menu_trending");
            stack.Children.Add(trendingButton);

            diagnosticsButton = new NavButton("Diagnostics", NavCommand.Diagnostics, OnButtonTapped, "icon_menu_diagnostics");
            stack.Children.Add(diagnosticsButton);

            calibrationButton = new NavButton("Calibration", NavCommand.Calibration, OnButtonTapped, "icon_menu_calibration");
            stack.Children.Add(calibrationButton);

            ezSetupButton = new NavButton("EZ Setup", NavCommand.EZSetup, OnButtonTapped, "icon_menu_ez_setup");
            stack.Children.Add(ezSetupButton);

            advancedSetupButton = new NavButton("Advanced Setup", NavCommand.AdvancedSetup, OnButtonTapped, "icon_menu_advanced_setup");
            stack.Children.Add(advancedSetupButton);

			return stack;
        }

		/// <summary>
		/// The sender must be a NavButton: the as-cast gives null for anything else, and the next
		/// line reads its command. On a real tap the button's own handler has already highlighted
		/// it, so only the previous selection is reset here.
		/// </summary>
		void OnButtonTapped(object sender, EventArgs args)
		{
            NavButton tappedButton = sender as NavButton;

            // The OnAER command opens an external page in the device browser instead of navigating
            // inside the app.
            if (tappedButton.navCommand == NavCommand.OnAER)
            {
                Device.OpenUri(new Uri("https://portal.example/login"));
            }
            else
            {
                RootPage.Instance.NavigateToSection(tappedButton.navCommand);
            }

            // A text-only row other than Plant Overview stays enabled, so tapping it twice calls
            // Unselect on itself, which has no visible effect.
            if (selectedButton != null)
            {
                selectedButton.Unselect();
            }

            selectedButton = tappedButton;
		}

        /// <summary>
        /// The lower buttons get no icon name, so they render as text-only rows; of these, only
        /// Plant Overview shows a selected state.
        /// </summary>
        StackLayout BottomNav()
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
				Padding = new Thickness(0, 0, 0, 60),
				Spacing = 0,
            };

			var navStripe = new Image();
			navStripe.Source = "nav_stripe.png";
			navStripe.HorizontalOptions = LayoutOptions.End;
			navStripe.Margin = new Thickness (0, 0, 0, 8);

			stack.Children.Add (navStripe);

			// Shown or hidden later by ConfigureWithUnit and ShowNotConnected, unlike the other
			// three lower buttons.
			plantOverviewButton = new NavButton("Plant Overview", NavCommand.PlantOverview, OnButtonTapped);
            stack.Children.Add(plantOverviewButton);

            deviceListButton = new NavButton("Device List", NavCommand.DeviceList, OnButtonTapped);
            stack.Children.Add(deviceListButton);

            serviceFormsButton = new NavButton("Service Form", NavCommand.ServiceForms, OnButtonTapped);
            stack.Children.Add(serviceFormsButton);

            onAERButton = new NavButton("onAER", NavCommand.OnAER, OnButtonTapped);
            stack.Children.Add(onAERButton);

            return stack;
        }

		/// <summary>
		/// Resolves the platform's IAppVersion implementation through DependencyService, once per
		/// value, and shows the version string and build number on two lines of an alert; the alert
		/// call is not awaited.
		/// </summary>
		void ShowVersionInfo(object sender, EventArgs args)
		{
			string versionName = DependencyService.Get<IAppVersion>().GetVersion();
			int buildNumber = DependencyService.Get<IAppVersion>().GetBuild();

			string versionInfo = "Version: " + versionName + "\n" + "Build: " + buildNumber;
			DisplayAlert("App Version Info", versionInfo, "OK");
		}
    }
}

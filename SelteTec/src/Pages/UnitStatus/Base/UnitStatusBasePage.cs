/*
 * Builds a unit status page the first time a status JSON payload arrives, then rewrites its
 * labels, icons and pipe animations on every later payload. OnJsonStringRecieved drives the whole
 * flow: it deserializes the payload and, when configured to, stores the unit model and dual-fuel
 * flag. It then calls MainStack once to create the layout and pushes values into the label fields
 * that the builder methods assigned. The isSmartPlate flag selects between two layouts with
 * different temperature boxes, pipes and detail rows, and the update code follows the same choice
 * because only the chosen set of labels and pipes exists. Layout numbers depend on Tablet or Phone
 * and on the unit model family, and the pipe overlay is positioned only after the unit image
 * reports its size. Tapping the status area, a bottom navigation button or a numbered event label
 * pushes another page.
 */
using System;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Collections.Generic;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects.UnitStatus;
using Xamarin.Forms.Internals;
using SelteTec.Structs;
using SkiaSharp;
using SelteTec.UI.Animations;
using System.Threading.Tasks;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.Readers;
using SelteTec.Classes;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Pages.PlantOverview;

namespace SelteTec.Pages.UnitStatus.Base
{
	public class UnitStatusBasePage : BasePage
	{

		/// <summary>
		/// When true, MainStack appends the row of four navigation buttons; it is read only while
		/// the layout is first built, so changing it later has no effect on an existing page.
		/// </summary>
		protected bool canShowBottomNavigation = false;
		/// <summary>
		/// When true, the unit model, family and dual-fuel flag come from the payload's um and df
		/// values instead of user.currentUnit; GetUnitModelFamily, GetUnitModel and
		/// GetUnitDualFuelEnabled all switch on it.
		/// </summary>
		protected bool needsUnitModelFromJSON = false;
		/// <summary>
		/// Raw model text from the payload; null until a payload has been handled with
		/// needsUnitModelFromJSON set.
		/// </summary>
		string plantUnitModel;
		bool isDualFuel;

		/// <summary>
		/// Selects the SmartPlate variant in every builder and in the update code; it must be set
		/// before the first payload arrives, since the layout is built only once.
		/// </summary>
		public bool isSmartPlate = false;

		/// <summary>
		/// Private page UI Refs
		/// </summary>
		Image statusImage;
		Label statusLabel;
		Label faultLabel;
		/// <summary>
		/// In SmartPlate mode only setpointLabel, outletLabel and upperInletLabel are created; the
		/// others stay null and are written only in the non-SmartPlate branch of the update.
		/// </summary>
		Label setpointLabel, outletLabel, airInletLabel, upperInletLabel, lowerInletLabel, exhaustLabel;
		/// <summary>
		/// Kept so the upper inlet box can be hidden when the payload has no ui value.
		/// </summary>
		StackLayout upperInletView;
		/// <summary>
		/// Overlay holding the pipe animations; it starts transparent and OnUnitImageSizeChanged
		/// fades it in once it has been positioned.
		/// </summary>
		StackLayout pipeView;
		StackLayout temperatureStack;
		/// <summary>
		/// Detail row values; SetLabelValue hides each label's row when its value is empty.
		/// </summary>
		Label valveStatusLabel, flameStrengthLabel, blowerVoltageLabel, o2Label, startLevelLabel, stopLevelLabel, inputFireRateLabel, outputFireRateLabel;
        /// <summary>
        /// Detail row values created and written only in SmartPlate mode.
        /// </summary>
        Label spValvePositionLabel, spAddressLabel;


		/// <summary>
		/// In SmartPlate mode only heatPipe and cool1Pipe are created; the other three remain null.
		/// </summary>
		UnitPipeAnimationView heatPipe, intakePipe, cool1Pipe, cool2Pipe, exhaustPipe;

		Image backgroundImage;

		/// <summary>
		/// When true, MainStack appends the list of numbered event labels built by
		/// TestEventsListView.
		/// </summary>
		protected bool showTestEventsListView = false;

		/// <summary>
		/// Recomputed from the status colour on each payload; OnStatusLabelSelected navigates only
		/// while it is true.
		/// </summary>
		bool titleHasClickableStatus = false;
		/// <summary>
		/// Payload fid value, handed to the fault page opened from the status area.
		/// </summary>
		string faultID;

		public UnitStatusBasePage(string pageName) : base(pageName)
		{
			pageDataShouldRefresh = true;
		}

		/// <summary>
		/// The order of steps matters here: the unit model is stored before the first layout is
		/// built because MainStack reads the model family for image and margin choices, and the
		/// layout must exist before any label field is written.
		/// </summary>
		protected override void OnJsonStringRecieved(string jsonString)
		{
		
			JsonUnitStatusPage jsonObj = JsonConvert.DeserializeObject<JsonUnitStatusPage>(jsonString);

			jsonObj.ror = true;

			ConfigureWithBaseJson(jsonObj);

			// Stored before MainStack runs, so the image name and margins use the payload's model
			// on the first build.
			if (needsUnitModelFromJSON) {
				plantUnitModel = jsonObj.um;
				isDualFuel = jsonObj.df;
			}

			// On first entry
			if (!pageContentLoaded) {
				// Later payloads skip this block and reuse the labels and pipes created here.
				StackLayout stack = MainStack();
				Content = GetMainScrollViewWithJson(jsonObj, stack);
			}

			faultID = jsonObj.fid;
			// The usc colour string picks the status icon; the same string decides below whether
			// the status area is tappable.
			statusImage.Source = ImageFactory.UnitStatusIconHex(jsonObj.usc);
			statusLabel.Text = jsonObj.us;
			statusLabel.HorizontalTextAlignment = TextAlignment.Center;
			statusLabel.BackgroundColor = SelteTec.Styles.Colors.darkRed;
			// A non-empty fm shows the fault line under the status; null or empty hides it and
			// leaves its previous text in place.
			if (jsonObj.fm != null && !jsonObj.fm.Equals("")) {
				faultLabel.Text = jsonObj.fm;
				faultLabel.IsVisible = true;
				faultLabel.HorizontalTextAlignment = TextAlignment.Center;
				faultLabel.BackgroundColor = SelteTec.Styles.Colors.darkRed;
			} else {
				faultLabel.IsVisible = false;
			}


			// Compared in lower case, so "Red" or "YELLOW" also make the status tappable; any
			// other colour clears the flag, while a null usc leaves the flag from the previous
			// payload.
			if (jsonObj.usc != null) {
				string a = jsonObj.usc.ToLower();
				if (a == "red" || a == "yellow") {
					titleHasClickableStatus = true;
				} else {
					titleHasClickableStatus = false;
				}
			}

			// The same string is deserialized a second time into the SmartPlate shape, whose
			// values use the keys dhws, dhwo, bi, vp and a.
			if (isSmartPlate)
            {
				JsonSmartPlateStatusPage smartPlateStatus = JsonConvert.DeserializeObject<JsonSmartPlateStatusPage>(jsonString);

				setpointLabel.Text = smartPlateStatus.dhws;
				outletLabel.Text = smartPlateStatus.dhwo;
				upperInletLabel.Text = smartPlateStatus.bi;

                // Detail values go through SetLabelValue so that an empty value hides the whole
                // row instead of showing a blank.
                SetLabelValue(spValvePositionLabel, smartPlateStatus.vp);
                SetLabelValue(spAddressLabel, smartPlateStatus.a);
            } else
            {
				// Temperature labels are set directly: a null value leaves the box visible with
				// empty text.
				setpointLabel.Text = jsonObj.sp;
				outletLabel.Text = jsonObj.o;
				airInletLabel.Text = jsonObj.ai;
				upperInletLabel.Text = jsonObj.ui;
				lowerInletLabel.Text = jsonObj.li;
				exhaustLabel.Text = jsonObj.e;

				SetLabelValue(valveStatusLabel, jsonObj.vs);
				SetLabelValue(flameStrengthLabel, jsonObj.fs);
				SetLabelValue(blowerVoltageLabel, jsonObj.bv);
				SetLabelValue(o2Label, jsonObj.o2);
				SetLabelValue(startLevelLabel, jsonObj.stl);
				SetLabelValue(stopLevelLabel, jsonObj.spl);
				SetLabelValue(inputFireRateLabel, jsonObj.ifr);
				SetLabelValue(outputFireRateLabel, jsonObj.ofr);
			}
			// Every pipe follows the payload's animate flag here. UpdatePipAnimationState skips pipes that were not
			// created, such as intake, cool2 and exhaust in SmartPlate mode.
			bool pipesAnimate = jsonObj.ap;
			UpdatePipAnimationState(heatPipe, pipesAnimate);
			UpdatePipAnimationState(intakePipe, pipesAnimate);
			UpdatePipAnimationState(cool1Pipe, pipesAnimate);
			UpdatePipAnimationState(cool2Pipe, pipesAnimate);
			UpdatePipAnimationState(exhaustPipe, pipesAnimate);


			// Only the standard layout hides the upper inlet; in SmartPlate mode upperInletView
			// holds the boiler inlet and always stays visible.
			if (!isSmartPlate)
            {
				// Opacity rather than IsVisible keeps the hidden box and its pipe taking up space,
				// so the remaining boxes stay aligned with the unit image.
				if (jsonObj.ui == null)
				{
					upperInletView.Opacity = 0;
					cool1Pipe.Opacity = 0;
				}
				else
				{
					upperInletView.Opacity = 1;
					cool1Pipe.Opacity = 1;
				}
			}
		
		}

		/// <summary>
		/// Shows or hides the label's parent, which DetailDataRowStack builds as a horizontal row
		/// of title and value. Null or empty text hides the row; anything else shows it. The text
		/// is assigned in both cases, so a hidden row still holds the latest value, and a label
		/// without a View parent only has its text set.
		/// </summary>
		private void SetLabelValue(Label label, string text)
        {
			View parent = label.Parent as View;
			if (parent != null)
            {
				if (String.IsNullOrEmpty(text))
				{
					parent.IsVisible = false;
				}
				else
				{
					parent.IsVisible = true;
				}

			}

			label.Text = text;
        }

		/// <summary>
		/// Tolerates null so the update code can pass all five pipe fields in either layout.
		/// </summary>
		private void UpdatePipAnimationState(UnitPipeAnimationView pipeView, bool animate)
		{
			if (pipeView != null) {
				pipeView.Animate = animate;
			}
		}
		#region Private Setup


		StackLayout MainStack()
		{
			// Builds the whole page tree and assigns every control field the update code uses. On
			// phones the graphic grid sits on top with the detail rows below it; on tablets a
			// horizontal row puts the status and white detail rows on the left and the unit
			// drawing on the right, followed by the model name row.
			StackLayout mainStack = new StackLayout();

			// The background, the stripe and the content stack all go into cell 0,0 of this grid,
			// so the content is drawn over the images.
			var mainGrid = SelteTec.DRANEDOR.Utils.UIUtils.SimpleGridForViewStacking();
			mainStack.Children.Add(mainGrid);

			backgroundImage = new Image() { Source = "background_unit_status_green.jpg" };
			backgroundImage.Aspect = Aspect.AspectFill;
			mainGrid.Children.Add(backgroundImage, 0, 0);

			var stripeImage = new Image() { Source = "background_unit_status_stripe.png" };
			stripeImage.HorizontalOptions = LayoutOptions.Start;
			stripeImage.VerticalOptions = LayoutOptions.End;
			// The -1 bottom margin extends the stripe one unit past the bottom edge of the grid.
			stripeImage.Margin = new Thickness(0, 0, 0, -1);
			mainGrid.Children.Add(stripeImage, 0, 0);

			StackLayout containerStack = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};
			if (Tablet())
			{
				containerStack.Orientation = StackOrientation.Horizontal;
				containerStack.Margin = new Thickness(0, 20, 0, 30);
			}

			mainGrid.Children.Add(containerStack);

			var leftStack = new StackLayout()
			{
				Margin = new Thickness(20, 15, 20, 0)
			};
			if (Tablet())
			{
				leftStack.Margin = new Thickness(20, 30, 20, 0);
			}


			containerStack.Children.Add(leftStack);

			StackLayout statusStack = StatusStack();
			leftStack.Children.Add(statusStack);



			// One-cell grid: the pipes, the unit image and the temperature boxes are all added to
			// cell 0,0 and drawn on top of each other in that order.
			var deviceStack = new Grid();

			deviceStack.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			deviceStack.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
			deviceStack.HorizontalOptions = LayoutOptions.FillAndExpand;

			containerStack.Children.Add(deviceStack);

			pipeView = PipesStack();
			pipeView.HorizontalOptions = LayoutOptions.FillAndExpand;
			pipeView.VerticalOptions = LayoutOptions.Start;
			// Kept transparent until OnUnitImageSizeChanged has moved it into place.
			pipeView.Opacity = 0;
			deviceStack.Children.Add(pipeView);

			// The file name is built in steps. For example, family Benchmark2500_3000 on a tablet
			// gives unit_2500_3000_lg.png, and SmartPlate on a phone gives unit_smartplate.png
			// whatever the family. Any family not listed keeps unit_750_1000.
			string imageName = "unit_750_1000";
			UnitModelFamily family = GetUnitModelFamily();
			if (family == UnitModelFamily.Benchmark1500_2000)
			{
				imageName = "unit_1500_2000";
			}
			else if (family == UnitModelFamily.Benchmark2500_3000)
			{
				imageName = "unit_2500_3000";
			}
			else if (family == UnitModelFamily.Benchmark5000_6000)
			{
				imageName = "unit_5000_6000";
			}


			if (isSmartPlate)
            {
				imageName = "unit_smartplate";
            }

			if (Tablet())
			{
				imageName = imageName + "_lg";
			}


			imageName = imageName + ".png";
			Image deviceImage = new Image() { Source = imageName };

			deviceImage.HorizontalOptions = LayoutOptions.Center;
			deviceImage.Margin = new Thickness(0, 38, 0, 0);



			// Overriding our scaling mechanisms to make this dynamic.
			deviceImage.SizeChanged += OnUnitImageSizeChanged;

			deviceStack.Children.Add(deviceImage, 0, 0);


			// Builds the temperature boxes for the active layout and assigns their label fields.
			temperatureStack = TemperatureStack();
                

			temperatureStack.HorizontalOptions = LayoutOptions.Center;
			deviceStack.Children.Add(temperatureStack, 0, 0);

			StackLayout detailsStack;
			// Tablet detail rows go in the left column with white text (isWhite true); on phones
			// they are added below the grid with the factory's default colours.
			if (Tablet())
			{
				detailsStack = DetailsStack(true);
				leftStack.Children.Add(detailsStack);

			}
			else
			{
				detailsStack = DetailsStack();
				mainStack.Children.Add(detailsStack);
			}

			if (Tablet())
			{
				mainStack.Children.Add(TabletDeviceNameStack());
			}

			// Both flags are read only here, so they must be set before the first payload arrives.
			if (canShowBottomNavigation)
			{
				mainStack.Children.Add(BottomLinksStack());
			}

			if (showTestEventsListView)
			{
				StackLayout bottomNav = TestEventsListView();
				mainStack.Children.Add(bottomNav);
			}


			return mainStack;
		}


		/// <summary>
		/// Startup animation for pipe views and temperatuer graphics depends on final image sizing.
		/// This is a dynamic method to accomplish the task.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		async void OnUnitImageSizeChanged(object sender, System.EventArgs args)
		{
			// Runs whenever the unit image size changes. It gives the image an 80-unit right
			// margin, and gives the temperature stack the image's width plus an 80-unit left
			// margin, so the boxes line up over the drawing. The pipe overlay's left margin
			// becomes half its parent's width (300 for a 600-wide grid), so the pipes start at the
			// middle; after a 100 ms delay the overlay is made opaque. If the overlay has no View
			// parent yet, the pipes are left untouched.
			Image image = sender as Image;

			int offset = 80;


			Trace("        Detribus Width: " + image.Width);

			var imageMargin = image.Margin;
			imageMargin.Right = offset;
			image.Margin = imageMargin;

			temperatureStack.WidthRequest = image.Width;

			var temperatureMargin = temperatureStack.Margin;
			temperatureMargin.Left = offset;
			temperatureStack.Margin = temperatureMargin;


			if (pipeView != null) {
				var pipeMargin = pipeView.Margin;
				View parent = pipeView.Parent as View;
				if (parent != null) {
					pipeMargin.Left = parent.Width / 2;
					pipeView.Margin = pipeMargin;
					await Task.Delay(100);
					pipeView.Opacity = 1;
				}
			}

		}


		/// <summary>
		/// Stacks the tablet status devide name.
		/// </summary>
		/// <returns>The tablet device name stack.</returns>
		StackLayout TabletDeviceNameStack()
		{
			// Uses the same model, MBH and dual-fuel text as the phone header in DetailsStack,
			// with the name on the left and the MBH text pushed to the right. SmartPlate replaces
			// the name and clears the MBH text.
			StackLayout tabletDeviceNameStack = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(30, 20, 30, -10), HorizontalOptions = LayoutOptions.Fill };

			UnitModel unitModel = GetUnitModel();
			string unitModelString = UnitModelUtils.GetUnitModelString(unitModel);
			string unitMbhString = UnitModelUtils.GetUnitMBHString(unitModel);

			if (GetUnitDualFuelEnabled())
			{
				unitMbhString = unitMbhString + " - Dual Fuel";
			}

			if (isSmartPlate)
            {
				unitModelString = "SmartPlate";
				unitMbhString = "";

			}


			Label deviceNameLabel = LabelFactory.GetLabel(unitModelString, 18, Colors.textBlack, CustomFont.Brutal_Medium);
			deviceNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			tabletDeviceNameStack.Children.Add(deviceNameLabel);

			Label deviceMBHLabel = LabelFactory.GetLabel(unitMbhString, 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
			deviceMBHLabel.HorizontalOptions = LayoutOptions.End;
			tabletDeviceNameStack.Children.Add(deviceMBHLabel);

			return tabletDeviceNameStack;


		}
		#endregion

		#region Page specific setup
		StackLayout StatusStack()
		{
			// The tap recognizer sits on the whole stack, so tapping the icon or either label
			// calls OnStatusLabelSelected.
			StackLayout statusStack = new StackLayout() { Spacing = 0 };

			bool isPhone = Phone();
			TapGestureRecognizer tap = new TapGestureRecognizer();
			tap.Tapped += OnStatusLabelSelected;
			statusStack.GestureRecognizers.Add(tap);



			// Starts with the grey icon until the first payload's usc value replaces it.
			statusImage = new Image() { Source = ImageFactory.UnitStatusIconHex("grey") };
			statusImage.Margin = new Thickness(0, 12, 0, 2);
			statusStack.Children.Add(statusImage);

			StackLayout labelStack = new StackLayout() { Spacing = 0 };
			statusStack.Children.Add(labelStack);


			statusLabel = LabelFactory.GetLabel("asdfa", 20, Colors.textWhite, CustomFont.Helvetica_75_Bold);
			statusLabel.HorizontalTextAlignment = TextAlignment.Center;
			statusLabel.HorizontalOptions = LayoutOptions.Center;
			labelStack.Children.Add(statusLabel);

			faultLabel = LabelFactory.GetLabel("asdfa", 13, Colors.textWhite, CustomFont.Helvetica_55_Roman);
			faultLabel.HorizontalTextAlignment = TextAlignment.Center;
			faultLabel.HorizontalOptions = LayoutOptions.Center;
			// Hidden until a payload carries fault text.
			faultLabel.IsVisible = false;
			labelStack.Children.Add(faultLabel);


			// On phones the labels stretch to the full width, so the dark red background set on
			// each payload spans the whole row.
			if (isPhone)
			{
				labelStack.HorizontalOptions = LayoutOptions.FillAndExpand;
				statusLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
				faultLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
			}

			return statusStack;
		}


		StackLayout TemperatureStack()
		{
			// Both variants assign setpointLabel, outletLabel, upperInletLabel and upperInletView;
			// only the standard variant assigns airInletLabel, lowerInletLabel and exhaustLabel.
			if (isSmartPlate)
            {
				return TemperatureStackSmartPlate();
            }


			StackLayout mainStack = new StackLayout() { Spacing = 0 };
			// The index from 0 to 5 selects both the top margin from TemperatureTopMarginValues
			// and the frame colour in TemperatureDataView.
			setpointLabel = TemperatureValueLabel("-");
			mainStack.Children.Add(TemperatureDataView("sp", setpointLabel, 0));


			outletLabel = TemperatureValueLabel("-");
			mainStack.Children.Add(TemperatureDataView("o", outletLabel, 1));

			airInletLabel = TemperatureValueLabel("-");
			mainStack.Children.Add(TemperatureDataView("ai", airInletLabel, 2));


			upperInletLabel = TemperatureValueLabel("-");
			upperInletView = TemperatureDataView("ui", upperInletLabel, 3);
			mainStack.Children.Add(upperInletView);


			lowerInletLabel = TemperatureValueLabel("-");
			mainStack.Children.Add(TemperatureDataView("li", lowerInletLabel, 4));


			exhaustLabel = TemperatureValueLabel("-");
			mainStack.Children.Add(TemperatureDataView("e", exhaustLabel, 5));


			return mainStack;
		}


		StackLayout TemperatureStackSmartPlate()
		{
			// Uses fixed top margins instead of TemperatureTopMarginValues: each margin set here
			// replaces the one TemperatureDataView assigned. Phone spacing is 56, 30 and 64;
			// tablet spacing is 65, 58 and 90.
			StackLayout mainStack = new StackLayout() { Spacing = 0 };

			int topMargin = 56;
			if (Tablet())
			{
				topMargin = 65;
			}


		
			#region Set Point DWH
			setpointLabel = TemperatureValueLabel("-");
			StackLayout setpointView = TemperatureDataView("dhws", setpointLabel, 0);
			setpointView.Margin = new Thickness(0, topMargin, 0, 0);
			mainStack.Children.Add(setpointView);
			#endregion

			topMargin = 30;
			if (Tablet())
			{
				topMargin = 58;
			}


            #region BoilerInlet
            upperInletLabel = TemperatureValueLabel("-");
            // Reuses upperInletLabel and upperInletView for the boiler inlet, so the update code
            // writes bi into it; index 3 gives it a blue frame.
            upperInletView = TemperatureDataView("bi", upperInletLabel, 3);
            upperInletView.Margin = new Thickness(0, topMargin, 0, 0);
            mainStack.Children.Add(upperInletView);
			#endregion

			topMargin = 64;
			if (Tablet())
			{
				topMargin = 90;
			}

			#region Outlet DWH
			outletLabel = TemperatureValueLabel("-");
			// Index 1 gives the outlet the red frame.
			StackLayout outletView = TemperatureDataView("dhwo", outletLabel, 1);
			outletView.Margin = new Thickness(0, topMargin, 0, 0);
			mainStack.Children.Add(outletView);
			#endregion



			return mainStack;
		}



		/// <summary>
		/// Builds one titled temperature box 74 wide and 50 high. The title comes from GetTerm only
		/// when HasTerm finds the key; otherwise it is empty.
		/// </summary>
		StackLayout TemperatureDataView(string termKey, Label valueLabel, int stackIndex)
		{



			string title = "";
			if (HasTerm(termKey))
			{
				title = GetTerm(termKey);
			}

			StackLayout stack = new StackLayout() { WidthRequest = 74, HeightRequest = 50, Padding = new Thickness(0), Spacing = 2, HorizontalOptions = LayoutOptions.End };

			Label titleLabel = LabelFactory.GetLabel(title, 15, Colors.textWhite, CustomFont.Brutal_Light);
			titleLabel.HorizontalTextAlignment = TextAlignment.Center;
			titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			titleLabel.HeightRequest = 20;
			titleLabel.Margin = new Thickness(0, 0, 0, -3);

			valueLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;

			// Determine if we need to adjust the top margin
			int topMargin = TemperatureTopMarginValues(stackIndex);
			stack.Margin = new Thickness(0, topMargin, 0, 0);

			stack.Children.Add(titleLabel);



			// Temperature CTO are a different shape and have a frame
			if (stackIndex != 0)
			{
				Frame temperatureBg = new Frame() { CornerRadius = 5, HasShadow = false };
				temperatureBg.WidthRequest = 74;
				temperatureBg.HeightRequest = 40;
				temperatureBg.BackgroundColor = Colors.black;
				temperatureBg.HorizontalOptions = LayoutOptions.Center;
				temperatureBg.Margin = new Thickness(0);
				temperatureBg.Padding = new Thickness(0, 0);

				Frame temperatureBg2 = new Frame() { CornerRadius = 4, HasShadow = false };
				temperatureBg2.BackgroundColor = Colors.black;
				temperatureBg2.HorizontalOptions = LayoutOptions.FillAndExpand;
				temperatureBg2.VerticalOptions = LayoutOptions.FillAndExpand;
				temperatureBg2.Margin = new Thickness(1);
				temperatureBg2.Padding = new Thickness(0);

				if (stackIndex == 1)
				{
					// Special treatment for the hot water frame
					temperatureBg.BorderColor = Colors.frameBorderRed;
					temperatureBg.BackgroundColor = Colors.frameBorderRed;
					temperatureBg2.BorderColor = Colors.frameBorderRed;
				}
				else if (stackIndex == 2 || stackIndex == 5)
				{
					temperatureBg.BorderColor = Colors.frameBorderGrey;
					temperatureBg.BackgroundColor = Colors.frameBorderGrey;
					temperatureBg2.BorderColor = Colors.frameBorderGrey;
				}
				else
				{
					temperatureBg.BorderColor = Colors.frameBorderBlue;
					temperatureBg.BackgroundColor = Colors.frameBorderBlue;
					temperatureBg2.BorderColor = Colors.frameBorderBlue;
				}

				stack.Children.Add(temperatureBg);
				temperatureBg.Content = temperatureBg2;
				temperatureBg2.Content = valueLabel;
			}
			else
			{
				stack.Children.Add(valueLabel);
			}


			return stack;

		}


		/// <summary>
		/// Callers pass "-", which stays on screen until the first payload replaces it.
		/// </summary>
		Label TemperatureValueLabel(string text = "")
		{
			Label label = LabelFactory.GetLabel(text, 20, Colors.textWhite, CustomFont.Brutal_Medium);
			label.HorizontalTextAlignment = TextAlignment.Center;
			label.HorizontalOptions = LayoutOptions.Center;



			return label;
		}


		StackLayout PipesStack()
		{
			if (isSmartPlate)
            {
				return PipesStackSmartPlate();
            }


			// The container top is the index 0 margin plus 47: 25 + 47 = 72 on phones and 65 + 47
			// = 112 on tablets. Each pipe then takes the margin of the matching temperature box,
			// and SinglePipeView adds 33 to it.
			int topMargin = TemperatureTopMarginValues();
			topMargin += 47;
			StackLayout textAlignedStack = new StackLayout();
			textAlignedStack.Margin = new Thickness(0, topMargin, 0, 0);


			topMargin = TemperatureTopMarginValues(1);
			heatPipe = SinglePipeView(UnitPipeAnimationView.HeatArrowColor(), UnitPipeAnimationView.HeatPipeColor(), false, topMargin);
			textAlignedStack.Children.Add(heatPipe);

			topMargin = TemperatureTopMarginValues(2);
			// Intake and exhaust pass only an arrow colour and no pipe colour.
			intakePipe = SinglePipeView(UnitPipeAnimationView.IntakeArrowColor(), null, true, topMargin);
			textAlignedStack.Children.Add(intakePipe);

			topMargin = TemperatureTopMarginValues(3);
			cool1Pipe = SinglePipeView(UnitPipeAnimationView.Cool1ArrowColor(), UnitPipeAnimationView.Cool1PipeColor(), true, topMargin);
			textAlignedStack.Children.Add(cool1Pipe);

			topMargin = TemperatureTopMarginValues(4);
			cool2Pipe = SinglePipeView(UnitPipeAnimationView.Cool2ArrowColor(), UnitPipeAnimationView.Cool2PipeColor(), true, topMargin);
			textAlignedStack.Children.Add(cool2Pipe);

			topMargin = TemperatureTopMarginValues(5);
			exhaustPipe = SinglePipeView(UnitPipeAnimationView.ExhaustArrowColor(), null, false, topMargin);
			textAlignedStack.Children.Add(exhaustPipe);


			return textAlignedStack;
		}



		StackLayout PipesStackSmartPlate()
		{

			// Fixed values are used, as in TemperatureStackSmartPlate. The container top is 56 +
			// 47 = 103 on phones and 58 + 47 = 105 on tablets. cool1Pipe sits at 30 + 33 = 63
			// (tablet 65 + 33 = 98) and heatPipe at 64 + 33 = 97 (tablet 90 + 33 = 123).
			int topMargin = 56;
			if (Tablet())
			{
				topMargin = 58;
			}


			topMargin += 47;
			StackLayout textAlignedStack = new StackLayout();
			textAlignedStack.Margin = new Thickness(0, topMargin, 0, 0);

			topMargin = 30;
			if (Tablet())
			{
				topMargin = 65;
			}
			cool1Pipe = SinglePipeView(UnitPipeAnimationView.Cool1ArrowColor(), UnitPipeAnimationView.Cool1PipeColor(), true, topMargin);
			textAlignedStack.Children.Add(cool1Pipe);

			topMargin = 64;
			if (Tablet())
            {
				topMargin = 90;
            }
			heatPipe = SinglePipeView(UnitPipeAnimationView.HeatArrowColor(), UnitPipeAnimationView.HeatPipeColor(), false, topMargin);
			textAlignedStack.Children.Add(heatPipe);


			return textAlignedStack;

		}

		/// <summary>
		/// Every pipe's top margin is the given value plus 33; for example, a phone box margin of 0
		/// becomes 33 and a tablet margin of 9 becomes 42.
		/// </summary>
		UnitPipeAnimationView SinglePipeView(SKPaint arrowColor, SKPaint pipeColor = null, bool flipX = false, float topMargin = 0)
		{
			topMargin += 33;


			var v = new UnitPipeAnimationView(arrowColor, pipeColor, flipX) { Margin = new Thickness(0, topMargin, 0, 0) };

			return v;
		}




		StackLayout DetailsStack(bool isWhite = false)
		{

			// The value labels created here are the ones SetLabelValue later fills and hides on
			// each payload.
			StackLayout mainStack = new StackLayout() { Padding = new Thickness(25, 30, 25, 50) };

			// Tablet has unit type and MB as a different component
			if (Phone())
			{
				UnitModel unitModel = GetUnitModel();
				string unitModelString = UnitModelUtils.GetUnitModelString(unitModel);
				string unitMbhString = UnitModelUtils.GetUnitMBHString(unitModel);

				if (GetUnitDualFuelEnabled())
				{
					unitMbhString = unitMbhString + " - Dual Fuel";
				}

				if (isSmartPlate)
                {
					unitModelString = "SmartPlate";
					unitMbhString = "";

				}


				Label deviceNameLabel = LabelFactory.GetLabel(unitModelString, 20, Colors.black, CustomFont.Helvetica_75_Bold);
				mainStack.Children.Add(deviceNameLabel);
				Label deviceMBHLabel = LabelFactory.GetLabel(unitMbhString, 16, Colors.textGrey, CustomFont.Helvetica_45_Light);
				deviceMBHLabel.Margin = new Thickness(0, -3, 0, 25);
				mainStack.Children.Add(deviceMBHLabel);

				if (isSmartPlate)
                {
					deviceMBHLabel.Margin = new Thickness(0, -3, 0, 0);
				}

			}

			// Row titles come from GetTerm without a HasTerm check, unlike the temperature box
			// titles.
			if (isSmartPlate)
			{
				spValvePositionLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("vp"), spValvePositionLabel, isWhite));

                spAddressLabel = LabelFactory.UnitStatusRowValueLabel("-");
                mainStack.Children.Add(DetailDataRowStack(GetTerm("a"), spAddressLabel, isWhite));
            }
			else
			{
				valveStatusLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("vs"), valveStatusLabel, isWhite));

				flameStrengthLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("fs"), flameStrengthLabel, isWhite));

				blowerVoltageLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("bv"), blowerVoltageLabel, isWhite));

				o2Label = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("o2"), o2Label, isWhite));

				startLevelLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("stl"), startLevelLabel, isWhite));

				stopLevelLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("spl"), stopLevelLabel, isWhite));


				inputFireRateLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("ifr"), inputFireRateLabel, isWhite));



				outputFireRateLabel = LabelFactory.UnitStatusRowValueLabel("-");
				mainStack.Children.Add(DetailDataRowStack(GetTerm("ofr"), outputFireRateLabel, isWhite));
			}
		

			return mainStack;

		}


		/// <summary>
		/// The returned row becomes the value label's parent, which SetLabelValue hides when the
		/// value is empty; isWhite recolours both labels.
		/// </summary>
		StackLayout DetailDataRowStack(string title, Label valueLabel, bool isWhite = false)
		{
			Label titleLabel = SelteTec.UI.Factories.LabelFactory.UnitStatusRowTitleLabel(title);
			titleLabel.Margin = new Thickness(0, 0, 25, 0);



			if (isWhite)
			{
				titleLabel.TextColor = Colors.white;
				valueLabel.TextColor = Colors.white;
			}

			StackLayout stack = new StackLayout() { Orientation = StackOrientation.Horizontal };
			stack.Children.Add(titleLabel);
			stack.Children.Add(valueLabel);

			return stack;
		}




		#endregion


		#region Page initiators


		/// <summary>
		/// Bottoms the nav stack.
		/// </summary>
		/// <returns>The nav stack.</returns>
		StackLayout BottomLinksStack()
		{

			// Each button carries the page type it opens, and all four share
			// OnBottomNavButtonPressed, which creates that type.
			BottomNavButton unitData = new BottomNavButton(GetTerm("rs"), "icon_us_runtime_stats.png", typeof(RuntimeStatisicsPage), Tablet());
			BottomNavButton unitEventHistoryButton = new BottomNavButton(GetTerm("uh"), "icon_us_unit_history.png", typeof(UnitEventHistoryPage), Tablet());
			BottomNavButton aerTrimButton = new BottomNavButton(GetTerm("at"), "icon_us_aertrim.png", typeof(AERTrimPage), Tablet());
			BottomNavButton ignitionSequenceButton = new BottomNavButton(GetTerm("is"), "icon_us_ignition_seq.png", typeof(IgnitionSequencePage), Tablet());

			unitData.OnPressed += OnBottomNavButtonPressed;
			unitEventHistoryButton.OnPressed += OnBottomNavButtonPressed;
			aerTrimButton.OnPressed += OnBottomNavButtonPressed;
			ignitionSequenceButton.OnPressed += OnBottomNavButtonPressed;


			if (Tablet())
			{

				StackLayout tabletStack = new StackLayout();
				tabletStack.Children.Add(unitData);
				tabletStack.Children.Add(unitEventHistoryButton);
				tabletStack.Children.Add(aerTrimButton);
				tabletStack.Children.Add(ignitionSequenceButton);
				tabletStack.Orientation = StackOrientation.Horizontal;
				tabletStack.Spacing = 10;
				tabletStack.Margin = new Thickness(25, 30, 25, 45);

				return tabletStack;
			}
			else
			{

				// Phone layout: a vertical list with a divider above, between and below the four
				// buttons.
				StackLayout bottomStack = new StackLayout();
				bottomStack.Children.Add(CellFactory.CellDivider(false));
				bottomStack.Children.Add(unitData);

				bottomStack.Children.Add(CellFactory.CellDivider(false));
				bottomStack.Children.Add(unitEventHistoryButton);
				bottomStack.Children.Add(CellFactory.CellDivider(false));
				bottomStack.Children.Add(aerTrimButton);

				bottomStack.Children.Add(CellFactory.CellDivider(false));

				bottomStack.Children.Add(ignitionSequenceButton);
				bottomStack.Children.Add(CellFactory.CellDivider(false));
				bottomStack.Spacing = 0;
				bottomStack.Margin = new Thickness(0, 0, 0, 45);

				return bottomStack;
			}
		}


		void OnBottomNavButtonPressed(object sender, EventArgs args)
		{
			// Creates the page through its parameterless constructor and pushes it; the type must
			// derive from BasePage for the cast to yield a page.
			BottomNavButton button = sender as BottomNavButton;
			var newPage = Activator.CreateInstance(button.PageClass) as BasePage;
			Navigation.PushAsync(newPage);
		}

		void OnStatusLabelSelected(object sender, EventArgs args)
		{

			// Only red or yellow status colours open the fault page; other taps do nothing. The
			// page receives the fid from the last payload.
			if (titleHasClickableStatus)
			{
				DynamicPage navPage = new DynamicPage();
				navPage.SetPageID("us_121", false);
				navPage.SetDeviceItemID(faultID);

				Navigation.PushAsync(navPage);
			}


		}


		void OnBottomLinkSelected(object sender, SelectedItemChangedEventArgs args)
		{
			// Setting SelectedItem back to null lets the same row be chosen again; that reset
			// raises the event again with no selection, which the null check returns from.
			ListView listSender = sender as ListView;
			var selectedItem = listSender.SelectedItem;

			if (selectedItem == null)
			{
				return;
			}

			ListViewNavLink nav = (ListViewNavLink)selectedItem;
			var newPage = Activator.CreateInstance(nav.PageClass) as BasePage;
			listSender.SelectedItem = null;
			Navigation.PushAsync(newPage);



		}
		#endregion

		#region Dynamic Placement Functions
		/// <summary>
		/// Returns a top margin for temperature box index 0 to 5, where index 0 is the first box
		/// and the rest are gaps between boxes. Tablets get 65 and then 9, phones get 25 and then
		/// 0, for every model family. An index above 5 throws IndexOutOfRangeException.
		/// </summary>
		int TemperatureTopMarginValues(int index = 0)
		{

			int[] valueArray;


			UnitModelFamily family = GetUnitModelFamily();

			if (Tablet())
			{
				if (family == UnitModelFamily.Benchmark5000_6000)
				{
					valueArray = new int[] { 65, 9, 9, 9, 9, 9 };
				}
				else if (family == UnitModelFamily.Benchmark2500_3000)
				{
					valueArray = new int[] { 65, 9, 9, 9, 9, 9 };
				}
				else if (family == UnitModelFamily.Benchmark1500_2000)
				{
					valueArray = new int[] { 65, 9, 9, 9, 9, 9 };
				}
				else
				{
					valueArray = new int[] { 65, 9, 9, 9, 9, 9 };
				}
			}
			else
			{
				if (family == UnitModelFamily.Benchmark5000_6000)
				{
					valueArray = new int[] { 25, 0, 0, 0, 0, 0 };
				}
				else if (family == UnitModelFamily.Benchmark2500_3000)
				{
					valueArray = new int[] { 25, 0, 0, 0, 0, 0 };
				}
				else if (family == UnitModelFamily.Benchmark1500_2000)
				{
					valueArray = new int[] { 25, 0, 0, 0, 0, 0 };
				}
				else
				{
					valueArray = new int[] { 25, 0, 0, 0, 0, 0 };
				}
			}

			return valueArray[index];



		}
        #endregion

        #region Unit Model helpers


		/// <summary>
		/// These three helpers share one switch, so the layout and the labels describe the same
		/// unit: the stored payload values when needsUnitModelFromJSON is set, user.currentUnit
		/// otherwise.
		/// </summary>
		protected UnitModelFamily GetUnitModelFamily()
        {
			if (needsUnitModelFromJSON)
			{
				return UnitModelUtils.GetUnitModelFamilyFromString(plantUnitModel);
			} else
            {
				return user.currentUnit.unitModelFamily;
			}
        }

		protected UnitModel GetUnitModel()
		{
			if (needsUnitModelFromJSON)
			{
				return UnitModelUtils.GetUnitModelFromString(plantUnitModel);
			}
			else
			{
				return user.currentUnit.unitModel;
			}
		}

		/// <summary>
		/// When reading from the payload, returns the stored df value, which is false until one has
		/// been stored.
		/// </summary>
		protected bool GetUnitDualFuelEnabled()
		{
			if (needsUnitModelFromJSON)
			{
				return isDualFuel;
			}
			else
			{
				return user.currentUnit.isDualFuel;
			}
		}



		#endregion
		#region Dev Stuff
		StackLayout TestEventsListView()
		{
			// Builds one tappable green label per event ID. Each ID is the first number of an
			// entry in the model family's image data, truncated to int; the list is sorted
			// ascending and duplicates are kept.
			StackLayout testEventStack = new StackLayout();


			List<int> eventIDArray = new List<int>();

			var imageDataVars = JsonFaultImageDataHelper.GetJsonFaultImageDataForModelFamily(GetUnitModelFamily());
			foreach (IList<double> d in imageDataVars.imageRatioAndFileImageData)
			{
				int i = (int)d[0];
				eventIDArray.Add(i);

			}

			eventIDArray.Sort();

			foreach (int i in eventIDArray)
			{
				Label btn = LabelFactory.GetLabel(i.ToString(), 18, Colors.textWhite, CustomFont.Helvetica_75_Bold);
				btn.HorizontalOptions = LayoutOptions.FillAndExpand;
				btn.BackgroundColor = Colors.green;
				btn.HeightRequest = 44;
				btn.Margin = new Thickness(20, 2, 20, 2);
				btn.VerticalTextAlignment = TextAlignment.Center;
				btn.HorizontalTextAlignment = TextAlignment.Center;
				TapGestureRecognizer tap = new TapGestureRecognizer();
				tap.Tapped += OnTestImagePlacementPressed;
				btn.GestureRecognizers.Add(tap);

				testEventStack.Children.Add(btn);

			}




			return testEventStack;


		}


		void OnTestImagePlacementPressed(object sender, EventArgs args)
		{
			// Rebuilds an event from the tapped label: the parsed ID is used as both eid and fc,
			// with fixed date and description text. A Unit is assembled from the page's own model
			// helpers, so the details page uses the current model family and dual-fuel flag.
			Label theLabel = sender as Label;
			if (theLabel != null)
			{

				// The text was written by int.ToString in TestEventsListView, so it parses back to
				// the same ID.
				int faultCode = int.Parse(theLabel.Text);
				JsonViewEventDetailsView lastPlantUnitEventJSON = new JsonViewEventDetailsView();

				lastPlantUnitEventJSON.eid = faultCode;
				lastPlantUnitEventJSON.fc = faultCode;
				lastPlantUnitEventJSON.dtt = "12/12 12:12";
				lastPlantUnitEventJSON.et = "This is a fake event used to test image dot placment";
				lastPlantUnitEventJSON.ed = "--";

				UnitModel umodel = GetUnitModel();
				UnitModelFamily umodelF = GetUnitModelFamily();
				bool df = GetUnitDualFuelEnabled();
				Unit placeholderUnit = new Unit(){
					unitModel = umodel,
					unitModelFamily = umodelF,
					isDualFuel = df
				};

				PlantUnitEventDetailsTestPage eventPage = new PlantUnitEventDetailsTestPage(lastPlantUnitEventJSON, placeholderUnit);
				Navigation.PushAsync(eventPage);
			}


		}


		#endregion

	}
}

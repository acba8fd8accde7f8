using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using SelteTec.Data;
using SelteTec.Data.JsonObjects;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Classes;
using SelteTec.Constants;
using SelteTec.Contracts;
using SelteTec.UI;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using SelteTec.Pages.Connection;

using Microsoft.AppCenter.Analytics;

namespace SelteTec.Pages
{	
	/// <summary>
	/// Base for JSON-driven pages: receives page data from User, builds the standard layout, and
	/// runs the poll loop while the page is on stage and current.
	/// </summary>
	public class BasePage : ContentPage, IJsonReaderReceiver, IPasscodeEntryPageDelegate, IButtonActionReciever, IDisposable
	{
		public User user
		{
			get { return User.Instance; }
		}

		public Terms terms
		{
			get { return Terms.Instance; }
		}


		public String pageID { get; private set; }
		public String helpPageID { get; private set; }
		public bool isOnStage { get; private set; }
		public String deviceItemID;

		protected double dataRefreshRate = 5.0;

		protected bool reloadPageText = false;
		protected bool refreshPageOnReappearing = false;
		protected bool receivedInitialData = false;
		protected bool pageContentLoaded = false;
		protected bool pageDataShouldRefresh = false; // true on control pages when the LZ is on, so datapoints continuously update
		private bool sendExitedJsonCommand = true;	// default true so JSON gets the command. Will only change if specified in the page's JSON setup data

		private bool skipSingleRefreshPoll = false;
		private bool pauseAllRefreshPolls = false;
		private int refreshTimerGeneration = 0;

		protected bool bypassConnectionMessages;	// Set by the JSON page.

		private double oldScrollViewY = 0.0;

		protected StackLayout topBannerStack;
		protected StackLayout manualModeBanner;
		protected StackLayout footerStack;

		protected AEBottomButton bottomButton;
		protected StackLayout bottomActivityStack;

		protected LoadingAnimationIcon loadingAnimationIcon;
		protected ToolbarItem navigationBarCloseButton;
		bool pageWasTracked;
		public string trackingName;

		// Constructors -------------------------------------------------------

		public BasePage(string pageName)
		{
			if (String.IsNullOrEmpty(pageName))
			{
				throw new ArgumentException("A page name must be provided");
			}
			this.trackingName = pageName;
			pageWasTracked = false;

			bool isTablet = Tablet();
			if (isTablet)
				BackgroundImage = "background_grey_noise_iPad.png";
			else
				BackgroundImage = "background_grey_noise.png";

			// The back button should *never* have a name (use "Back")
			NavigationPage.SetBackButtonTitle(this, "");

		}

		// Sets up the page with all the common Json data (text, nav bar items, etc.)
		// Every page calls this with the handle of the user.
		// Call this from a derived class to set up the data for a particular page.
		public void SetPageID(string pid, bool loadInitData = true)
		{
			// Store the page ID		
			pageID = pid;

			// Wait until we know which page data we need before showing the loading content.
			ShowPageLoading();
			if (loadInitData)
				LoadInitData();
		}

		// Sets the custom device ID for the page. Currently used for the serial num edit page.
		public void SetDeviceItemID(string deviceID)
		{
			this.deviceItemID = deviceID;
			LoadInitData();
		}

		protected void LoadInitData()
		{
			Trace("LoadInitData");

			bool includeSetupData = true;
			// Setup data is requested only until one response has been handled by
			// ConfigureWithBaseJson; later loads fetch just the values.
			if (receivedInitialData)
			{
				// We already did it once...
				includeSetupData = false;
			}

			user.currentPage = this;
			LoadJsonPageData(includeSetupData);
		}

		protected void LoadRefreshedData()
		{
			Trace("LoadRefreshedData");
			// Do not refresh if we are not on stage...
			if (this.Parent == null)
				return;
			if (!isOnStage)
				return;

			LoadJsonPageData();
		}

		protected void LoadJsonPageData(bool includeSetupData = false, int flags = 0)
		{
			user.GetJsonPageData(this, pageID, includeSetupData, flags, deviceItemID, reloadPageText);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Only the topmost page becomes current and on stage, so pages under a modal neither
			// poll nor take the current-page slot.
			if (IsTopMostPageOnModalStack())
			{
				user.currentPage = this;
				isOnStage = true;
			}

			if (pageID != null)
			{
				
				// Both the refresh check and UpdateManualModeBannerVisibility read
				// user.currentUnit, so the no-device screen must be shown and returned from before
				// either runs.
				if (user.currentUnit == null)
				{
					ShowNoUnitConnected();
					return;
				}
				// Refresh on return is only for pages that already have their first data; the
				// first load is started by SetPageID instead.
				if (receivedInitialData && IsTopMostPageOnModalStack())
				{
					if (refreshPageOnReappearing)
					{
						// Triggers one poll right away instead of waiting a full refresh interval.
						OnRefreshTimerFired();
					}
					else
					{
						CheckIfPageDataShouldRefresh();
					}
				}
			}

			if (IsTopMostPageOnModalStack())
			{
				RunAnalyticsService(true);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Clearing this makes any timer still pending stop without polling.
			isOnStage = false;
			refreshTimerGeneration++;

			if (sendExitedJsonCommand)
			{			
				user.SendJsonExitedPageCommand(pageID);
			}
		}

		public void OnJsonStringReady(string jsonString, string pageID = null)
		{
			OnJsonStringRecieved(jsonString);
			// Runs after every data response, so each reply schedules the next poll; this is what
			// keeps polling alive at dataRefreshRate.
			CheckIfPageDataShouldRefresh();
		}

		protected virtual void OnJsonStringRecieved(string jsonString)
		{
			Trace("User: received JSON data. Please overwrite 'OnJsonDataRecieved' to receive the data");
		}

		// Pages should implement OnJsonStringReady. The string needs to be converted to a JsonBasePage object (done here) and then
		// sent to this function.
		//
		// This function receives the JsonBasePage object and does all the basic setup required for any page.
		protected void ConfigureWithBaseJson(JsonBasePage json)
		{
			if (json == null)
				return;

			// Passcode required.
			if (json.rc == -1)
			{
				ShowPasscodeModal();
				return;
			}

			// Android GATT ERROR or Data Parse error
			if (json.rc == -100)
			{
				return;
			}

			if (json.lt != null)
			{
				terms.AddPageLabelTextFromJson(pageID, json.lt);
				if (json.lt.ContainsKey("pt"))
				{
					string title = json.lt["pt"];
					title = StringUtils.ToTitleCase(title);
					Title = title;
				}
			}

			if (json.trb != null)
			{
				if (json.trb.k != null && json.trb.k.Equals("help"))
				{
					if (json.trb.pid != null)
					{
						AddHelpButtonToolbarItem(json.trb.pid);
					}
				}
			}

			if (json.hbb)	// Hide Back Button
			{
				NavigationPage.SetHasBackButton(this, false);
			}
			if (json.hcmb)	//Has Close Button
			{
				AddCloseButtonToolbarItem(false, json.cmbcd);
			}

			// Send Exiting Page Command only if specified. Defaults to true.
			sendExitedJsonCommand = json.sec;

			// Once true, from a subclass or from earlier JSON, it stays true; a later false from
			// the JSON cannot clear it.
			if (!refreshPageOnReappearing)
			{
				// only change the value if the json says to change. Don't blow out the default.
				refreshPageOnReappearing = json.ror;
			}

			if (json.rr > 0)
			{
				// A refresh rate was included, so the data on this page will change over time and should refresh
				pageDataShouldRefresh = true;
				// There are timing issues with refreshing too quickly... typically we get back
				// to the requesting function before we get a response. 
				// So set to minimum 1.5 seconds for now.
				dataRefreshRate = Math.Max(json.rr, 1.5);
			}

			receivedInitialData = true;
		}

		public void OnJsonDataReadError(string errorMessage = null)
		{
			DisplayErrorInContent("Read Error", errorMessage);
		}

		public void OnJsonDataWriteError(string errorMessage = null)
		{
			if (errorMessage == null)
			{
				errorMessage = "The last command to the panel could not be sent. This can happen if you try perform too many operations too quickly.";
			}

			DisplayAlert("Data Write Error", errorMessage, "OK");
		}

		public void OnJsonFormatError(string errorMessage = null)
		{
			DisplayErrorInContent("JSON Format Error", errorMessage);
		}


		/// JsonReadReceiver Interface - END

		// If we have content available, just display an alert.
		// Otherwise, fill the content area with the message.
		public void DisplayErrorInContent(string title, string message)
		{
			// Clears the spinner first so the error replaces it rather than showing beneath a
			// running animation.
			HidePageLoading();

			// Once real content has been built, an error shows as an alert so the existing content
			// stays on screen.
			if (pageContentLoaded)
			{
				DisplayAlert(title, message, "OK");
			}
			else
			{
				StackLayout mainStack = MessagePageTitleAndMessageStack(ImageFactory.ErrorMessageIcon(), title, message);

				Content = GetMainScrollView(mainStack);
			}
		}

		public void DisplayJsonParseError(string jsonString)
		{
			string message = "Could not parse string:\n" + jsonString;
			DisplayErrorInContent("JSON Parse Error", message);
		}

		public void OnJsonReaderLostBluetoothConnection(string errorMessage = null)
		{
		}

		public void OnRequestsSystemAlert(string title, string message, string cancel)
		{
			DisplayAlert(title, message, cancel);
		}

		public void OnJsonUnitEventHistoryStringReady(string jsonString, string pageID = null)
		{
			OnJsonUnitEventHistoryStringReceived(jsonString);
		}

		protected virtual void OnJsonUnitEventHistoryStringReceived(string jsonString)
		{
			Trace("User: received event JSON data. Please overwrite 'OnJsonUnitEventHistoryStringReceived' to receive the data");
		}

		public void OnJsonLiveUnitEventsStringReady(string jsonString, string pageID = null)
		{
			OnJsonLiveUnitEventsStringReceived(jsonString);
		}

		protected virtual void OnJsonLiveUnitEventsStringReceived(string jsonString)
		{
			Trace("User: received event JSON data. Please overwrite 'OnJsonLiveUnitEventsStringReceived' to receive the data");
		}

		public void OnJsonTrendingHistoryStringReady(string jsonString, string pageID = null)
		{
			OnJsonTrendingHistoryStringReceived(jsonString);
		}

		protected virtual void OnJsonTrendingHistoryStringReceived(string jsonString)
		{
			Trace("User: received trending history JSON data. Please overwrite 'OnJsonTrendingHistoryStringReceived' to receive the data");
		}

		public void OnJsonTrendingLiveDataStringReady(string jsonString, string pageID = null)
		{
			OnJsonTrendingLiveDataStringReceived(jsonString);
		}

		protected virtual void OnJsonTrendingLiveDataStringReceived(string jsonString)
		{
			Trace("User: received live trending JSON data. Please overwrite 'OnJsonTrendingLiveDataStringReceived' to receive the data");
		}

		public void OnJsonTrendingGraphSetupInfoStringReady(string jsonString, string pageID = null)
		{
			OnJsonTrendingGraphSetupInfoReceived(jsonString);
		}

		protected virtual void OnJsonTrendingGraphSetupInfoReceived(string jsonString)
		{
			Trace("User: received trending grpah info JSON data. Please overwrite 'OnJsonTrendingGraphSetupInfoReceived' to receive the data");
		}

		public void OnJsonTrendingGraphDataPointsStringReady(string jsonString, string pageID = null)
		{
			OnJsonTrendingGraphDataPointsStringReceived(jsonString);
		}

		protected virtual void OnJsonTrendingGraphDataPointsStringReceived(string jsonString)
		{
			Trace("User: received trending graph data JSON data. Please overwrite 'OnJsonTrendingGraphDataPointsStringReceived' to receive the data");
		}

		public virtual void OnShowAlertCalled(string title, string message, string rawJsonString)
		{
			Trace("Show Alert Called from Panel.  Override 'OnShowAlertCalled' in page to catch event.");
		}

        public virtual void OnJsonSetControlResponseReceived(string jsonString, string pageID = null)
        {
            Trace("Custom JSON Message Received.  Override 'OnJsonSetControlResponseReceived' in page to catch event.");
        }

		// This eventHandler will be ignored if the JSON specifies default behavior
		protected StackLayout GetMainScrollViewWithJson(JsonBasePage json, StackLayout contentStack, EventHandler bottomButtonEventHandler = null)
		{
			StackLayout container = new StackLayout();
			// Add the operation descriptions
			if (json.h != null && !String.IsNullOrEmpty(json.h.t))
			{
				Label headerLabel = LabelFactory.TopHeaderInstructionalText(json.h.t);
				container.Children.Add(headerLabel);
			}

			container.Children.Add(contentStack);


			StackLayout footerContainer = new StackLayout { VerticalOptions = LayoutOptions.End };
			// Footer Data
			if (json.fd != null)
			{
				Dictionary<string, string> items = new Dictionary<string, string>();
				// Dictionary.Add throws on a repeated key, so footer items with the same t value
				// stop the layout from being built.
				foreach (JsonFooterDataItem item in json.fd.l)
				{
					items.Add(item.t, item.v);
				}
				footerStack = ListFactory.BottomFooterDataList(items);
				footerContainer.Children.Add(footerStack);
			}

			// Footer Text
			if (!String.IsNullOrEmpty(json.ft))
			{
				Label footerLabel = LabelFactory.BottomFooterInstructionalText(json.ft);
				footerContainer.Children.Add(footerLabel);
			}

			// Bottom Button
			if (json.bb != null)
			{
				bottomButton = ButtonFactory.BottomButton(json.bb.t, bottomButtonEventHandler);
				// A handler supplied by the page overrides the JSON action, and the activity stack
				// is then never built.
				if (bottomButtonEventHandler == null)
				{
					// Only set up the restful command if the page caller didn't supply an event handler.
					bottomButton.ConfigureWithJSON(this, json.bb);

					// Bottom activity indicator
					if (json.bb.isb)
					{
						string extraMessage = json.bb.sm;
						bottomActivityStack = BottomActivityStack(extraMessage);

						footerContainer.Children.Add(bottomActivityStack);
					}
				}

				footerContainer.Children.Add(bottomButton);

				// Gives the button extra margin only when a footer list sits above it.
				if (footerStack != null)
				{
					bottomButton.Margin = new Thickness(20, 0, 20, 20);
				}
			}

			container.Children.Add(footerContainer);

			return GetMainScrollView(container);
		}


		// IButtonActionReciever INTERFACE - BEGIN
		// These interfaces are specified by the AEBottomButton and called when the type of JSON action is
		// restful and a different button event handler has NOT been provided by the page.

		public void OnButtonRequestsSendCommand(string controlID, object value = null)
		{
			// Get a screenshot...
			if(controlID == "i_screenshot")
			{
				var rootPage = RootPage.Instance;
				rootPage.TakeScreenshot();
				return;
			}
			user.SendJsonControlCommand(controlID, value);
		}

		public void OnButtonRequestsGoToPageID(string pageID, bool launchModal = false)
		{
			LoadPageOntoStack(pageID, launchModal);
		}

		public void OnButtonRequestsCallForNextPage(string controlID)
		{
			user.SendJsonRequestNextPage(controlID);
		}

        public void OnButtonRequestsGoBack(string pageID = null)
        {
            PopToPageWithID(pageID);
        }

        public async void OnButtonRequestsCloseModal()
        {
             await Navigation.PopModalAsync();
        }

		public void OnButtonRequestsShowActivityMessage(string text = null)
		{
			// Needs a button built from JSON with isb set; otherwise bottomActivityStack is null
			// here.
			bottomButton.IsVisible = false;
			bottomActivityStack.IsVisible = true;
		}
    
		public async void LoadPageOntoStack(string pageID, bool launchModal = false)
        {
            // minor pause since button has a dynamic color effect
            await Task.Delay(200);

            var dashboardPage = TemplatedPageFactory.GetPageInstanceWithID(pageID, null);

            if (launchModal)
            {
                RootPage.Instance.DisplayModalPage(dashboardPage);
            }
            else
            {
                await Navigation.PushAsync(dashboardPage);
            }
        }

		// Interfaces - END

		// Utility Functions ---------------------------------------------------

		protected StackLayout GetMainScrollView(StackLayout contentStack)
		{
			// Must run before Content is replaced, since it reads the scroll position of the
			// layout being swapped out.
			StoreOldScrollviewPositionIfAvailable();

			StackLayout mainStack = new StackLayout { Spacing = 0 };
			mainStack.VerticalOptions = LayoutOptions.FillAndExpand;

			// Reset because the banner belonged to the old top stack; leaving it would make
			// ShowManualModeBanner reuse a view that is no longer on screen.
			manualModeBanner = null; // no manual mode banner at first.

			topBannerStack = new StackLayout { Spacing = 0 };
			topBannerStack.VerticalOptions = LayoutOptions.Start;
			mainStack.Children.Add(topBannerStack);

			var scrollView = new ScrollView { Content = contentStack, VerticalOptions = LayoutOptions.FillAndExpand };


			mainStack.Children.Add(scrollView);

			if (scrollView.ScrollY != oldScrollViewY)
			{
				// Scrolling is deferred to the main thread so it runs after the new view is in
				// place; passing false keeps the restore from animating.
				Device.BeginInvokeOnMainThread(() => { scrollView.ScrollToAsync(0, oldScrollViewY, false); });
			}

			if (user.currentUnit != null)
				UpdateManualModeBannerVisibility();

			// From here on, errors show as alerts instead of replacing the content.
			pageContentLoaded = true;
			return mainStack;
		}

		private void StoreOldScrollviewPositionIfAvailable() {
			var oldScrollviewPos = 0.0;
			// Content may be the loading stack, another layout or null; in those cases the
			// position stays 0 and the next view starts at the top.
			try {
				foreach (var child in ((StackLayout)Content).Children) {
					if (child is ScrollView) {
						oldScrollviewPos = ((ScrollView)child).ScrollY;
						break;
					}
				}
			}
			catch {
				Trace("Couldn't convert to scrollview: " + Content);
			}
			oldScrollViewY = oldScrollviewPos;
			Trace("Got Scrollview: Position is: " + oldScrollViewY);
		}

		public void UpdateFooterData(Dictionary<string, string> items)
		{
			if (footerStack == null)
			{
				Trace("Didn't have footer to begin with...ignoring");
				return;
			}

			footerStack.Children.Clear();
			foreach (KeyValuePair<string, string> entry in items)
			{
				footerStack.Children.Add(CellFactory.DataCell(entry.Key, entry.Value, true));
				footerStack.Children.Add(CellFactory.CellDivider(false));
			}
		}

		public string GetTerm(string jsonTermKey)
		{
			return terms.LabelText(pageID, jsonTermKey);
		}

		public bool HasTerm(string jsonTermKey)
		{
			return terms.HasLabelTextForPage(pageID, jsonTermKey);
		}

		public void AddCloseButtonToolbarItem(bool useWhiteX = false, JsonButtonConfirmation confirmationData = null)
		{
			// Any existing toolbar item, help included, stops the close button from being added.
			if (ToolbarItems.Count >= 1)
				return; // add one on per page..

			string imageName = "icon_close.png";
			if (useWhiteX)
				imageName = "icon_close_green.png";

			navigationBarCloseButton = new ToolbarItem
			{
				Icon = new FileImageSource
				{
					File = imageName
				},
				Command = new Command(async sender =>
				{
					if (confirmationData != null)
					{
						var confData = confirmationData;
						var accepted = await DisplayAlert(confData.t, confData.m, confData.a, confData.c);
						if (accepted)
						{
							await Navigation.PopModalAsync();
						}
					}
					else
					{
						await Navigation.PopModalAsync();
					}
				})
			};

			ToolbarItems.Add(navigationBarCloseButton);
		}

		public void ShowCloseButtonToolbarItem()
		{
			// Re-adds the button created by AddCloseButtonToolbarItem; if that never ran, the item
			// added is null.
			ToolbarItems.Add(navigationBarCloseButton);
		}

		public void HideCloseButtonToolbarItem()
		{
			ToolbarItems.Remove(navigationBarCloseButton);
		}

		protected void AddHelpButtonToolbarItem(string helpPID)
		{
			helpPageID = helpPID;
			var toolbarItem = new ToolbarItem
			{
				Icon = new FileImageSource
				{
					File = "icon_help_button.png"
				},
				Command = new Command(() => 
					OnHelpButtonPressed()
				)
			};
			ToolbarItems.Add(toolbarItem);
		}

		private void OnHelpButtonPressed()
		{
			// no problem if calling multiple times. 
			// If it's on the stack, we'll pop back to here before pushing a new help..
			LoadPageOntoStack(helpPageID);

		}

        public StackLayout TestPlaceholder(string headline)
        {
            StackLayout stackLayoutHolder = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };


            IList<View> labelList = stackLayoutHolder.Children;
            Label placeholderLabel = new Label
            {
                Text = headline,
                TextColor = Colors.textLightGrey,
                FontSize = 16,
                Margin = new Thickness(0, 0, 0, 30),
                HorizontalOptions = LayoutOptions.Center,
            };

            labelList.Add(placeholderLabel);

            return stackLayoutHolder;
        }

		// Loading Screen
		public void ShowPageLoading()
		{
			// Set this so the OnAppearing function doesn't recall LoadData
			// (which would make it get called twice in a row).
			pageContentLoaded = false;

			// Loading...
			loadingAnimationIcon = new LoadingAnimationIcon(false);
			loadingAnimationIcon.StartAnimating();
			Label loadingLabel = LabelFactory.Grey16("Loading...");
			loadingLabel.HorizontalOptions = LayoutOptions.Center;
			loadingLabel.Margin = new Thickness(10, 5, 0, 30);

			StackLayout loadingStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};

			loadingStack.Children.Add(loadingAnimationIcon);
			loadingStack.Children.Add(loadingLabel);
			Content = loadingStack;
		}

		/// <summary>
		/// Does nothing unless a spinner is active, so content set after loading is never cleared.
		/// </summary>
		public void HidePageLoading()
		{
			if (loadingAnimationIcon != null)
			{
				if (Content != null)
				{
					Content = null;
				}


				loadingAnimationIcon.StopAnimating();
				loadingAnimationIcon = null;
			}
		}

		// No Unit Connected Screen
		public void ShowNoUnitConnected()
		{
			if (!bypassConnectionMessages)
			{
				StackLayout mainLayout = new StackLayout { VerticalOptions = LayoutOptions.Fill };

				StackLayout noUnitStack = MessagePageTitleAndMessageStack(ImageFactory.WarningMessageIcon(), "No Device Connected", "Press \"Device List\" below to connect to nearby devices");
				mainLayout.Children.Add(noUnitStack);

				AEBottomButton connectButton = ButtonFactory.BottomButton("Device List", LaunchConnectionScreen);
				mainLayout.Children.Add(connectButton);

				Content = mainLayout;
			}
		}

		private void LaunchConnectionScreen(object sender, EventArgs args)
		{
            RootPage.Instance.NavigateToSection(NavCommand.DeviceList);
		}

		protected StackLayout MessagePageTitleAndMessageStack(View image, string title, string message)
		{
			StackLayout messageStack = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(0, 0, 0, 20)
			};

            if (image != null)
            {
                messageStack.Children.Add(image);
            }

			if (!String.IsNullOrEmpty(title))
			{
				messageStack.Children.Add(LabelFactory.MessagePageTitleLabel(title));
			}

			if (!String.IsNullOrEmpty(message))
			{
				messageStack.Children.Add(LabelFactory.MessagePageMessageLabel(message));
			}

			return messageStack;
		}

		protected StackLayout ManualModeBannerStack()
		{
			Button manualModeButton = ButtonFactory.ManualModeButton("Manual Mode Enabled");
			manualModeButton.Clicked += OnExitManualModeButtonPressed;
			StackLayout stack = new StackLayout
			{
				HeightRequest = 30,
				BackgroundColor = Colors.manualModeBlock,
			};
			stack.Children.Add(manualModeButton);
			return stack;
		}

		private void OnExitManualModeButtonPressed(object sender, EventArgs args)
		{
			user.ActivateManualMode(false);
			HideManualModeBanner();
		}

		public void ShowManualModeBanner()
		{
			if (manualModeBanner == null)
			{
				// Only generate this then show it. It will be destroyed when the page goes away.
				manualModeBanner = ManualModeBannerStack();
				if (topBannerStack != null)
					topBannerStack.Children.Add(manualModeBanner);
			}

			manualModeBanner.IsVisible = true;
		}

		public void HideManualModeBanner()
		{
			if (manualModeBanner != null)
			{
				manualModeBanner.IsVisible = false;
			}
		}

		// Call this after a change event takes place for manual mode, to make sure the top banner shows/hides correctly.
		public void UpdateManualModeBannerVisibility()
		{
			// Throws if no unit is connected; callers must check user.currentUnit first.
			if (user.currentUnit.isInManualMode)
			{
				ShowManualModeBanner();
			}
			else
			{
				HideManualModeBanner();
			}
		}

		public StackLayout BottomActivityStack(string labelText)
		{
			StackLayout stackAct = new StackLayout { Orientation = StackOrientation.Horizontal };
			stackAct.HorizontalOptions = LayoutOptions.Center;
			stackAct.VerticalOptions = LayoutOptions.EndAndExpand;
			stackAct.HeightRequest = 50;
			stackAct.Margin = new Thickness(20, 20, 20, 20);
			ActivityIndicator activity = new ActivityIndicator();
			activity.IsRunning = true;
			stackAct.Children.Add(activity);
			var label = LabelFactory.GetLabel(labelText, 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
			label.Margin = new Thickness(10, 0, 0, 0);
			stackAct.Children.Add(label);
			stackAct.IsVisible = false;
			return stackAct;
		}
		#region Navigation and Modal Pages

		public void PopToPageWithID(string popPageID)
		{
			// If viewing the same page, done. Not sure what (child) or parent
			// pages would be affected though.
			if (popPageID != null && popPageID.Equals(pageID))
				return;


			var stackSize = Navigation.NavigationStack.Count;

			// If the stack is at its minimum, done.
			if (stackSize == 1)
				return;

			// No target page given: go back one page.
			if (popPageID == null)
			{
				Navigation.PopAsync(true);
				return;
			}

			var pagesToPop = new List<BasePage>();

			// Pop over top page since we want to pop till proper page appears
			for (var i = stackSize - 2; i >= 0; i--)
			{
				// Check each page in the stack. If null, then we are
				// somewhere other than the "main" Navigation stack.
				var page = Navigation.NavigationStack[i] as BasePage;
				// A page in the stack that is not a BasePage stops the search and nothing is
				// removed.
				if (page == null)
					return;

				// Check for the page we want to pop to
				if (page.pageID.Equals(popPageID))
				{
					Trace("Want to pop to..." + popPageID);

					// Remove all previous pages
					foreach (var p in pagesToPop)
					{
						Trace("Popping Page: " + p.pageID);
						Navigation.RemovePage(p);
					}
					Trace("Last Pop...");

					// Not awaited; the method returns before the pop animation finishes.
					Navigation.PopAsync(true);
					return;
				}
				else
				{
					// The current page is not the one. Add to the array to pop.
					Trace("Adding page to pop..." + page.pageID);
					pagesToPop.Add(page);
				}
			}
		}

		private bool IsTopMostPageOnModalStack()
		{
			// Am I topMost? Allow only the top page to reload, which ensures we are not in a modal overlay.
			if (Navigation.ModalStack.Count == 0)
			{
				return true;
			}

			foreach (var page in Navigation.ModalStack)
			{

				try
				{
					// A cast with as never throws, so a non-navigation modal gives a null
					// dereference, which is caught so the BasePage check below can run.
					if ((page as CustomNavigationPage).CurrentPage == this)
					{
						Trace("I'm on top: " + pageID);
						return true;
					}
				}
				catch
				{
					try
					{
						if ((page as BasePage) == this)
						{
							Trace("I'm on top: " + pageID);
							return true;
						}

					}
					catch
					{
						Trace("not a valid custom navigation page or base page");
					}
				}
			}
			Trace("I'm NOT on top: " + pageID);
			return false;
		}
		#endregion

		#region Passcode entry

		protected void ShowPasscodeModal()
		{
			PasscodeEntryPage passcodePage = new PasscodeEntryPage();
			passcodePage.passcodeEntryDelegate = this;

			RootPage.Instance.DisplayModalPageForPasscode(passcodePage);
		}


		public async void OnPasscodeEntered(string controlID, string passcode)
		{
			await Navigation.PopModalAsync();
			await Task.Delay(500);
			user.SendJsonControlCommand(controlID, passcode);

		}

		#endregion

		#region Refreshing Data
		// Page utility to determine if it has polling needs
		protected bool CheckIfPageDataShouldRefresh(bool refreshImmediately = false)
		{
			// Only live units poll. This throws if no unit is connected.
			if (user.currentUnit.unitType != UnitType.LiveUnit)
				return false;
			if (pageDataShouldRefresh)
			{
				StartPageDataRefreshTimer();
				return true;
			}
			return false;
		}

		protected void StartPageDataRefreshTimer()
		{
			if (this.Parent != null && isOnStage)
			{
				// Device.StartTimer repeats only while the callback returns true;
				// OnRefreshTimerFired always returns false, so each poll is one shot and the next
				// is scheduled only when new data arrives or a skip or pause re-arms it.
				int generation = refreshTimerGeneration;
				Device.StartTimer(TimeSpan.FromSeconds(dataRefreshRate), () => generation == refreshTimerGeneration && OnRefreshTimerFired());
			}
		}

		/// <summary>
		/// Guarded three ways so a timer left over from a page that was popped, covered or replaced
		/// by another current page stops the chain instead of polling for the wrong page.
		/// </summary>
		private bool OnRefreshTimerFired()
		{
			if (this.Parent != null)
			{
				if (isOnStage && (user.currentPage == this))
				{
					// The skip flag is cleared only when it takes effect, so a skip requested
					// while the page is off stage still applies to the next poll that reaches this
					// point.
					if (skipSingleRefreshPoll)
					{
						StartPageDataRefreshTimer();
						skipSingleRefreshPoll = false;
						Trace("Skipped a single poll.");
					}
					else if (pauseAllRefreshPolls)
					{
						StartPageDataRefreshTimer();
						Trace("Pausing all polls.");
					}
					else
					{
						LoadRefreshedData();
					}
				}
			}

			return false;
		}

		// UI Interaction blocking..
		// Android requires a time in between GATT operations.. this function is a cheap way
		// to keep the user from pressing a button before the unit completes the required operations.
		public async void DeactivateUIAfterSendingCommand()
		{
			// Only Android blocks input; on other platforms this does nothing.
			if (Device.RuntimePlatform == Device.Android)
			{
				Device.BeginInvokeOnMainThread(
					() => {
						if (Content != null)
						{
							Content.Opacity = 0.5; Content.IsEnabled = false;
						}
					}
				);

				await Task.Delay(350);

				Device.BeginInvokeOnMainThread(
					() => {
						if (Content != null)
						{
							Content.Opacity = 1; Content.IsEnabled = true;
						}
					}
				);
			}
		}

		public void SkipSingleRefreshPoll()
		{
			skipSingleRefreshPoll = true;
		}

		public void PauseRefreshPolls(object sender = null, EventArgs args = null)
		{
			Trace("Inside the page: Pausing Polls");
			pauseAllRefreshPolls = true;
		}

		public void ResumeRefreshPolls(object sender = null, EventArgs args = null)
		{
			Trace("Inside the page: Resuming Polls");
			pauseAllRefreshPolls = false;
		}

		#endregion

		/// <summary>
		/// Empty, so the trace calls throughout do nothing.
		/// </summary>
		public void Trace(string s) {
		}


		public bool Tablet()
		{
			return Device.Idiom == TargetIdiom.Tablet;
		}

		public bool Phone()
		{
			return Device.Idiom == TargetIdiom.Phone;
		}

		private void RunAnalyticsService(bool onAppearing = true) {
            if (pageWasTracked)
                return;
            string pageName = "";
            // With a page ID and title, the name has the form "id : Title", otherwise the tracking
            // name is used; it is sent once per page instance.
            if (!String.IsNullOrEmpty(pageID))
                pageName += pageID + " : ";

            if (!String.IsNullOrEmpty(this.Title))
                pageName += this.Title;
            else
                pageName += trackingName;

			Analytics.TrackEvent(pageName);
            pageWasTracked = true;
		}

        public void Dispose()
        {
        }
    }
}

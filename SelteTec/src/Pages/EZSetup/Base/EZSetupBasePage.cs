/*
 * Base page for the EZSetup steps. A step builds its own content in OnJsonStringRecieved and hands
 * it to DrawMainContent, which adds a hidden activity row, wraps everything in the main scroll
 * layout and sets it as Content. Steps react through the overridable OnItemSelected and
 * OnNextButtonPressed hooks. SaveEZConfigDataToUnit and LoadProfileFromUnit lock the page, record
 * saveType and send a command. OnJsonSetControlResponseReceived then uses saveType to push the
 * matching completion page on success, or unlocks the page and shows the error.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SelteTec.Classes.EZSetup;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup.Base
{
	public class EZSetupBasePage : BasePage
    {
		protected Button nextButton;
		StackLayout activityStack;
		Label activityLabel;
		/// <summary>
		/// Set before each command is sent, so the response handler knows which completion page to
		/// push.
		/// </summary>
		EZSetupSaveType saveType;

		public EZSetupBasePage(string pageName) : base(pageName)
        {
        }

		public StackLayout DrawMainContent(JsonEZSetupBasePage json, View stack)
		{
			// The row holds a spinner and a message. It stays hidden until a save or load starts.
			activityStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HeightRequest = 50,
				Margin = new Thickness (20, 20, 20, 20)
			};
			ActivityIndicator activity = new ActivityIndicator
			{
				IsRunning = true
			};
			activityStack.Children.Add(activity);
			activityLabel = LabelFactory.GetLabel("", 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
			activityLabel.Margin = new Thickness(10, 0, 0, 0);
			activityStack.Children.Add(activityLabel);
			activityStack.IsVisible = false;

			StackLayout posStack = new StackLayout();
			posStack.VerticalOptions = LayoutOptions.FillAndExpand;
			posStack.Children.Add(stack);
			posStack.Children.Add(activityStack);

			// When dezc is true, the step's content is disabled and dimmed to 75% opacity.
			if (json.dezc)
			{
				posStack.IsEnabled = false;
				posStack.Opacity = .75;
			}
			StackLayout mainStack = GetMainScrollViewWithJson(json, posStack);
			// A page with its own next step takes the Next button; the others keep the action
			// their JSON gives it.
			if (bottomButton != null && GetType().GetMethod(nameof(OnNextButtonPressed), BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).DeclaringType != typeof(EZSetupBasePage))
			{
				// GetMethod with an empty parameter list finds the parameterless
				// OnNextButtonPressed. Its DeclaringType is the last class that overrides it, so
				// the handler is attached only when a subclass overrides it.
				bottomButton.OnClicked += OnNextButtonPressed;
			}
			// The Next button starts hidden. Each step shows it through ShowNextButton once a
			// choice allows moving on.
			if (bottomButton != null)
			{
				bottomButton.IsVisible = false;
			}

			Content = mainStack;

			return mainStack;
		}

		/// <summary>
		/// isHorizontalForTablet only takes effect on tablets; phones always get a vertical list.
		/// The list's selection events go to OnItemSelected below.
		/// </summary>
		public RadioSelectionListView GetItemListView(IList<RadioSelectionListItem> items, bool isLarge = false, bool isHorizontalForTablet = false, int selectedItemID = -1)
		{
			bool isHorizontal = false;
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				isHorizontal = isHorizontalForTablet;
			}
			RadioSelectionListView listView = ListFactory.RadioSelectionList(items, selectedItemID, isLarge, isHorizontal);
			listView.ItemSelected += OnItemSelected;
			return listView;
		}

		/// <summary>
		/// Any selection shows Next before the subclass hook runs with the chosen item's ID.
		/// </summary>
		void OnItemSelected(object sender, EventArgs args)
		{
			RadioSelectionListView listView = sender as RadioSelectionListView;
			ShowNextButton();
			OnItemSelected(listView.SelectedItemID);
		}

		protected virtual void OnItemSelected(int selectedItemID)
		{
			Trace("need to override 'OnItemSelected'");
		}

		void OnNextButtonPressed(object sender, EventArgs args)
		{
			OnNextButtonPressed();
		}

		protected virtual void OnNextButtonPressed()
		{
			Trace("need to override 'OnNextButtonPressed'");
		}

        protected bool ShouldShowDHWPriorityScreens()
        {
            // Returns false for a stand-alone config or a client unit. Otherwise it returns true
            // only when hot water is selected together with space heating or other. For example,
            // hot water plus other gives true, while hot water alone gives false.
            if (user.eZSetupHelper.configType == ConfigType.StandAlone || user.eZSetupHelper.unitMode == UnitModeType.Client)            {                return false;            }            bool spaceHeatingSelected = user.eZSetupHelper.SpaceHeatingSelected();            bool domesticHotWaterSelected = user.eZSetupHelper.DomesticHotWaterSelected();            bool otherSelected = user.eZSetupHelper.OtherSelected();            Trace("Space Heating: " + spaceHeatingSelected.ToString() + "  DHW:" + domesticHotWaterSelected.ToString() +  "   Other:" + otherSelected.ToString());            if (domesticHotWaterSelected && (spaceHeatingSelected || otherSelected))            {                            return true;            }            return false;        }

		public void ShowNextButton(bool showIt = true)
		{
			bottomButton.IsVisible = showIt;
		}

		/// <summary>
		/// This always disables the page and hides the back button, even when showIt is false. The
		/// failure path in ShowUploadAlert re-enables both afterwards.
		/// </summary>
		void ShowActivityStack(bool showIt, string activityMessage = "")
		{
			activityStack.IsVisible = showIt;
			activityLabel.Text = activityMessage;
			IsEnabled = false;
			NavigationPage.SetHasBackButton(this, false);
		}

		protected void SaveEZConfigDataToUnit()
		{
			ShowNextButton(false);
			ShowActivityStack(true, "Saving...");
			saveType = EZSetupSaveType.NewSetup;
			EZSetupHelper helper = user.eZSetupHelper;
			string controlID = helper.saveNewConfigControlID;
			// The payload is built from everything the steps stored in eZSetupHelper, and is sent
			// with the helper's save control ID.
			string json = EZSetupParser.GetJsonStringForNewConfiguration(helper);
            user.SendJsonControlCommand(controlID, json, true);
		}

		protected void LoadProfileFromUnit(int profileID, bool overwriteCalibrationValues)
		{
			ShowNextButton(false);
			ShowActivityStack(true, "Loading...");
			saveType = EZSetupSaveType.LoadProfile;
			string controlID = user.eZSetupHelper.loadProfileControlID;
			string json = EZSetupParser.GetJsonStringForLoadingProfile(profileID, overwriteCalibrationValues);
			user.SendJsonControlCommand(controlID, json, true);
		}

		public override void OnJsonSetControlResponseReceived(string jsonString, string pageID = null)
		{
			JsonBasePage json = JsonConvert.DeserializeObject<JsonBasePage>(jsonString);
			// An rc of 0 counts as success. Any other value is a failure, and its message comes
			// from ed.m, or "Unknown Error" when ed is null.
			if (json.rc == 0)
			{
				ShowUploadAlert();
			}
			else
			{
				string errorString = "Unknown Error";
				if (json.ed != null)
				{
					errorString = json.ed.m;
				}
				ShowUploadAlert(false, errorString);
			}
		}

		/// <summary>
		/// On success the page stays locked and a completion page is pushed: UploadCompletePage
		/// after a profile load, otherwise EZSetupCompletePage. On failure the activity row is
		/// hidden, Next, the page and the back button are restored, and the error is shown.
		/// </summary>
		async void ShowUploadAlert(bool success = true, string errorString = null)
		{
			if (success)
			{
				if (saveType == EZSetupSaveType.LoadProfile)
				{
					await Navigation.PushAsync(new UploadCompletePage());
				}
				else
				{
					await Navigation.PushAsync(new EZSetupCompletePage());
				}
			}
			else
			{
				ShowActivityStack(false);
				ShowNextButton();
				IsEnabled = true;
				NavigationPage.SetHasBackButton(this, true);
				await DisplayAlert("Error", errorString, "OK");
			}
		}
    }
}

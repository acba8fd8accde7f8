/*
 * Lets the user pick space heating, hot water and other applications. The unit's current choice
 * arrives as a flag sum in sa and preselects the items. Each change re-encodes the selection into
 * the same sum, sends it with the cid control ID, and stores the types in eZSetupHelper. Next is
 * shown only while at least one item is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup.Dynamic
{
	public class SelectApplicationsDynamicPage : Base.EZSetupBasePage
	{
		string setApplicationsControlID;
		IList<string> icons = new List<string>();

		public SelectApplicationsDynamicPage() : base("Select Applications")
		{
			icons.Add("icon_select_app_space_heater");
			icons.Add("icon_select_app_dhw");
			icons.Add("icon_select_app_other");
			SetPageID("ezd_3");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonSelectApplicationsPage json = JsonConvert.DeserializeObject<JsonSelectApplicationsPage>(jsonString);
			ConfigureWithBaseJson(json);

			bool spaceHeatingSelected = false;
			bool domesticHotWaterSelected = false;
			bool otherSelected = false;
			// sa is a sum of flags: space heating 1, hot water 2, other 4, so 3 = SH+DHW, 5 =
			// SH+other, 6 = DHW+other. The value 7 (all three) preselects every item.
			if (json.sa == 1 || json.sa == 3 || json.sa == 5 || json.sa == 7)
			{
				// An sa of 0, or one outside 1 to 7, sets no flag, so nothing is preselected.
				spaceHeatingSelected = true;
			}
			if (json.sa == 2 || json.sa == 3 || json.sa == 6 || json.sa == 7)
			{
				domesticHotWaterSelected = true;
			}
			if (json.sa == 4 || json.sa == 5 || json.sa == 6 || json.sa == 7)
			{
				otherSelected = true;
			}

			// Stored for OnRadioItemSelected, which sends every change with this ID.
			setApplicationsControlID = json.cid;
			IList<MultiRadioSelectionListItem> itemList = new List<MultiRadioSelectionListItem>();
			itemList.Add(new MultiRadioSelectionListItem()
			{
				Title = GetTerm("sh"),
				ID = (int)BoilerApplicationType.SpaceHeating,
				IconImagePrefix = "icon_select_app_space_heater",
				IsSelected = spaceHeatingSelected
			});
			itemList.Add(new MultiRadioSelectionListItem()
			{
				Title = GetTerm("dhw"),
				ID = (int)BoilerApplicationType.DomesticHotWater,
				IconImagePrefix = "icon_select_app_dhw",
				IsSelected = domesticHotWaterSelected
			});
			itemList.Add(new MultiRadioSelectionListItem()
			{
				Title = GetTerm("ot"),
				ID = (int)BoilerApplicationType.Other,
				IconImagePrefix = "icon_select_app_other",
				IsSelected = otherSelected
			});

			StackLayout stack = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent
			};

			Label instructionLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("sba"));
			instructionLabel.Margin = new Thickness(instructionLabel.Margin.Left, instructionLabel.Margin.Top, instructionLabel.Margin.Right, 0);
			stack.Children.Add(instructionLabel);

			if (HasTerm("tsa"))
			{
				Label detailLabel = LabelFactory.TopHeaderInstructionalDetailText(GetTerm("tsa"));
				stack.Children.Add(detailLabel);
			}
			else
			{
				instructionLabel.Margin = new Thickness(30, 28, 30, 20);
			}

			// msc from the JSON is passed as SelectedItemsAllowed.
			UI.Factories.RadioSelection.MultiRadioSelectionListView itemSelectionList = new UI.Factories.RadioSelection.MultiRadioSelectionListView()
			{
				Items = itemList,
				ControlID = null,
                SelectedItemsAllowed = json.msc
			};

			itemSelectionList.DrawItems();
			itemSelectionList.ItemSelected += OnRadioItemSelected;
			stack.Children.Add(itemSelectionList);
			DrawMainContent(json, stack);

			// Next starts visible only when sa preselected at least one item.
			if (spaceHeatingSelected | domesticHotWaterSelected | otherSelected)
			{
				ShowNextButton();
			}
		}

		void OnRadioItemSelected(object sender, EventArgs args)
		{
			MultiRadioSelectionListView listView = sender as MultiRadioSelectionListView;
			IList<int> selectedItemIDs = listView.SelectedIDs();

			// Re-encodes the selection with the same weights used when reading sa. For example,
			// space heating plus other gives 1 + 4 = 5.
			int appValue = 0;

			foreach (int itemID in selectedItemIDs)
			{
				BoilerApplicationType applicationType = (BoilerApplicationType)itemID;
				if (applicationType == BoilerApplicationType.SpaceHeating)
				{
					appValue++;
				}
				else if (applicationType == BoilerApplicationType.DomesticHotWater)
				{
					appValue += 2;
				}
				else if (applicationType == BoilerApplicationType.Other)
				{
					appValue += 4;
				}
			}

			user.SendJsonControlCommand(setApplicationsControlID, appValue);
			// The IDs are cast back to BoilerApplicationType, so later steps such as
			// ShouldShowDHWPriorityScreens can read the selection from the helper.
			user.eZSetupHelper.SetApplicationTypes(selectedItemIDs.Select(id => (BoilerApplicationType)id).ToList());

			// An empty selection sends 0 and hides Next again.
			if (selectedItemIDs.Count > 0)
			{
				ShowNextButton();
			}
			else
			{
				ShowNextButton(false);
			}
		}
	}
}

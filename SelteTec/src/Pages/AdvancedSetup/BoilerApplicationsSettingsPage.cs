/*
 * Builds a multi-select radio list from the page JSON and sends the current selection as a
 * comma-separated list of IDs each time it changes. The JSON is deserialized twice. The first pass
 * uses the common page type for base configuration. The second uses the boiler-specific type,
 * which holds the item list, the control ID and the number of selections allowed.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.AdvancedSetup;
using SelteTec.Services;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SelteTec.Pages.AdvancedSetup
{
	public class BoilerApplicationsSettingsPage : BasePage
	{
		/// <summary>
		/// Icon prefixes are assigned to list items by position: the first JSON item gets the first
		/// prefix, the second item the second prefix, and so on.
		/// </summary>
		private IList<string> icons = new List<string>();

		public BoilerApplicationsSettingsPage() : base("Boiler Applications Settings")
		{
			icons.Add("icon_select_app_space_heater");
			icons.Add("icon_select_app_dhw");
			icons.Add("icon_select_app_other");

			SetPageID("as_221");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonCustomPage json = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
			ConfigureWithBaseJson(json);

			try
			{
				JsonBoilerApplicationSettingsPage boilerApplicationsJson = JsonConvert.DeserializeObject<JsonBoilerApplicationSettingsPage>(jsonString);
				IList<MultiRadioSelectionListItem> items = new List<MultiRadioSelectionListItem>();

				int iconCount = 0;
				// If the list has more than three entries, the icons lookup throws. The empty
				// catch swallows the error, so Content is never assigned.
				foreach (JsonBoilerApplicationItem i in boilerApplicationsJson.l)
				{
					items.Add(new MultiRadioSelectionListItem()
					{
						Title = i.t,
						ID = i.id,
						IconImagePrefix = icons[iconCount],
						IsSelected = i.s
					});
					iconCount++;
				}

				StackLayout masterStack = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Transparent };
				Label topLabel = LabelFactory.TopHeaderInstructionalText(GetTerm("ht"));
				// Sets only the bottom margin to zero so the detail text sits directly under the
				// header.
				topLabel.Margin = new Thickness(topLabel.Margin.Left, topLabel.Margin.Top, topLabel.Margin.Right, 0);
				Label instructionalLabel = LabelFactory.TopHeaderInstructionalDetailText(GetTerm("dt"));
				masterStack.Children.Add(topLabel);
				masterStack.Children.Add(instructionalLabel);

				MultiRadioSelectionListView listView = new MultiRadioSelectionListView()
				{
					Items = items,
					ControlID = boilerApplicationsJson.cid,
					SelectedItemsAllowed = boilerApplicationsJson.asc,
					
				};
				// Called after Items and the other properties are set, and before the ItemSelected
				// handler is attached.
				listView.DrawItems();
				
				listView.ItemSelected += OnRadioItemSelected;

				masterStack.Children.Add(listView);

				Content = GetMainScrollViewWithJson(json, masterStack, null);
			}
			catch { }
		}

		private void OnRadioItemSelected(object sender, EventArgs args)
		{
			var list = sender as MultiRadioSelectionListView;
			string controlId = list.ControlID;

			IList<int> selectedIDs = list.SelectedIDs();

			// Selected IDs 1, 3 and 4 become "1,3,4"; with nothing selected the value sent is an
			// empty string.
			string strValue = string.Join(",", selectedIDs);
			
			user.SendJsonControlCommand(controlId, strValue);
		}
	}
}

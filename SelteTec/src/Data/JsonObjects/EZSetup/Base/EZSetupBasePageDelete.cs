/*
 * A BasePage that builds a radio-selection list from JSON and shows a bottom button only after the
 * user picks an item. OnJsonStringRecieved must run before DrawMainContent, because it creates the
 * button that the layout places below the content; called in the other order, nextButton would
 * still be null. GetItemListView turns each JSON entry into a row and subscribes the selection
 * handler.
 */
using System;
using System.Collections.Generic;
using SelteTec.Classes;
using SelteTec.Pages;
using SelteTec.UI.Factories;
using RadioSelection = SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Data.JsonObjects.EZSetup.Base
{
	public class EZSetupBasePageDelete : BasePage
	{
		/// <summary>
		/// Created hidden in OnJsonStringRecieved and made visible by OnItemSelected.
		/// </summary>
		Button		nextButton;

		public EZSetupBasePageDelete(string pageName) : base(pageName)
		{
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonRadioSelectionPage json = JsonConvert.DeserializeObject<JsonRadioSelectionPage>(jsonString);
			ConfigureWithBaseJson(json);

			nextButton = ButtonFactory.BottomButton(GetTerm("bb"), OnNextButtonPressed);
			nextButton.IsVisible = false;
		}

		public void DrawMainContent(JsonBasePage json, StackLayout stack)
		{
			StackLayout stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = {
					stack,
					nextButton
				}
			};
			Content = GetMainScrollViewWithJson (json, stackLayout, null);
		}

		public RadioSelection.RadioSelectionListView GetItemListView (JsonRadioSelectionPage json)
		{
			IList<RadioSelection.RadioSelectionListItem> items = new List<RadioSelection.RadioSelectionListItem>();
			// A null l list throws here, while an empty one yields an empty list view.
			foreach (JsonRadioSelectionItem subItem in json.l)
			{
				items.Add(new RadioSelection.RadioSelectionListItem {
					Title = subItem.t,
					DetailText = subItem.dt,
					ID = subItem.id
				});
			}

			RadioSelection.RadioSelectionListView listView = ListFactory.RadioSelectionList (items, -1, false, false);
			listView.ItemSelected += OnItemSelected;
			return listView;
		}

		void OnItemSelected(object sender, EventArgs args)
		{
			RadioSelection.RadioSelectionListView listView = sender as RadioSelection.RadioSelectionListView;
			// Every selection sets the button visible, and nothing in this class hides it again.
			nextButton.IsVisible = true;
			Trace($"ListView: {listView.SelectedItemID}");
		}

		void OnNextButtonPressed(object sender, EventArgs args)
		{
			// Only writes a trace message, so pressing the button has no other effect here.
			Trace("need to override 'OnNextButtonPressed'");
		}
	}
}

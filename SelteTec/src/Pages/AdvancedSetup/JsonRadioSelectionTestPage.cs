/*
 * Deserializes the page JSON as a radio selection page, applies the base configuration, then turns
 * each entry of its l list into a RadioSelectionListItem.
 */
using SelteTec.Data.JsonObjects;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelteTec.Pages.AdvancedSetup
{
	public class JsonRadioSelectionTestPage : BasePage
	{
		public JsonRadioSelectionTestPage() : base("JSON Radio Selection Test")
		{

			SetPageID("test_04");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonRadioSelectionPage json = JsonConvert.DeserializeObject<JsonRadioSelectionPage>(jsonString);
			ConfigureWithBaseJson(json);

			var listItems = new List<RadioSelectionListItem>();

			// Each JSON item's t, id and d map to Title, ID and Disabled.
			foreach (JsonRadioSelectionItem i in json.l)
				listItems.Add(new RadioSelectionListItem() { Title = i.t, ID = i.id, Disabled = i.d });
		}


	}
}

/*
 * Test page that deserializes its JSON as a SimpleTestPage, applies the base configuration, then
 * shows three stacked labels. The labels hold the pt entry of lt, the pid field and the k field.
 */
using SelteTec.Data.JsonObjects;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.Pages.AdvancedSetup
{
	public class JsonDataListTestPage : BasePage
	{
		public JsonDataListTestPage() : base("JSON Data List Test")
		{

			SetPageID("test_05");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			SimpleTestPage json = JsonConvert.DeserializeObject<SimpleTestPage>(jsonString);
			ConfigureWithBaseJson(json);

			StackLayout stackLayout = new StackLayout();
			stackLayout.Children.Add(new Label() { Text = json.lt["pt"] });
			stackLayout.Children.Add(new Label() { Text = json.pid });
			stackLayout.Children.Add(new Label() { Text = json.k });

			Content = stackLayout;

			if(json == null)
			{
				Trace("Couldn't covert data: " + json);
			}
		}
	}
}

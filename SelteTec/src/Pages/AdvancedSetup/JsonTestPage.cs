/*
 * Simplest JSON test page: it deserializes the data as a SimpleTestPage and applies the base
 * configuration. It then shows three stacked labels holding the pt entry of lt, the page's pid and
 * its k field.
 */
using SelteTec.Data.JsonObjects;
using SelteTec.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.AdvancedSetup
{
    public class JsonTestPage : BasePage
    {
        public JsonTestPage() : base("JSON Test")
        {

            SetPageID("test_01");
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

            if (json == null)
            {
                Trace("Couldn't covert data: " + json);
            }
        }
    }
}

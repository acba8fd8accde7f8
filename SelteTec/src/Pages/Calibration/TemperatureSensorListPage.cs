/*
 * Shows one control list, built from JSON parsed as JsonInputOutputListPage, for page ID ca_31.
 * The first payload wraps the list in a container and sets the page content. Later payloads clear
 * that container and add a freshly built list, leaving the rest of the page in place.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Data.JsonObjects.Calibration;

namespace SelteTec.Pages.Calibration
{
    public class TemperatureSensorListPage : StaticViewListPage
    {
        public TemperatureSensorListPage() : base("Temperature Sensor List Page")
        {
            SetPageID("ca_31", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonInputOutputListPage json = JsonConvert.DeserializeObject<JsonInputOutputListPage>(jsonString);
            ConfigureWithBaseJson(json);

            if (pageContentLoaded == false)
            {
                StackLayout mainStackLayout = MainStack(json);
                Content = GetMainScrollViewWithJson(json, mainStackLayout);
            }
            else
            {
                // Clearing first keeps exactly one list in the container; without it each refresh
                // would append another copy below the old one.
                controlListContainer.Children.Clear();

                StackLayout controlStackLayout = ControlList(json.cl);
                controlListContainer.Children.Add(controlStackLayout);
            }
        }

        StackLayout MainStack(JsonInputOutputListPage json)
        {
            StackLayout listStackLayout = ControlList(json.cl);
            controlListContainer = ContainerStack(listStackLayout);

            StackLayout mainStackLayout = new StackLayout
            {
                Spacing = 0
            };

            // Padding is only at the bottom, 30 units, so the list starts at the top edge.
            mainStackLayout.Padding = new Thickness(0, 0, 0, 30);
            mainStackLayout.Children.Add(controlListContainer);

            return mainStackLayout;
        }

        StackLayout controlListContainer;

    }
}

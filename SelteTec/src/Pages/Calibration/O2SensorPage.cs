/*
 * Builds an O2 sensor calibration page from JSON payloads parsed as JsonO2SensorPage for page ID
 * ca_32. The first payload creates a stack of four views (display value, offset slider, status
 * control list and bottom buttons), keeps each in a field and wraps the stack with
 * GetMainScrollViewWithJson. Later payloads find the four views' shared parent, remove them,
 * rebuild them from the new JSON and insert the new views back at the first one's old position.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Data.JsonObjects.Calibration;
using SelteTec.Styles;

namespace SelteTec.Pages.Calibration
{
    public class O2SensorPage : StaticViewListPage
    {

        // Constructor
        public O2SensorPage() : base("O2 Sensor Page")
        {
            SetPageID("ca_32", true);
        }

        /// <summary>
        /// The first payload builds the page. Later payloads rebuild the four views into the
        /// fields and put them on the page in place of the previous views.
        /// </summary>
        protected override void OnJsonStringRecieved(string jsonString)
        {
            Trace("Inside page");
            
            JsonO2SensorPage json = JsonConvert.DeserializeObject<JsonO2SensorPage>(jsonString);
            ConfigureWithBaseJson(json);

            if (pageContentLoaded == false)
            {
                StackLayout mainStackLayout = MainStack(json);

                Content = GetMainScrollViewWithJson(json, mainStackLayout);
            }
            else
            {
                // The main stack is reached through the display view's Parent rather than a field,
                // so all four views must still be children of that one stack.
                StackLayout mainStackLayout = (StackLayout)o2DisplayValueView.Parent;
                // The index is read before removal so the new views go back in the same place;
                // e.g. with the display view at 0, the new views land at 0, 1, 2 and 3 in their
                // original order.
                int index = mainStackLayout.Children.IndexOf(o2DisplayValueView);
                mainStackLayout.Children.Remove(o2DisplayValueView);
                mainStackLayout.Children.Remove(o2OffsetSliderView);
                mainStackLayout.Children.Remove(statusControlListView);
                mainStackLayout.Children.Remove(bottomButtonView);

                o2DisplayValueView = DisplayValueView(json.o2dvv);
                o2OffsetSliderView = OffsetSliderView(json.o2osv);
                statusControlListView = ControlList(json.scl);
                bottomButtonView = ButtonView(json.acbbv);

                mainStackLayout.Children.Insert(index, o2DisplayValueView);
                mainStackLayout.Children.Insert(index + 1, o2OffsetSliderView);
                mainStackLayout.Children.Insert(index + 2, statusControlListView);
                mainStackLayout.Children.Insert(index + 3, bottomButtonView);
            }
        }

        /// <summary>
        /// Spacing 0 puts the four views flush; the padding leaves 20 above and 30 below. The
        /// fields set here are the ones the refresh branch removes and replaces.
        /// </summary>
        StackLayout MainStack(JsonO2SensorPage json)
        {
            StackLayout mainStackLayout = new StackLayout
            {
                Spacing = 0
            };
            mainStackLayout.Padding = new Thickness(0, 20, 0, 30);

            o2DisplayValueView = DisplayValueView(json.o2dvv);
            mainStackLayout.Children.Add(o2DisplayValueView);

            o2OffsetSliderView = OffsetSliderView(json.o2osv);
            mainStackLayout.Children.Add(o2OffsetSliderView);

            statusControlListView = ControlList(json.scl);
            mainStackLayout.Children.Add(statusControlListView);

            bottomButtonView = ButtonView(json.acbbv);
            mainStackLayout.Children.Add(bottomButtonView);

            return mainStackLayout;
        }

        StackLayout o2DisplayValueView;
        StackLayout o2OffsetSliderView;
        StackLayout statusControlListView;
        StackLayout bottomButtonView;
    }
}

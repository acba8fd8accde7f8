/*
 * Builds and refreshes a combustion calibration page from JSON payloads handed to
 * OnJsonStringRecieved. Each payload is parsed as JsonManualCombustionCalibrationPage and passed
 * to ConfigureWithBaseJson. While pageContentLoaded is false, MainStack builds seven section
 * views, wraps each in a container stack kept in a field, and joins them with two spacers; the
 * result becomes the page content. Later payloads rebuild each section and swap it into its
 * existing container, so section order and spacing stay fixed. MainStack must run before any
 * refresh, because the refresh branch reads the container fields it sets.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Data.JsonObjects.Calibration;

namespace SelteTec.Pages.Calibration.Base
{
    public class CombustionCalibrationBasePage : StaticViewListPage
    {
        public CombustionCalibrationBasePage(string pageName) : base(pageName) {}

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonManualCombustionCalibrationPage json = JsonConvert.DeserializeObject<JsonManualCombustionCalibrationPage>(jsonString);
            ConfigureWithBaseJson(json);

            // This method never sets pageContentLoaded, so which branch runs depends on where the
            // base class sets that flag.
            if (pageContentLoaded == false)
            {
                StackLayout mainStackLayout = MainStack(json);
                Content = GetMainScrollViewWithJson(json, mainStackLayout);
            }
            else
            {
                // Each section is rebuilt from the new JSON and replaces the content of the
                // container that MainStack created; if MainStack has not run, these container
                // fields are still null.
                StackLayout topDataListLayout = DataList(json.tdl);
                ReplaceContainerStackContent(topDataListContainer, topDataListLayout);

                StackLayout incDecViewLayout = IncDecView(json.idv);
                ReplaceContainerStackContent(incDecViewContainer, incDecViewLayout);

                StackLayout jumpTobButtonViewLayout = ButtonView(json.jtbv);
                ReplaceContainerStackContent(jumpToButtonViewContainer, jumpTobButtonViewLayout);

                StackLayout textViewLayout = TextView(json.tv);
                ReplaceContainerStackContent(textViewContainer, textViewLayout);

                StackLayout controlListLayout = ControlList(json.cl);
                ReplaceContainerStackContent(controlListContainer, controlListLayout);

                StackLayout bottomDataListLayout = DataList(json.bdl);
                ReplaceContainerStackContent(bottomDataListContainer, bottomDataListLayout);

                StackLayout save02ButtonViewLayout = ButtonView(json.s02bv);
                ReplaceContainerStackContent(save02ButtonViewContainer, save02ButtonViewLayout);
            }
        }

        StackLayout MainStack(JsonManualCombustionCalibrationPage json)
        {
            StackLayout topDataListLayout = DataList(json.tdl);
            topDataListContainer = ContainerStack(topDataListLayout);

            StackLayout spacerStackLayout = SpacerStack(10);

            StackLayout incDecStack = IncDecView(json.idv);
            incDecViewContainer = ContainerStack(incDecStack);

            StackLayout jumpToButtonStack = ButtonView(json.jtbv);
            jumpToButtonViewContainer = ContainerStack(jumpToButtonStack);

            StackLayout spacerStackLayout2 = SpacerStack(10);

            StackLayout textStack = TextView(json.tv);
            textViewContainer = ContainerStack(textStack);

            StackLayout controlListStack = ControlList(json.cl);
            controlListContainer = ContainerStack(controlListStack);

            StackLayout bottomDataListLayout = DataList(json.bdl);
            bottomDataListContainer = ContainerStack(bottomDataListLayout);

            StackLayout bottomButtonLayout = ButtonView(json.s02bv);
            save02ButtonViewContainer = ContainerStack(bottomButtonLayout);

            // With Spacing 0, the two SpacerStack(10) entries are the only gaps between sections;
            // the padding adds 20 above the first section and 30 below the last.
            StackLayout mainStackLayout = new StackLayout
            {
                Spacing = 0
            };
            mainStackLayout.Padding = new Thickness(0, 20, 0, 30);

            // The order of these Add calls is the on-screen order, and the refresh branch keeps it
            // because it only swaps container contents.
            mainStackLayout.Children.Add(topDataListContainer);
            mainStackLayout.Children.Add(spacerStackLayout);
            mainStackLayout.Children.Add(incDecViewContainer);
            mainStackLayout.Children.Add(jumpToButtonViewContainer);
            mainStackLayout.Children.Add(spacerStackLayout2);
            mainStackLayout.Children.Add(textViewContainer);
            mainStackLayout.Children.Add(controlListContainer);
            mainStackLayout.Children.Add(bottomDataListContainer);
            mainStackLayout.Children.Add(save02ButtonViewContainer);

            return mainStackLayout;
        }

        /// <summary>
        /// Containers stay in fields so a refresh can replace a single section without rebuilding
        /// the whole stack.
        /// </summary>
        StackLayout topDataListContainer;
        StackLayout incDecViewContainer;
        StackLayout jumpToButtonViewContainer;
        StackLayout textViewContainer;
        StackLayout controlListContainer;
        StackLayout bottomDataListContainer;
        StackLayout save02ButtonViewContainer;
    }
}

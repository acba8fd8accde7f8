/*
 * Shows a downward-sloping chart for outdoor air temperature reset, seeded from page JSON, and
 * keeps the setup helper and the unit in step with it. Dragging updates the helper through
 * OnValuesChanged. Each finished touch sends the three X values and two Y values to the unit as
 * one control command under the JSON control ID. An Enter Manually button opens a dynamic page
 * named by the JSON, and the chart itself is drawn after a short delay once the content is in
 * place.
 */
using System;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.TemperatureXYChart;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    public class SpaceHeatingOutdoorResetPage : EZSetupBasePage
    {
        string enterManuallyPageID;
        /// <summary>
        /// Replaced by pg.cid when the JSON arrives; it names the control that
        /// OnXYGraphTouchesEnded sends to.
        /// </summary>
        string oatGraphControlID = "No ID set";

        public SpaceHeatingOutdoorResetPage() : base("Space Heating Outdoor Reset")
        {
            SetPageID("ezd_31151", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonEZSetupOutdoorResetPage pg = JsonConvert.DeserializeObject<JsonEZSetupOutdoorResetPage>(jsonString);
            ConfigureWithBaseJson(pg);
            oatGraphControlID = pg.cid;

            XYChartView tempGraphView = new XYChartView(XYChartSlopeDirection.Down, false);

            tempGraphView.SetMinAndMaxs(pg.oatmin, pg.oatmax, pg.spmin, pg.spmax, pg.oatdb, pg.spdb);
            // Arguments pair as (x1, y1, x2, y2): point1 is (oatl, sph) and point2 is (oath, spl),
            // the same mapping the touch handler writes back.
            tempGraphView.SetXYPoints(pg.oatl, pg.sph, pg.oath, pg.spl);
            tempGraphView.SetAndActivateThirdLine(pg.oatrl, pg.oatrldb);

            tempGraphView.SetTextForLabels(GetTerm("sp"), GetTerm("sl"));

            tempGraphView.OnValuesChanged += OnXYGraphValuesChanged;
            tempGraphView.OnTouchEnded += OnXYGraphTouchesEnded;

            // A 14 by 14 red square with no shadow or corners serves as the legend key beside the
            // water label.
            Frame frame = new Frame
            {
                BackgroundColor = Colors.red,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 14,
                HeightRequest = 14,
                HasShadow = false,
                CornerRadius = 0,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 0)
            };

            Label waterLabel = LabelFactory.GetLabel("= " + GetTerm("wws"), 13, Colors.textGrey, CustomFont.Helvetica_55_Roman);

            StackLayout legendStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 5, 0, 0),
                Children ={
                        frame,
                        waterLabel
                    },
            };

            enterManuallyPageID = pg.dpid;
            var enterManuallyButton = ButtonFactory.BottomButton(GetTerm("em"), onEnterManuallyButtonPressed);
            enterManuallyButton.VerticalOptions = LayoutOptions.End;
            enterManuallyButton.Margin = new Thickness(35, 35, 35, 0);
            

            StackLayout holderLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(20, 45, 20, 0),
                WidthRequest = 200,
                HeightRequest = 510,
                Children = {
                    tempGraphView,
                    legendStack,
                    enterManuallyButton
                }
            };


            DrawMainContent(pg, holderLayout);
            ShowNextButton(true);

            // Drawing waits 100 ms and runs after DrawMainContent and ShowNextButton return; as
            // async void it is not awaited.
            DrawChartAfterDelay(tempGraphView);
        }

        private void onEnterManuallyButtonPressed(object sender, EventArgs args)
        {
            Trace("Hit it");
            // A JSON page without dpid leaves the ID null, and the button then does nothing.
            if (enterManuallyPageID != null) {
                DynamicPage pg = new DynamicPage();
                pg.SetPageID(enterManuallyPageID, true);
                Navigation.PushAsync(pg);
            }
        }

        async void DrawChartAfterDelay(XYChartView chart)
        {
            await System.Threading.Tasks.Task.Delay(100);
            chart.Draw();
        }

        void OnXYGraphValuesChanged(object sender, EventArgs args) {
            XYChartView graph = (XYChartView)sender;

            XYChartPoint point1 = graph.point1;
            XYChartPoint point2 = graph.point2;
            XYChartPoint point3 = graph.point3;
            // Y values go in reverse point order, point2.Y before point1.Y, and point3 contributes
            // only its X.
            user.eZSetupHelper.SetOutdoorAirTempResetData(point1.X, point2.X, point3.X, point2.Y, point1.Y);
        }

        void OnXYGraphTouchesEnded(object sender, EventArgs args)
        {
            XYChartView graph = (XYChartView)sender;
            XYChartPoint point1 = graph.point1;
            XYChartPoint point2 = graph.point2;
            XYChartPoint point3 = graph.point3;

            // Example: points (10, 180), (60, 120) and a third line at X 70 produce
            // "oatl=10,oath=60,oatrl=70,sph=180,spl=120". Point3's Y is never sent.
            String controlData = "oatl="+point1.X;
            controlData += ",oath=" + point2.X;
            controlData += ",oatrl=" + point3.X;

            controlData += ",sph=" + point1.Y;
            controlData += ",spl=" + point2.Y;

            Trace("Touch Ended...  " + controlData);

            user.SendJsonControlCommand(oatGraphControlID, controlData, false);
        }
    }
}

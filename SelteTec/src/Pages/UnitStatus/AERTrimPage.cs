using System;
using System.Threading.Tasks;
using SelteTec.Data;
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Styles;
using Xamarin.Forms;
using SelteTec.Structs;
using SelteTec.UI.Factories;
using SelteTec.UI.TemperatureXYChart;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SelteTec.Pages.UnitStatus
{
    public class AERTrimPage : BasePage
    {
        /// <summary>
        /// Null when the JSON has no "gd"; DrawChartAfterDelay checks for that before drawing.
        /// </summary>
        XYChartView chart;

        StackLayout topInfoStack; // holds all the top info, including the AERTRim Status message


        public AERTrimPage() : base("AERTrim Page")
        {
            // The page reloads its JSON on a timer, so OnJsonStringRecieved runs again on every
            // refresh.
            pageDataShouldRefresh = true;

			SetPageID("us_13", true);
        }



		/// <summary>
		/// The layout is built only on the first load; later refreshes only redraw the status list
		/// and chart values.
		/// </summary>
		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonUnitStatusAERtrimPage instance;
			try
			{
				instance = JsonConvert.DeserializeObject<JsonUnitStatusAERtrimPage>(jsonString);
			}
			catch
			{
				// A parse failure shows an error and leaves the current content as it is.
				DisplayJsonParseError(jsonString);
                return;
			}


            // RR is sometimes null when asked for two seconds, so lets set it to 2 no matter what
			instance.rr = 2;

			// Do this common configuring for all pages, regardless of their subtype (navigation, message, view)
			ConfigureWithBaseJson(instance);


            if (pageContentLoaded == false)
            {
                StackLayout mainStack = new StackLayout() {
                    Spacing = 0
                };


                // Top info - must be refreshed, since it now contains the "AERTrim Status" message 
                topInfoStack = new StackLayout() {
					VerticalOptions = LayoutOptions.Start,
					Spacing = 0
				};
				mainStack.Children.Add(topInfoStack);


				if (instance.gd != null)
				{


                    // Pads the valve-position axis by 10 on each side so the end points do not sit
                    // on the chart edges. For example, vpmin 20 and vpmax 80 give an axis from 10
                    // to 90.
                    int vpRangeBuffer = 10;
                    int newVPmin = instance.gd.vpmin - vpRangeBuffer;
                    int newVPmax = instance.gd.vpmax + vpRangeBuffer;

                    // The O2 axis uses the controller's range with no padding.
                    int newO2min = instance.gd.o2min;
                    int newO2max = instance.gd.o2max;


					chart = new XYChartView(XYChartSlopeDirection.AERTrimGraph, true);
					chart.SetMinAndMaxs(newVPmin, newVPmax, newO2min, newO2max);
					chart.SetTextForLabels("O₂", GetTerm("vp"));
					// Display only; the user cannot drag or edit on the chart.
					chart.IsEnabled = false;
					chart.HideHorizontalGreenUIForAERtrim();

					// The chart needs to be in another stack, so it can keep its ratios, 
					// while the top stack grows to fill available space above it
					StackLayout graphStack = new StackLayout
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						Padding = new Thickness(20),
						WidthRequest = 200,
						HeightRequest = 420,
						Children = { chart }
					};

					mainStack.Children.Add(graphStack);
				}


				Content = GetMainScrollViewWithJson(instance, mainStack);
			}



			// Add in -it just waits the time it needs for the chart to be added to the screen and then draws to it.
			DrawChartAfterDelay(chart, instance);
		}



        /// <summary>
        /// async void, so an exception here is not seen by the caller.
        /// </summary>
        private async void DrawChartAfterDelay(XYChartView theChart, 
                                               JsonUnitStatusAERtrimPage json)
		{
            // Displays the key statuses for the "AERTrim Status" key at the top
			await Task.Delay(100);


            if (json.skv != null)
            {

				// Rebuilt from scratch on each refresh so old status rows never pile up.
				topInfoStack.Children.Clear();


				Label aerTrimTitleLabel = LabelFactory.GetLabel(json.ts, 20, Colors.textBlack, CustomFont.Helvetica_55_Roman);
				aerTrimTitleLabel.HorizontalOptions = LayoutOptions.Center;
				aerTrimTitleLabel.HorizontalTextAlignment = TextAlignment.Center;
				aerTrimTitleLabel.Margin = new Thickness(20, 35, 20, 15);

				topInfoStack.Children.Add(aerTrimTitleLabel);
				topInfoStack.Children.Add(CellFactory.CellDivider(false));

                // Create the KeyValueStore and parse the dictionary
                KeyValueStore keyValueStore = new KeyValueStore(json.skv);
                foreach (var item in keyValueStore.dictionary)
                {
					StackLayout cell = CellFactory.DataCell(item.Key, item.Value, true);
					topInfoStack.Children.Add(cell);
					topInfoStack.Children.Add(CellFactory.CellDivider(false));
                }
            }


			// No graph data or no chart, nothing to draw
			if (json.gd == null || theChart == null)
				return;


			// Fetch the gd info
			int vpMin = json.gd.vpmin;
			int vpMax = json.gd.vpmax;
			IList<double> o2Min = json.gd.o2low;
			IList<double> o2Mid = json.gd.o2mid;
			IList<double> o2Max = json.gd.o2hi;

			// Sets up the low, mid and high O2 curves over the valve-position range before the
			// current point is plotted.
			theChart.SetupAERTrimChart(vpMin, vpMax, o2Min, o2Mid, o2Max);



			// Draw the data
			int vp = json.gd.vpv;
			double o2 = json.gd.o2v;

			theChart.DrawAERTrimData(vp, o2, json.gd.c);

		}


	}
}

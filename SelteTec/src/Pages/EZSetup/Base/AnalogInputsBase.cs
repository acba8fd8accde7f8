/*
 * Builds an analog-input setup page from a JSON string: a picker of input devices, a signal type
 * of volts or milliamps, and an XY chart of two points whose Y values the user drags. Every chosen
 * value goes to the overridable Save hooks, which subclasses fill in. Device picks and finished
 * chart drags are also sent to the unit, using the control IDs read from the JSON.
 * OnJsonStringRecieved must run before any handler fires, because it fills inputDevices, both
 * control IDs and mainScrollView. While the chart is being touched, the page's scroll view is
 * locked so that a drag moves the point and does not scroll the page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Segment;
using SelteTec.UI.TemperatureXYChart;
using Newtonsoft.Json;
using Xamarin.Forms;


namespace SelteTec.Pages.EZSetup.Base
{
	public class AnalogInputsBase : EZSetupBasePage
	{
		/// <summary>
		/// Both control IDs keep this placeholder until OnJsonStringRecieved copies cid and icid
		/// from the JSON.
		/// </summary>
		string graphControlID = "No ID set";
		string inputDeviceControlID = "No ID set";
		ScrollView mainScrollView;
		IList<JsonEZSetupAnalogInputDevice> inputDevices;


		/// <summary>
		/// The chart's two points sit at fixed X values 0 and 20. Only their Y values come from the
		/// unit and are sent back to it.
		/// </summary>
		const int xLow = 0, xHigh = 20, xBuffer = 5;

		public AnalogInputsBase(string pageName) : base(pageName)
		{
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonEZSetupAnalogInputBase json = JsonConvert.DeserializeObject<JsonEZSetupAnalogInputBase>(jsonString);
			ConfigureWithBaseJson(json);

			graphControlID = json.cid;
			inputDeviceControlID = json.icid;

			inputDevices = new List<JsonEZSetupAnalogInputDevice>();
			int selectedIndex = 0;

			// Only the name and id of each device in idl are copied into the list the handlers
			// index into.
			foreach (JsonEZSetupAnalogInputDevice device in json.idl)
			{
				inputDevices.Add(new JsonEZSetupAnalogInputDevice()
				{
					n = device.n,
					id = device.id
				});
			}

			// The picker maps each device name to its index in inputDevices. Dictionary.Add throws
			// on a duplicate key, so two devices with the same name would stop the page from
			// building.
			Dictionary<string, int> inputDeviceDictionary = new Dictionary<string, int>();
			for (int i = 0; i < inputDevices.Count; i++)
			{
				JsonEZSetupAnalogInputDevice device = inputDevices[i];
				inputDeviceDictionary.Add(device.n, i);
				// The device whose id matches idid, ignoring case, is preselected; with no match
				// the first device is used. An empty idl leaves no device to save at the end.
				if (device.id.ToLower().Equals(json.idid.ToLower()))
				{
					selectedIndex = i;
				}
			}
			// The picker's rows line up with inputDevices indexes because the dictionary is filled
			// in list order. OnInputDeviceSelected relies on that match.
			StackLayout inputCell = CellFactory.PickerCell(GetTerm("i"), inputDeviceDictionary, selectedIndex, OnInputDeviceSelected);
            Dictionary<string, int> signalDictionary = new Dictionary<string, int>();
            signalDictionary.Add(GetTerm("v"), (int)AnalogInputSignalType.Volts);
            signalDictionary.Add(GetTerm("ma"), (int)AnalogInputSignalType.Milliamps);
			AnalogInputSignalType signalType = AnalogInputSignalType.Volts;
			// The comparison ignores case, so "ma" and "MA" both select milliamps. Any other st
			// value leaves volts.
			if (json.st.ToLower().Equals("ma"))
			{
				signalType = AnalogInputSignalType.Milliamps;
			}
			CellFactory.SegmentCell(GetTerm("st"), signalDictionary, (int)signalType, OnSignalTypeSelected, false);

			//graph
            XYChartView chart = new XYChartView(XYChartSlopeDirection.Up, true);
            // The first two bounds are fixed at -5 and 25. The other limits come from plmin, plmax
            // and pldb in the JSON.
            chart.SetMinAndMaxs(-5, 25, json.plmin, json.plmax, 0, json.pldb);
            // The first point is placed at (0, pll) and the second at (20, plh).
            chart.SetXYPoints(xLow, json.pll, xHigh, json.plh);
            chart.SetTextForLabels(GetTerm("pl"),GetTerm("sl"));
            chart.OnValuesChanged += OnXYGraphValuesChanged;
			chart.OnTouchBegan += OnXYGraphTouchBegan;
			chart.OnTouchEnded += OnXYGraphTouchEnded;

           StackLayout graphStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(20),
                WidthRequest = 200,
                HeightRequest = 420,
                Children =
                {
                    chart
                }
            };

            StackLayout contentStack = new StackLayout
            {
                Spacing = 0,
                Children =
                {
					inputCell,
					CellFactory.CellDivider(),
					graphStack
				}};

			// Only the first ScrollView child of the built layout is kept. If there is none,
			// mainScrollView stays null, and the touch handlers use it.
			foreach(View v in DrawMainContent(json, contentStack).Children)
			{
				if (v is ScrollView)
				{
					mainScrollView = v as ScrollView;
					break;
				}
			}

			ShowNextButton();

			// DrawChartAfterDelay is not awaited, so the save calls below run before the chart is
			// drawn.
			DrawChartAfterDelay(chart);

			// The starting values are passed to the Save hooks here, so subclasses hold the unit's
			// values even if the user never touches a control.
			XYChartPoint point1 = new XYChartPoint(xLow, json.pll);
			XYChartPoint point2 = new XYChartPoint(xHigh, json.plh);
			SaveGraphPointValues(point1, point2);
			SaveSignalType(signalType);
			// An empty idl leaves no device to save, and indexing the empty list would throw.
			if (inputDevices.Count > 0)
			{
				SaveInputDevice(inputDevices [selectedIndex]);
			}
      	}

		/// <summary>
		/// Hides the horizontal green UI first, then draws the chart 100 ms later on the
		/// continuation.
		/// </summary>
		async void DrawChartAfterDelay(XYChartView chart)
		{
			chart.HideHorizontalGreenUIForAnalogInputs();
			await Task.Delay(100);
			chart.Draw();
		}
		void OnInputDeviceSelected(object sender, EventArgs args)
		{
			int selectedIndex = (sender as Picker).SelectedIndex;
			JsonEZSetupAnalogInputDevice device = inputDevices [selectedIndex];
			SaveInputDevice(device);
			// The unit receives the device id, not the name shown in the picker.
			user.SendJsonControlCommand(inputDeviceControlID, device.id);
		}

        void OnSignalTypeSelected(object sender, EventArgs args)
        {
            SegmentView segment = sender as SegmentView;
            // segment.Value holds the enum's int value, as it was stored in signalDictionary. The
            // signal type is only saved here and is not sent to the unit.
            AnalogInputSignalType selectedType = (AnalogInputSignalType)segment.Value;

			SaveSignalType(selectedType);
        }

		/// <summary>
		/// Fires on every change during a drag and only saves the values. The unit is told once,
		/// when the touch ends.
		/// </summary>
		void OnXYGraphValuesChanged(object sender, EventArgs args)
		{
			XYChartView chart = sender as XYChartView;
			XYChartPoint point1 = chart.point1;
			XYChartPoint point2 = chart.point2;
			SaveGraphPointValues(point1, point2);
		}

		void OnXYGraphTouchBegan(object sender, EventArgs args)
		{
			// The scroll position is read and then re-applied without animation, so disabling the
			// scroll view does not make the page jump. On Android the view is also made
			// input-transparent.
			double originalY = mainScrollView.ScrollY;
			mainScrollView.IsEnabled = false;
			mainScrollView.ScrollToAsync(0, originalY, false);
			if (Device.RuntimePlatform == Device.Android)
			{
				mainScrollView.InputTransparent = true;
			}
		}


		/// <summary>
		/// Undoes the lock from OnXYGraphTouchBegan, restoring the same scroll position.
		/// </summary>
		void OnXYGraphTouchEnded(object sender, EventArgs args)
		{
			double originalY = mainScrollView.ScrollY;
			mainScrollView.IsEnabled = true;
			mainScrollView.ScrollToAsync(0, originalY, false);
			if (Device.RuntimePlatform == Device.Android)
			{
				mainScrollView.InputTransparent = false;
			}
			XYChartView chart = sender as XYChartView;
			XYChartPoint point1 = chart.point1;
			XYChartPoint point2 = chart.point2;

            // For example, Y values 4 and 18 produce "pll=4,plh=18".
            string value = "pll=" + point1.Y + ",plh=" + point2.Y;
			user.SendJsonControlCommand(graphControlID, value);
		}

		/// <summary>
		/// The default only traces a message. A subclass overrides these three hooks to store the
		/// values.
		/// </summary>
		protected virtual void SaveInputDevice(JsonEZSetupAnalogInputDevice device)
		{
			Trace("OVERWRITE: SaveInputDevice");
		}

		protected virtual void SaveSignalType(AnalogInputSignalType inputType)
		{
			Trace("OVERWRITE: SaveSignalType");
		}

		protected virtual void SaveGraphPointValues(XYChartPoint point1, XYChartPoint point2)
		{
			Trace("OVERWRITE: SaveGraphPoints");
		}
	}
}

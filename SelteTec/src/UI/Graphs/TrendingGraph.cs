/*
 * Shows a scrolling line chart of a fixed window of values, with a title bar, a values column on
 * the right, a time row below and a touch needle that reads out the value under a finger. Callers
 * set the value range and time range through UpdateGraphProperties, then feed data through
 * AddValueToChartView or the bulk Fill methods. All of these write into one shared entries list,
 * which RedrawChart hands to a fresh Microcharts LineChart. While the needle is shown, redraws
 * triggered by new values are held back, and HideNeedleView catches up. Title taps and touch
 * phases are re-raised as this class's public events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SkiaSharp;
using Microcharts;
using Microcharts.Forms;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.Classes.Trending;
using SelteTec.Constants.Trending;
using Entry = Microcharts.Entry;


namespace SelteTec.UI.Graphs
{
	public class TrendingGraph : StackLayout
	{
		public const int TIME_SCALE_HEIGHT = 30;
		public const int VALUE_SCALE_WIDTH = 50; // 50
        /// <summary>
        /// Size of the sliding window: the entries list is padded to this count and capped at it,
        /// and CanRefreshOnIteration divides the time frame by it.
        /// </summary>
        public const int CHART_ENTRIES_MAX = 360; // 360

		/// <summary>
		/// Shared by every LineChart built in RedrawChart and changed in place. The oldest value is
		/// at index 0 and the newest is at the end, which is drawn at the right edge.
		/// </summary>
		private List<Entry> entries;

		private ChartView chartView;

        private GraphOptionType graphOptionType;

        public string GraphID { get; private set; }

        /// <summary>
        /// True at construction and for SlowLogging graphs. It is cleared by
        /// FillEntriesWithHistoricalValues and FillWithFakeValues, and only this class sets it;
        /// callers read it.
        /// </summary>
        public bool NeedsFullRedraw { get; private set; }
		/// <summary>
		/// Vertical range of both the chart and the values column. It defaults to 0 to 100 until a
		/// GraphOption supplies Min and Max.
		/// </summary>
		private float chartMinValue;
		private float chartMaxValue = 100;

		private int updateIntervalMinutes;

		private string mainColor;
		private string darkColor;

		private BoxView needleLineView;
		private BoxView needleTriangleView;
		private Frame needleDotView;
		private TrendingNeedleLabelView needleLabelView;


		private TrendingGraphTitleView titleView;

		private ValuesColumnView valuesColumnView;
		private TimeScaleRowView timeScaleRowView;

        public event EventHandler<TouchEventArgs> OnTitlePressed;
        public event EventHandler<TouchEventArgs> OnGraphPressed;
        public event EventHandler<TouchEventArgs> OnGraphPressMoved;
        public event EventHandler<TouchEventArgs> OnGraphReleased;

        //Random fake data variables
        private Random randomGenerator = new Random();
        /// <summary>
        /// -1 means no fake-data band has been picked yet. AddFakeRandomValueToChartView picks one,
        /// and UpdateGraphProperties resets it.
        /// </summary>
        private double randomPercent = -1;
        private double randomRange = -1;

        public string TimeOptionID { get; private set; }

        /// <summary>
        /// Set while a touch is held. AddValueToChartView skips redraws during that time so the
        /// plot does not shift under the needle.
        /// </summary>
        private bool needleIsVisible = false;

        /// <summary>
        /// Lets the first AddValueToChartView call pad the window with blanks. It is never set back
        /// to true.
        /// </summary>
        private bool isFirstTick = true;

        public TrendingGraph(string mainColorHex, string darkColorHex)
		{
            NeedsFullRedraw = true;

            mainColor = mainColorHex;
			darkColor = darkColorHex;

			entries = new List<Entry>();


			titleView = new TrendingGraphTitleView(mainColorHex, "");
            titleView.OnPressed += OnTitleViewPressed;

			var graphImage = new Image
			{
				Source = "background_graph_lines_2.png",
				Aspect = Aspect.Fill,
				Margin = new Thickness(0,20,0,20)
			};


			chartView = new ChartView()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 148,
				Chart = new LineChart() {
					Entries = entries,
					Margin = 0,
					LabelTextSize = 5,
					BackgroundColor = SKColors.Transparent
				}
			};

			var underlineView = new StackLayout()
			{
				HeightRequest = 20,
				BackgroundColor = Color.FromHex(darkColor).MultiplyAlpha(0.3),
				Margin = new Thickness(1,0,0,0)
			};

			var chartAndLinesStackView = new StackLayout()
			{
				Margin = new Thickness(-2,20,-2,0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Children = { chartView, underlineView }
			};

			valuesColumnView = new ValuesColumnView(darkColor);
			valuesColumnView.UpdateLabelsWithMinMax(chartMinValue, chartMaxValue);

			var chartAndColumnStackView = new StackLayout(){
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				Children = {
					chartAndLinesStackView,
					valuesColumnView
				}
			};

			needleLineView = new BoxView()
			{
				Color = Color.FromHex(darkColor),
				IsVisible = false
			};
			needleTriangleView = new BoxView()
			{
				Color = Color.FromHex(darkColor),
				IsVisible = false,
				Rotation = 45
			};
			needleDotView = new Frame()
			{
				BackgroundColor = Color.FromHex(darkColor),
				CornerRadius = 4,
				HasShadow = false,
				IsVisible = false
			};
			needleLabelView = new TrendingNeedleLabelView(darkColor)
			{
				IsVisible = false
			};

			// Layers from bottom to top: the grid image, then the chart with its values column,
			// both stretched over the whole area, then the needle parts. The needle parts use
			// absolute sizes with negative x offsets equal to half their width (-1 for width 2, -4
			// for 8, -32 for 64), so they are centred on x 0 and ShowNeedleView only has to set
			// TranslationX.
			var absoluteLayout = new TrendingGraphTouchView();
			absoluteLayout.Children.Add(graphImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			absoluteLayout.Children.Add(chartAndColumnStackView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			absoluteLayout.Children.Add(needleLineView, new Rectangle(-1, -7, 2, 195), AbsoluteLayoutFlags.None);
			absoluteLayout.Children.Add(needleTriangleView, new Rectangle(-4, 0, 8, 8), AbsoluteLayoutFlags.None);
			absoluteLayout.Children.Add(needleDotView, new Rectangle(-4, 0, 8, 8), AbsoluteLayoutFlags.None);
			absoluteLayout.Children.Add(needleLabelView, new Rectangle(-32, 0, 64, 36), AbsoluteLayoutFlags.None);

			absoluteLayout.TouchBegan += OnTouchesBegan;
			absoluteLayout.TouchMoved += OnTouchesMoved;
			absoluteLayout.TouchEnded += OnTouchesEnded;
			absoluteLayout.TouchCancelled += OnTouchesCancelled;

			var chartStackView = new StackLayout(){
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = {
					absoluteLayout
				}
			};


			timeScaleRowView = new TimeScaleRowView(mainColor);
			// Until UpdateGraphProperties runs, the time row shows the 360-minute window as 6
			// hours: 0, 2, 4, 6 hr.
			timeScaleRowView.UpdateLabelsWithMax(CHART_ENTRIES_MAX);
			timeScaleRowView.HeightRequest = TIME_SCALE_HEIGHT;

			var chartAndTimeStackView = new StackLayout(){
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Children = {
					chartStackView,
					timeScaleRowView
				}
			};

			this.Children.Add(titleView);
			this.Children.Add(chartAndTimeStackView);
		}

		public void UpdateTitle(string title)
		{
			titleView.SetTitle(title);
		}

        /// <summary>
        /// A null graphOption keeps the previous ID, title, type and range, but timeFrameOption is
        /// always dereferenced and must not be null. Every call clears the plotted history to
        /// blanks at the new minimum and resets the fake-data band.
        /// </summary>
        public void UpdateGraphProperties(GraphOption graphOption, TimeFrameOption timeFrameOption)
        {
            if (graphOption != null)
            {
                GraphID = graphOption.ID;
                UpdateTitle(graphOption.Title);

                graphOptionType = graphOption.Type;

                chartMinValue = graphOption.Min;
                chartMaxValue = graphOption.Max;

                valuesColumnView.UpdateLabelsWithMinMax(chartMinValue, chartMaxValue);
            }
            TimeOptionID = timeFrameOption.ID;
            updateIntervalMinutes = timeFrameOption.Minutes;
            timeScaleRowView.UpdateLabelsWithMax(updateIntervalMinutes);

            if (graphOptionType == GraphOptionType.SlowLogging)
            {
                NeedsFullRedraw = true;
            } else
            {
                NeedsFullRedraw = false;
            }

            randomPercent = -1;
            FillEntriesWithBlankValues();
            RedrawChart();
        }

        /// <summary>
        /// Re-raised with this graph as the sender and null event args.
        /// </summary>
        private void OnTitleViewPressed(object sender, EventArgs args)
        {
            if (OnTitlePressed != null)
            {
                OnTitlePressed.Invoke(this, null);
            }
        }


		public void AddValueToChartView(double value, bool bypassDrawing = false)
		{
            // On the very first value the list is padded to CHART_ENTRIES_MAX blanks. The window
            // is then full, so each new value scrolls the line left by one.
            if (isFirstTick)
            {
                FillEntriesWithBlankValues();
                isFirstTick = false;
            }

			var entry = new Entry((float)value);
				entry.Color = SKColor.Parse(darkColor);

			// Remove too long lists of entries here
			entries.Add(entry);
			// At most one entry is dropped per call: with 360 entries, adding one gives 361 and
			// index 0 is removed.
			if (entries.Count > CHART_ENTRIES_MAX)
			{
				entries.RemoveAt(0);
			}
				
			// Drawing is skipped while the needle is shown or when a bulk fill asks for it; the
			// entry is still stored either way.
			if (!needleIsVisible && !bypassDrawing)
			{
				RedrawChart();
			}

		}




		/// <summary>
		/// Adds every value without drawing, then redraws once. If more than 360 values are given,
		/// only the last 360 remain.
		/// </summary>
		public void FillEntriesWithValues(IList<double> values)
		{
			double value = 0;
			for (int i = 0; i < values.Count; i++)
			{
				value = values[i];
				AddValueToChartView(value, true);
			}

			RedrawChart();
		}

		/// <summary>
		/// Works like FillEntriesWithValues but also clears NeedsFullRedraw afterwards.
		/// </summary>
		public void FillEntriesWithHistoricalValues(IList<double> values)
		{
			double value = 0;
			for (int i = 0; i < values.Count; i++)
			{
				value = values[i];
				AddValueToChartView(value, true);
			}

			RedrawChart();
			NeedsFullRedraw = false;
		}

		public void FillEntriesWithBlankValues()
		{
			entries.Clear();
			for (int i = 0; i < CHART_ENTRIES_MAX; i++)
			{
				// Blanks sit at chartMinValue, so the line starts flat along the bottom of the
				// range.
				var entry = new Entry(chartMinValue);
				entry.Color = SKColor.Parse(darkColor);
				entries.Add(entry);
			}
			RedrawChart();
		}



		public void AddFakeRandomValueToChartView()
		{
			// min and max are truncated to int before the band is worked out.
			int min = (int)chartMinValue;
			int max = (int)chartMaxValue;
			var range = Math.Abs(max - min);

			// The band is picked once: its start is 20 to 79 percent of the range and its width is
			// 2 to 19 percent. It stays fixed until UpdateGraphProperties resets randomPercent.
			if (randomPercent < 0)
			{
				var int1 = randomGenerator.Next(20, 80);
				randomPercent = (float) int1 / 100;
				var int2 = randomGenerator.Next(2, 20);
				randomRange = (float) int2 / 100;
			}

			// With a range of 0 to 100, percent 0.5 and width 0.1, this gives Next(50, 60), so
			// values from 50 to 59.
			var pref1 = (double)min + (float)range * randomPercent;
			var pref2 = (double)min + (float)range * (randomPercent + randomRange);
			var fakeValue = randomGenerator.Next((int)pref1, (int)pref2);
			AddValueToChartView(fakeValue, false);
		}

        public void FillWithFakeValues()
        {
            // Each of the 360 calls goes through AddValueToChartView with drawing on, so the chart
            // is rebuilt after every value unless the needle is shown.
            for (int i = 0; i < CHART_ENTRIES_MAX; i++)
            {
                AddFakeRandomValueToChartView();
            }

            NeedsFullRedraw = false;
        }

        public bool CanRefreshOnIteration(int iteration)
        {
            if (graphOptionType == GraphOptionType.FastLogging)
            {
                return true;
            }
            // FastLogging always refreshes. Otherwise the divisor is the time frame in seconds
            // divided by 360: 60 minutes gives 10, so every tenth iteration refreshes, and 360
            // minutes gives 60. Time frames under 6 minutes give 0, and the modulo then throws
            // DivideByZeroException.
            int valuesPerMinute = updateIntervalMinutes * 60 / CHART_ENTRIES_MAX;
            if (iteration % valuesPerMinute == 0)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// A new LineChart is assigned on every redraw, using the shared entries. The fixed
		/// MinValue and MaxValue keep the vertical scale on the graph option's range, so it lines
		/// up with the values column.
		/// </summary>
		private void RedrawChart()
		{
			chartView.Chart = new LineChart() {
				Entries = entries,
				LineMode = LineMode.Straight,
				PointMode = PointMode.None,
				MinValue = chartMinValue,
				MaxValue = chartMaxValue,
				BackgroundColor = SKColors.Transparent,
				LabelTextSize = 0,
				Margin = 0
			};
		}

		public void ShowNeedleView(double touchX)
		{
			// Maps the touch x to an entry index, clamped to the list. With width 360 and 360
			// entries, touchX 100.5 gives index 100 and needleX 100. The list must not be empty,
			// or entries[0] throws.
			var width = chartView.Width;
			int count = entries.Count;
			var unit = width / count;
			int idx = (int)(touchX / width * count);
			idx = Math.Min(idx, count - 1);
			idx = Math.Max(idx, 0);
			float number = entries[idx].Value;
			var needleX = unit * idx;

			needleLineView.TranslationX = needleX;
			needleTriangleView.TranslationX = needleX;
			needleDotView.TranslationX = needleX;
			needleLabelView.TranslationX = needleX;

			var height = chartView.Height;
			needleLabelView.TranslationY = 0;
			// The triangle's centre sits on the label's bottom edge.
			needleTriangleView.TranslationY = needleLabelView.TranslationY + needleLabelView.Height - needleTriangleView.Height/2;

			// The dot's height is scaled from 0 up to chartMaxValue, and the added 20 equals the
			// chart stack's top margin. For example, with height 148, max 100, value 50 and a dot
			// 8 high: 20 + 148 - 74 - 4 = 90.
			var number2 = height / chartMaxValue * number;
			needleDotView.TranslationY = 20 + height - number2 - needleDotView.Height/2;

			needleLabelView.SetLabelText(number.ToString());

			needleLineView.IsVisible = true;
			needleTriangleView.IsVisible = true;
			needleDotView.IsVisible = true;
			needleLabelView.IsVisible = true;

            needleIsVisible = true;
        }


		public void HideNeedleView()
		{
			needleLineView.IsVisible = false;
			needleTriangleView.IsVisible = false;
			needleDotView.IsVisible = false;
			needleLabelView.IsVisible = false;

            needleIsVisible = false;

            // Redraws to show any values that arrived while the needle was holding drawing back.
            RedrawChart();
		}

		public void DisableTitleButton()
		{
			titleView.Disable();
		}

		public void EnableTitleButton()
		{
			titleView.Enable();
		}

		/// <summary>
		/// The needle is placed before the event is raised, so handlers see it already in position.
		/// </summary>
		void OnTouchesBegan(object sender, TouchEventArgs args)
		{
			ShowNeedleView(args.TouchPoint.X);

            if (OnGraphPressed != null)
            {
                OnGraphPressed.Invoke(this, args);
            }
		}

		void OnTouchesMoved(object sender, TouchEventArgs args)
		{
            ShowNeedleView(args.TouchPoint.X);

            if (OnGraphPressMoved != null)
            {
                OnGraphPressMoved.Invoke(this, args);
            }
        }

		void OnTouchesEnded(object sender, TouchEventArgs args)
		{
			HideNeedleView();

            if (OnGraphReleased != null)
            {
                OnGraphReleased.Invoke(this, args);
            }
        }

        /// <summary>
        /// A cancelled touch is handled like a release: the needle is hidden and OnGraphReleased
        /// fires.
        /// </summary>
        void OnTouchesCancelled(object sender, TouchEventArgs args)
        {
            HideNeedleView();

            if (OnGraphReleased != null)
            {
                OnGraphReleased.Invoke(this, args);
            }
        }
    }
}

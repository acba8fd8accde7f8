/*
 * Builds a Xamarin.Forms chart in which two points, and optionally a third, can be dragged either
 * on the chart area or along the left y-axis strip and the bottom x-axis strip. Each touch handler
 * maps a touch factor onto the configured min/max range and hit-tests it against the shared points
 * list. The chosen point is kept in selectedPoint from Began through later states. Its new value
 * is clamped so the points keep their deadband gaps, then OnValuesChanged is raised and Draw
 * repositions the axis labels and has XYChartCanvas render the graph. Ranges and points must be
 * set before Draw or any touch, because both read point1 and point2 directly. A separate AER trim
 * path positions labels from supplied value lists and has the canvas draw lines and markers.
 */
using System;
using System.Collections.Generic;

using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.CustomRenderers;

using Xamarin.Forms;

namespace SelteTec.UI.TemperatureXYChart
{
    /// <summary>
    /// XYChartView: Chart with two adjustable points for setting parameters
    /// </summary>
    public class XYChartView : StackLayout
    {
        /// <summary>
        /// Width of the y-axis strip, of the empty spacer under it in the bottom row and of each x
        /// label, so the x axis starts where the chart area starts.
        /// </summary>
        public const int LEFT_COLUMN_WIDTH = 50;
        public const int BOTTOM_ROW_HEIGHT = 50;
        /// <summary>
        /// Marks "no value": it is the third point's Y and the no-match result of
        /// GetValueFromTouchFactorIfInRange, and hit-testing skips any coordinate equal to it.
        /// </summary>
        public const int SENTINEL = -999;
        /// <summary>
        /// The touch handlers change X and Y on these objects in place. XYChartPoint does not
        /// override equality, so the == tests against these fields compare references to decide
        /// which constraint applies.
        /// </summary>
        public XYChartPoint point1;
        public XYChartPoint point2;
        public XYChartPoint point3;     // set this one optionally

        // If not null, this is the selected point.
        private XYChartPoint selectedPoint;
        /// <summary>
        /// Hit-test order is point1, point2, then the third point. The first match wins, so when
        /// several points are in range the earlier one is selected.
        /// </summary>
        private IList<XYChartPoint> points;
        private ChartTouchView chartView;
        private SideTouchView xAxisView;
        private SideTouchView yAxisView;
        private XYChartCanvas chartCanvas;
        private XYChartLabel point1XLabel;
        private XYChartLabel point2XLabel;
        private XYChartLabel point3XLabel;  // optional
        private XYChartLabel point1YLabel;
        private XYChartLabel point2YLabel;
        private Label topLabel; // optional
        private Label bottomLabel;  // optional
        private XYChartSlopeDirection slopeDirection = XYChartSlopeDirection.Up;
        /// <summary>
        /// When true, the bottom strip never subscribes to touches and chart touches do not change
        /// X.
        /// </summary>
        private bool lockXAxis;

        // Chart boundaries.
        private int xMin = -30;
        /// <summary>
        /// These defaults hold until SetMinAndMaxs. Touch factors are mapped onto the min to max
        /// range of each axis.
        /// </summary>
        private int xMax = 100;
        /// <summary>
        /// Smallest gap that point1 and point2 keep between them on the x axis; yDeadBand does the
        /// same on y.
        /// </summary>
        private int xDeadBand = 10;
        private int yMin = 80;
        private int yMax = 180;
        private int yDeadBand = 10;
        /// <summary>
        /// Gap between point2 and point3. It stays SENTINEL until SetAndActivateThirdLine, the only
        /// place that sets point3, so the sentinel is never used in a constraint.
        /// </summary>
        private int x3Deadband = SENTINEL;

        #region Events

        /// <summary>
        /// All three events are raised with null event args. Began and Ended fire once per gesture,
        /// because the chart handler forwards its moves to the strip handlers as Moved.
        /// </summary>
        public event EventHandler<TouchEventArgs> OnTouchBegan;
        public event EventHandler<TouchEventArgs> OnTouchEnded;
        public event EventHandler<SideTouchEventArgs> OnValuesChanged;

        #endregion

        #region Constructor

        public XYChartView(XYChartSlopeDirection slope = XYChartSlopeDirection.Up, bool lockX = false)
        {
            slopeDirection = slope;
            // Must be set before BottomRow runs, because it decides whether the x strip subscribes
            // to touches.
            lockXAxis = lockX;

            // Right now this class fills, and right margin is responsible for x spacing.
            Margin = new Thickness(0, 0, 30, 0);   

            points = new List<XYChartPoint>();
            VerticalOptions = LayoutOptions.FillAndExpand;
            Spacing = 0;

            // Top Title
            topLabel = LabelFactory.GetLabel("", 15, Colors.textBlack, CustomFont.Helvetica_55_Roman);
            topLabel.HorizontalTextAlignment = TextAlignment.Center;
            topLabel.WidthRequest = 100;
            topLabel.Margin = new Thickness(0, 0, 0, 10);
            Children.Add(topLabel);

            // Top Row + back column
            StackLayout topRow = TopRow();
            // TopRow and BottomRow also create the canvas and every label that later methods use,
            // so they must run here before any public call.
            Children.Add(topRow);

            // Bottom Row 
            StackLayout bottomRow = BottomRow(lockXAxis);
            Children.Add(bottomRow);

            // Bottom Title
            bottomLabel = LabelFactory.GetLabel("", 15, Colors.textBlack, CustomFont.Helvetica_55_Roman);
            bottomLabel.HorizontalTextAlignment = TextAlignment.Center;
            bottomLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The 50 left margin matches LEFT_COLUMN_WIDTH, so the bottom title is centred under
            // the chart area rather than under the y strip.
            bottomLabel.Margin = new Thickness(50, 10, 0, 0);
            Children.Add(bottomLabel);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Only stores the bounds. Existing points are not clamped and nothing is redrawn until
        /// Draw is called.
        /// </summary>
        public void SetMinAndMaxs(int xmin, int xmax, int ymin, int ymax, int xdb = 10, int ydb = 10)
        {
            xMin = xmin;
            xMax = xmax;
            yMin = ymin;
            yMax = ymax;
            xDeadBand = xdb;
            yDeadBand = ydb;
        }

        public void SetXYPoints(int x1, int y1, int x2, int y2)
        {
            // On the first call point1 and point2 are null, so the list finds nothing to remove.
            points.Remove(point1);
            points.Remove(point2);

            point1 = new XYChartPoint(x1, y1);
            point2 = new XYChartPoint(x2, y2);

            // Earlier points 1 and 2 are replaced in the hit test list; the new ones go first,
            // ahead of any third line.
            points.Insert(0, point1);
            points.Insert(1, point2);
        }

        public void SetAndActivateThirdLine(int x3, int x3deadband)
        {
            // A SENTINEL Y makes vertical hit tests skip this point, so it can only be grabbed
            // along the x axis.
            point3 = new XYChartPoint(x3, SENTINEL);

            points.Add(point3);
            x3Deadband = x3deadband;

            point3XLabel.IsVisible = true;
        }

        public void SetTextForLabels(string topLabelText, string bottomLabelText)
        {
            topLabel.Text = topLabelText;
            bottomLabel.Text = bottomLabelText;
        }

        /// <summary>
        /// XValue and YValue are treated as touch factors across each axis. A point is chosen only
        /// on Began; later states reuse that selection.
        /// </summary>
        public void OnChartViewTouched(object sender, ChartTouchEventArgs args)
        {
            int touchRange = 15;

            if (args.State == TouchEventState.Began)
            {
                selectedPoint = null;

                // Get any chart point that is in range.
                XYChartPoint xMatchPoint = GetTouchedChartPointIfAny(args.XValue, xMin, xMax, touchRange, XYChartAxis.Horizontal);
                XYChartPoint yMatchPoint = GetTouchedChartPointIfAny(args.YValue, yMin, yMax, touchRange, XYChartAxis.Vertical);

                // Both axes must match the same point within 15 units. For example, point1 at
                // (20,120) and a touch mapping to (30,130) match point1 on both axes.
                if (xMatchPoint != null && xMatchPoint == yMatchPoint)
                {
                    // If the points are both in rows, this was a diagonal touch.
                    selectedPoint = xMatchPoint;
                }
                else if (xMatchPoint == point3)
                {
                    // The third point needs only an x match, since it has no Y. When there is no x
                    // match and no third point, both sides are null and the selection stays null.
                    selectedPoint = xMatchPoint;
                }

                // Signal sensing has begun.
                DispatchTouchesStarted();
            }
            else if(args.State == TouchEventState.Ended || args.State == TouchEventState.Cancelled)
            {
                DispatchTouchesEnded();
            }

            // Notify row and column of touch - unless point 3 is the only one. 
            if (selectedPoint != null)
            {
                // Forwarded as Moved so the strip handlers skip their own hit test and start/end
                // dispatch. The selection outlives Ended, so the final touch position is still
                // applied.
                if (selectedPoint != point3)
                {
                    // Update the row (y value)
                    SideTouchEventArgs rowArgs = new SideTouchEventArgs(TouchEventState.Moved, args.TouchPoint, args.YValue);
                    OnSideColumnTouched(yAxisView, rowArgs);
                }
                
                if (!lockXAxis)
                {
                    // Update the column (x value)
                    SideTouchEventArgs colArgs = new SideTouchEventArgs(TouchEventState.Moved, args.TouchPoint, args.XValue);
                    OnBottomRowTouched(xAxisView, colArgs);
                }
            }
        }

        /// <summary>
        /// Column (left side) updated, so treat as y values.
        /// </summary>
        public void OnSideColumnTouched(object sender, SideTouchEventArgs args)
        {
            // Changes only Y; a selection made here comes from a vertical hit test alone.
            int touchRange = 15;
            if (args.State == TouchEventState.Began)
            {
                // Only select if a line is within y range.
                selectedPoint = GetTouchedChartPointIfAny(args.Value, yMin, yMax, touchRange, XYChartAxis.Vertical);

                DispatchTouchesStarted();
            }
            else if (args.State == TouchEventState.Ended || args.State == TouchEventState.Cancelled)
                DispatchTouchesEnded();

            if (selectedPoint != null)
            {
                // Get the value - call it Y.
                int tempY = GetValueFromTouchFactor(args.Value, yMin, yMax, touchRange);

                // With an upward slope point1 stays below point2. For example, point2.Y 150, dead
                // band 10 and a touch at 170 for point1 gives Math.Min(170,140) = 140.
                if (slopeDirection == XYChartSlopeDirection.Up) // Temperature
                {
                    if (selectedPoint == point1)
                    {
                        // Cannot move above point2 (with deadband)
                        int ptY = (point2.Y - yDeadBand);
                        tempY = Math.Min(tempY, ptY);
                    }
                    else if (selectedPoint == point2)
                    {
                        // Cannot move below point 1 (with dead band)
                        int ptY = (point1.Y + yDeadBand);
                        tempY = Math.Max(tempY, ptY);
                    }
                }
                else  // Presssure
                {
                    // With the other slope the order flips and point1 stays at least yDeadBand
                    // above point2.
                    if (selectedPoint == point1)
                    {
                        // Cannot move below point2 (with deadband)
                        int ptY = (point2.Y + yDeadBand);
                        tempY = Math.Max(tempY, ptY);
                    }
                    else if (selectedPoint == point2)
                    {
                        // Cannot move above point 1 (with dead band)
                        int ptY = (point1.Y - yDeadBand);
                        tempY = Math.Min(tempY, ptY);
                    }
                }

                // Events and redraw happen only on a real change, so holding still or pushing
                // against a bound fires nothing.
                if (tempY != selectedPoint.Y)
                {
                    // Move the value, then notify and redraw.
                    selectedPoint.Y = tempY;
                    DispatchValueChangedEvent();
                    Draw();
                }
            }
        }

        /// <summary>
        /// Row (bottom) updated, so treat as x values.
        /// </summary>
        public void OnBottomRowTouched(object sender, SideTouchEventArgs args)
        {
            // Changes only X. The horizontal hit test can return the third point.
            int touchRange = 15;

            if (args.State == TouchEventState.Began)
            {
                selectedPoint = GetTouchedChartPointIfAny(args.Value, xMin, xMax, touchRange, XYChartAxis.Horizontal);

                DispatchTouchesStarted();
            }
            else if (args.State == TouchEventState.Ended || args.State == TouchEventState.Cancelled)
                DispatchTouchesEnded();

            if (selectedPoint != null)
            {
                // Get the value - call it X.
                int newColumnX = GetValueFromTouchFactor(args.Value, xMin, xMax, touchRange);

                // point1 only has an upper limit here; its lower limit is xMin, enforced by the
                // clamp in GetValueFromTouchFactor.
                if (selectedPoint == point1)
                {
                    // Cannot move above point2 (with deadband)
                    int newColumnXWithDeadBand = (point2.X - xDeadBand);
                    newColumnX = Math.Min(newColumnX, newColumnXWithDeadBand);
                }

                if (point3 != null)
                {
                    // For example, point1.X 20, xDeadBand 10, point3.X 60, x3Deadband 5 and a
                    // touch at 70 give Math.Max(70,30) = 70, then Math.Min(70,55) = 55.
                    if (selectedPoint == point2)
                    {
                        // Cannot move below point1 (with deadband)
                        int ptMax = (point1.X + xDeadBand);
                        newColumnX = Math.Max(newColumnX, ptMax);

                        // Cannot move above point3 (with deadband)
                        int ptMin = (point3.X - x3Deadband);
                        // Applied last, so if the two limits cross, the limit from point3 wins.
                        newColumnX = Math.Min(newColumnX, ptMin);
                    }
                    else if (selectedPoint == point3)
                    {
                        // Cannot move below point2 (with deadband)
                        int ptMax = (point2.X + x3Deadband);
                        // point3's upper limit is xMax, from the clamp.
                        newColumnX = Math.Max(newColumnX, ptMax);
                    }
                }
                else if (selectedPoint == point2)
                {
                    // Without a third point, point2's upper limit is xMax.
                    int ptMax = (point1.X + xDeadBand);
                    newColumnX = Math.Max(newColumnX, ptMax);
                }

                // As on the y strip, only a real change notifies and redraws.
                if (newColumnX != selectedPoint.X)
                {
                    // Move the value, then notify and redraw.
                    selectedPoint.X = newColumnX;
                    DispatchValueChangedEvent();
                    Draw();
                }
            }
        }

        /// <summary>
        /// After the points are set, this repositions the yellow labels and draws the graph.
        /// </summary>
        public void Draw()
        {
            // Line up the yellow indicators over the lines.
            point1XLabel.UpdateTextAndPosition(point1.X, xMin, xMax, xAxisView.Width);
            // The x labels are placed against the x strip's laid-out width, so Draw is meaningful
            // only after layout has sized the strips.
            point2XLabel.UpdateTextAndPosition(point2.X, xMin, xMax, xAxisView.Width);
            if (point3 != null)
            {
                point3XLabel.UpdateTextAndPosition(point3.X, xMin, xMax, xAxisView.Width);
            }
            // Only two y labels exist, because the third point carries no Y.
            point1YLabel.UpdateTextAndPosition(point1.Y, yMin, yMax, yAxisView.Height);
            point2YLabel.UpdateTextAndPosition(point2.Y, yMin, yMax, yAxisView.Height);

            // Draw the temp graph.
            chartCanvas.DrawGraph(xMin, xMax, yMin, yMax, point1, point2, point3);

            // Raise the indicators for the currently selected points so they appear on top of the others.
            if (selectedPoint == point1)
            {
                // Raising brings the dragged point's labels above the others where they overlap.
                xAxisView.RaiseChild(point1XLabel);
                yAxisView.RaiseChild(point1YLabel);
            }
            else if (selectedPoint == point2)
            {
                xAxisView.RaiseChild(point2XLabel);
                yAxisView.RaiseChild(point2YLabel);
            }
            else if (selectedPoint == point3)
            {
                xAxisView.RaiseChild(point3XLabel);
            }
        }

        /// <summary>
        /// Affects only the x labels and adds "mA" after their value text.
        /// </summary>
        public void HideHorizontalGreenUIForAnalogInputs()
        {
            point1XLabel.HideGreenUI();
            point2XLabel.HideGreenUI();
            point1XLabel.AppendToValueInTextLabel("mA");
            point2XLabel.AppendToValueInTextLabel("mA");
        }

        /// <summary>
        /// Hides the green UI on all four point labels but leaves the chart drawing untouched.
        /// </summary>
        public void HideHorizontalGreenUIForAERtrim()
        {
            point1XLabel.HideGreenUI();
            point2XLabel.HideGreenUI();
            point1YLabel.HideGreenUI();
            point2YLabel.HideGreenUI();
        }

        /// <summary>
        /// Each list needs at least one element: index 0 positions the labels, and the whole lists
        /// go to the canvas.
        /// </summary>
        public void SetupAERTrimChart(int vpLow, int vpHi,
                                      IList<double> o2LowPoints,
                                      IList<double> o2MidPoints,
                                      IList<double> o2HiPoints)
        {
            // Left 
            point1XLabel.UpdateTextAndPosition(vpLow, xMin, xMax, xAxisView.Width);

            // Mid
            point2XLabel.UpdateTextAndPosition(vpHi, xMin, xMax, xAxisView.Width);

            // Right Column --> Put under this the right column
            point1YLabel.UpdateTextAndPosition(o2LowPoints[0], yMin, yMax, yAxisView.Height);
            // The low and mid values reuse the two existing y labels.
            point2YLabel.UpdateTextAndPosition(o2MidPoints[0], yMin, yMax, yAxisView.Height);

            // Up here is the third right column
            XYChartLabel heightValueLabel = new XYChartLabel(XYChartLabelOrientation.Vertical, false);
            // A new label is added to the y strip on every call; the high value is placed in it.
            yAxisView.Children.Add(heightValueLabel, new Rectangle(0, 0, 50, 27));
            heightValueLabel.UpdateTextAndPosition(o2HiPoints[0], yMin, yMax, yAxisView.Height);

            point1XLabel.HideGreenUI();
            point2XLabel.HideGreenUI();
            point1YLabel.HideGreenUI();
            point2YLabel.HideGreenUI();
            heightValueLabel.HideGreenUI();

            // Every label in this chart, including the new one, shows a percentage.
            point1XLabel.AddPercentageToLabel();
            point1YLabel.AddPercentageToLabel();
            point2XLabel.AddPercentageToLabel();
            point2YLabel.AddPercentageToLabel();
            heightValueLabel.AddPercentageToLabel();

            // Draw the three lines and hex indicators on the graph.
            chartCanvas.SetAERtrimGraphLines(xMin, xMax, yMin, yMax, o2LowPoints, o2MidPoints, o2HiPoints);
        }

        /// <summary>
        /// o2v is narrowed to float to fit XYChartFloatPoint.
        /// </summary>
        public void DrawAERTrimData(int vpv, double o2v, string color)
        {
            XYChartFloatPoint round = new XYChartFloatPoint(vpv, (float)o2v);
            chartCanvas.DrawAERtrimGraph(round, color);
        }

        #endregion

        /// <summary>
        /// Returns the first point in list order whose coordinate on the given axis lies within
        /// touchRange of the touch's mapped value, or null if none does.
        /// </summary>
        public XYChartPoint GetTouchedChartPointIfAny(double touchFactor, int min, int max, int touchRange, XYChartAxis axis)
        {
            XYChartPoint result = null;

            foreach (XYChartPoint chartP in points)
            {
                if (chartP != null)
                {
                    int pointValue = (axis == XYChartAxis.Horizontal) ? chartP.X : chartP.Y;
                    // Skips coordinates that hold SENTINEL, such as the third point's Y.
                    if (pointValue != XYChartView.SENTINEL)
                    {
                        // For example, a touch mapping to 35 with touchRange 15 matches a point at
                        // 45, since 50 >= 45 and 20 <= 45.
                        int xMatch = GetValueFromTouchFactorIfInRange(touchFactor, min, max, pointValue, touchRange);
                        if (xMatch != XYChartView.SENTINEL)
                        {
                            result = chartP;
                            break;
                        }
                        else
                        {
                            int xValue = GetValueFromTouchFactor(touchFactor, min, max, touchRange);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Scales the factor across the range, truncates to int, then shifts by min. For example,
        /// factor 0.5 with -30..100 gives (int)(130*0.5) = 65, then 65 + (-30) = 35.
        /// </summary>
        public int GetValueFromTouchFactor(double touchfactor, int min, int max, int touchRange)
        {
            int value = (int)((max - min) * touchfactor);
            value += min;

            // Factors below 0 or above 1 are clamped to min or max.
            if (value < min)
                return min;
            else if (value > max)
                return max;
            else
                return value;
        }

        /// <summary>
        /// Maps the touch, then returns it if it lies within touchRange of testValue on either
        /// side, inclusive, and SENTINEL otherwise.
        /// </summary>
        public int GetValueFromTouchFactorIfInRange(double touchfactor, int min, int max, double testValue, int touchRange)
        {
            int newValue = GetValueFromTouchFactor(touchfactor, min, max, touchRange);

            if (newValue + touchRange >= testValue && newValue - touchRange <= testValue)
                return newValue;
            else
                return SENTINEL;
        }

        #region Private Methods

        /// <summary>
        /// Each dispatcher checks for subscribers first, because raising an event with none throws.
        /// </summary>
        private void DispatchValueChangedEvent()
        {
            if (OnValuesChanged != null)
                OnValuesChanged(this, null);
        }

        private void DispatchTouchesStarted()
        {
            if (OnTouchBegan != null)
                OnTouchBegan(this, null);

        }

        private void DispatchTouchesEnded()
        {
            if (OnTouchEnded != null)
                OnTouchEnded(this, null);
        }

        /// <summary>
        /// Builds the y strip and the chart area side by side, and creates the canvas and y labels.
        /// </summary>
        private StackLayout TopRow()
        {
            chartView = new ChartTouchView()
            {
                // Table must fill!!
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Colors.white,
            };
            chartView.OnTouchEvent += OnChartViewTouched;


            chartCanvas = new XYChartCanvas();
            // The proportional 0,0,1,1 bounds make the canvas fill the whole touch area.
            chartView.Children.Add(chartCanvas, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            yAxisView = new SideTouchView()
            {
                Orientation = SideTouchViewOrientation.Vertical,
                WidthRequest = XYChartView.LEFT_COLUMN_WIDTH
            };
            // Vertical strip touches always move Y, whatever lockXAxis is set to.
            yAxisView.OnTouchEvent += OnSideColumnTouched;

            point1YLabel = new XYChartLabel(XYChartLabelOrientation.Vertical, false);
            point2YLabel = new XYChartLabel(XYChartLabelOrientation.Vertical, false);

            // Right Column --> Put under this the right column
            yAxisView.Children.Add(point1YLabel, new Rectangle(0, 0, 50, 27));
            // Both labels start at the origin with a 50x27 size; UpdateTextAndPosition moves them
            // later.
            yAxisView.Children.Add(point2YLabel, new Rectangle(0, 0, 50, 27));

            StackLayout topRow = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
            };
            topRow.VerticalOptions = LayoutOptions.FillAndExpand;
            topRow.Spacing = 0;

            // The y strip goes first so it sits to the left of the chart.
            topRow.Children.Add(yAxisView);
            topRow.Children.Add(chartView);

            return topRow;
        }


        /// <summary>
        /// Builds the spacer and x strip row, and creates the x labels.
        /// </summary>
        private StackLayout BottomRow(bool bypassTouchEvents = false)
        {
            xAxisView = new SideTouchView()
            {
                Orientation = SideTouchViewOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = XYChartView.BOTTOM_ROW_HEIGHT
            };
            // With bypassTouchEvents set, touches on the x strip change nothing.
            if (!bypassTouchEvents)
            {
                xAxisView.OnTouchEvent += OnBottomRowTouched;
            }

            point1XLabel = new XYChartLabel(XYChartLabelOrientation.Horizontal, false);
            point2XLabel = new XYChartLabel(XYChartLabelOrientation.Horizontal, false);
            // The third label is created hidden with its own flag value; SetAndActivateThirdLine
            // shows it.
            point3XLabel = new XYChartLabel(XYChartLabelOrientation.Horizontal, true);
            point3XLabel.IsVisible = false;

            xAxisView.Children.Add(point1XLabel, new Rectangle(0, 0, XYChartView.LEFT_COLUMN_WIDTH, XYChartView.BOTTOM_ROW_HEIGHT));
            xAxisView.Children.Add(point2XLabel, new Rectangle(0, 0, XYChartView.LEFT_COLUMN_WIDTH, XYChartView.BOTTOM_ROW_HEIGHT));
            xAxisView.Children.Add(point3XLabel, new Rectangle(0, 0, XYChartView.LEFT_COLUMN_WIDTH, XYChartView.BOTTOM_ROW_HEIGHT));


            // Empty spacer the width of the y strip, keeping the x strip aligned under the chart.
            StackLayout leftColumn = new StackLayout()
            {
                WidthRequest = XYChartView.LEFT_COLUMN_WIDTH,
                HeightRequest = XYChartView.BOTTOM_ROW_HEIGHT
            };

            StackLayout bottomRow = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = XYChartView.BOTTOM_ROW_HEIGHT
            };
            bottomRow.Spacing = 0;


            bottomRow.Children.Add(leftColumn);
            bottomRow.Children.Add(xAxisView);


            return bottomRow;
        }

        #endregion
    }

    #region Classes
    /// <summary>
    /// Mutable integer coordinate; SENTINEL in a field means that axis has no value.
    /// </summary>
    public class XYChartPoint
    {
        public int X;
        public int Y;

        public XYChartPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return $"Point: X={X} : Y={Y}";
        }
    }

    /// <summary>
    /// Float coordinate used for AER trim data markers.
    /// </summary>
    public class XYChartFloatPoint
    {
        public float X;
        public float Y;

        public XYChartFloatPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return $"Float Point: X={X} : Y={Y}";
        }
    }

    /// <summary>
    /// Marker image placed by value along an axis.
    /// </summary>
    public class XYHexDotImage : Image
    {
        public XYHexDotImage()
        {
            // Use Hex Dots
            Source = ImageFactory.XYGraphHexDot();
            // Disabled so the marker does not respond to user interaction.
            IsEnabled = false;
        }

        /// <summary>
        /// Centres the image on the value. For example, 35 in -30..100 across 260 gives 0.5 * 260 =
        /// 130, minus half the image width.
        /// </summary>
        public void UpdateXPosition(int xValue, int xMinValue, int xMaxValue, double parentWidth)
        {
            double xPos = GetNewPosition(xValue, xMinValue, xMaxValue, parentWidth);
            xPos -= (this.Width / 2);
            TranslationX = xPos;
        }

        /// <summary>
        /// parentWidth here is the vertical extent the value is mapped across.
        /// </summary>
        public void UpdateYPosition(int yValue, int yMinValue, int yMaxValue, double parentWidth)
        {
            double yPos = GetNewPosition(yValue, yMinValue, yMaxValue, parentWidth, true);
            yPos -= (this.Height / 2);
            TranslationY = yPos;
        }

        private double GetNewPosition(int value, int minValue, int maxValue,
                                     double parentAxisDimension, bool isVertical = false)
        {
            // Min and max must differ; otherwise the division yields an infinite or NaN position.
            double range = (double)(maxValue - minValue);
            double percent = (double)(value - minValue) / range;

            // Flipped so larger values sit nearer the top. For example, 150 in 80..180 gives 0.7,
            // which becomes 0.3 of the height from the top.
            if (isVertical)
            {
                // Higher values are higher up
                percent = 1.0 - percent;
            }

            return percent * parentAxisDimension;
        }
    }
    #endregion
}

/*
 * Lets the user define a sequence of one to ten points, each a setpoint or fire-rate value plus a
 * hold time, together with a sequence off time and a repeat count. It sends them as a JSON run
 * command and then swaps to a running view with a stop button. Incoming page JSON supplies the run
 * and stop command IDs on first receipt, and its ir flag decides which of the two views is shown.
 * Point values live in fixed arrays indexed by point, and the cells in pointsStack only display
 * them. Edits made on the details page come back through OnDetailDataReady into the arrays and the
 * tapped cell.
 */
using System;
using System.Collections.Generic;
using SelteTec.Constants;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.Diagnostics;
using SelteTec.Data.Readers;
using SelteTec.Structs;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Cells;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.Segment;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.Diagnostics
{
    public class ProgrammedAutoRunPage : BasePage, IDetailPageParent
    {
        /// <summary>
        /// Chooses whether setPoints or fireRates is shown, edited and sent; holdTimes is shared by
        /// both modes.
        /// </summary>
        private ProgrammedAutoRunMode mode;
        /// <summary>
        /// Taken from the first page JSON (rcid and scid) and used by the run and stop buttons.
        /// </summary>
        private string runCommandID;
        private string stopCommandID;
        /// <summary>
        /// Both views are built once on first show and reused. pointsStack lives inside mainStack
        /// and holds a leading divider followed by a cell and a divider for each point.
        /// </summary>
        private StackLayout mainStack;
        private StackLayout runningStack;
        private StackLayout pointsStack;
        /// <summary>
        /// The cell whose details page is open; OnDetailDataReady writes its result at this cell's
        /// index.
        /// </summary>
        private ProgrammedAutoRunCell selectedCell;

        /// <summary>
        /// Ten slots each, matching the number-of-points maximum, so indexes 0 to 9 are valid.
        /// Entries beyond numberOfPoints keep their values and reappear if the count grows.
        /// </summary>
        private int[] setPoints = {100, 100, 100, 100, 100, 100, 100, 100, 100, 100};
        private int[] fireRates = {50, 50, 50, 50, 50, 50, 50, 50, 50, 50};
        private int[] holdTimes = {5, 5, 5, 5, 5, 5, 5, 5, 5, 5};

        /// <summary>
        /// Only the first numberOfPoints entries of each array are drawn and sent.
        /// </summary>
        private int numberOfPoints = 3;
        private int sequencOffTime = 10;
        private int repeatCount = 5;

        public ProgrammedAutoRunPage() : base("Programmed Auto Run Page")
        {
            SetPageID("di_51", true);

            // Builds the command from the defaults only for tracing. It reads no UI, so it works
            // before any stack exists.
            Trace(GetAutoRunCommandString());
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonProgrammedAutoRunPage json = JsonConvert.DeserializeObject<JsonProgrammedAutoRunPage>(jsonString);

            // Base configuration and command IDs are taken from the first message only; later
            // messages only switch views.
            if (!receivedInitialData)
            {
                ConfigureWithBaseJson(json);

                runCommandID = json.rcid;
                stopCommandID = json.scid;
            }

            // ir marks a run in progress, so a page opened mid-run shows the running view.
            // pageDataShouldRefresh is true only while that view is up.
            if (json.ir)
            {
                ShowRunningStack();

                pageDataShouldRefresh = true;
            }
            else
            {
                ShowMainStack();

                pageDataShouldRefresh = false;
            }
        }

        private void OnModeSegmentSelected(object sender, EventArgs args)
        {
            // Segment value 0 is the setpoint entry of the dictionary built in ShowMainStack; any
            // other value means fire rate.
            if ((sender as SegmentView).Value == 0)
            {
                mode = ProgrammedAutoRunMode.Setpoint;
            }
            else
            {
                mode = ProgrammedAutoRunMode.FireRate;
            }

            // Every cell shows a mode-specific value and unit, so all cells are rebuilt.
            UpdatePointNavView(redrawAll: true);
        }

        private void OnNumberOfPointsIncDecValueChanged(object sender, EventArgs args)
        {
            var incDecView = sender as IncDecView;
            numberOfPoints = Convert.ToInt16(incDecView.Value);

            // Only one cell is added or removed, which keeps the stack in step while the count
            // moves by one per change.
            UpdatePointNavView(redrawAll: false);
        }

        private void OnSequenceOffTimeValueChanged(object sender, EventArgs args)
        {
            var cell = sender as DynamicIntCell;
            sequencOffTime = cell.Value;
        }

        private void OnRepeatCountValueChanged(object sender, EventArgs args)
        {
            var cell = sender as DynamicIntCell;
            repeatCount = cell.Value;
        }

        private void OnRunButtonPressed(object sender, EventArgs args)
        {
            var commandString = GetAutoRunCommandString();

            Trace(commandString);
            // Sends the built command under runCommandID, then shows the running view and starts
            // the refresh timer so a later message with ir false can return to the main view.
            user.SendJsonControlCommand(runCommandID, commandString, false);

            ShowRunningStack();

            pageDataShouldRefresh = true;
            StartPageDataRefreshTimer();
        }

        private void OnStopButtonPressed(object sender, EventArgs args)
        {
            var commandString = GetAutoRunCommandString();

            // The stop command carries no payload; only stopCommandID is sent.
            user.SendJsonControlCommand(stopCommandID, null, false);

            ShowMainStack();

            pageDataShouldRefresh = false;
        }

        private void UpdatePointNavView(bool redrawAll = false)
        {
            if (redrawAll)
            {
                // Full rebuild: one leading divider, then a cell and a divider for each point.
                pointsStack.Children.Clear();
                pointsStack.Children.Add(CellFactory.CellDivider());
                for (int i = 0; i < numberOfPoints; i++)
                {
                    AddPointNavViewCell(i);
                }
            }
            else
            {
                // n cells make 1 + 2n children, so integer division by 2 gives n. For example, 3
                // cells give 7 children and 7 / 2 = 3. If numberOfPoints rose to 4, a cell for
                // index 3 is appended; otherwise the last cell-and-divider pair is removed.
                if (pointsStack.Children.Count / 2 < numberOfPoints)
                {
                    //We add one cell
                    var n = numberOfPoints - 1;

                    AddPointNavViewCell(n);
                }
                else
                {
                    //We remove one cell
                    RemoveNavViewPointCell();
                }
            }
        }

        private void AddPointNavViewCell(int index)
        {
            // The value comes from the array for the current mode, and the hold time from the
            // shared array.
            var value = setPoints[index];
            if (mode == ProgrammedAutoRunMode.FireRate)
            {
                value = fireRates[index];
            }

            var holdTime = holdTimes[index];
            var navPointCell = new ProgrammedAutoRunCell(index, mode, value, holdTime);
            // The page subscribes to the cell's tap so it can open the details page for this
            // point.
            navPointCell.tapGesture.Tapped += OnPointCellPressed;

            pointsStack.Children.Add(navPointCell);
            pointsStack.Children.Add(CellFactory.CellDivider());
        }

        private void RemoveNavViewPointCell()
        {
            // Removes the trailing divider, then the last cell, and leaves the leading divider in
            // place.
            pointsStack.Children.RemoveAt(pointsStack.Children.Count - 1);
            pointsStack.Children.RemoveAt(pointsStack.Children.Count - 1);
        }

        private void OnPointCellPressed(object sender, EventArgs args)
        {
            var pointCell = sender as ProgrammedAutoRunCell;
            // Remembered so OnDetailDataReady updates this same cell and index.
            selectedCell = pointCell;

            var index = pointCell.index;
            var setPoint = setPoints[index];
            var setPointTitle = GetTerm("sp");

            if (mode == ProgrammedAutoRunMode.FireRate)
            {
                setPoint = fireRates[index];
                setPointTitle = GetTerm("fr");
            }
            var holdTime = holdTimes[index];
            // The index stays zero-based while titles are one-based, so index 0 shows as Point 1.
            var pointTitle = "Point " + (index + 1);

            var detailsPage = new ProgrammedAutoRunDetailsPage();
            // Lets the details page hand its result back to this page as its IDetailPageParent.
            detailsPage.parentPage = this;
            detailsPage.SetValuesAndDraw(
                mode,
                index, 
                setPoint, 
                holdTime,
                pointTitle,
                setPointTitle,
                GetTerm("ht"),
                GetTerm("s"));

            Navigation.PushAsync(detailsPage);
        }

        public void OnDetailDataReady(object data)
        {
            var detailsData = data as ProgrammedAutoRunDetailsData;

            // Stores the value in the array for the current mode at the tapped index and always
            // stores the hold time. It then updates that one cell in place instead of redrawing
            // the list, and pops the details page.
            var index = selectedCell.index;
            if(mode == ProgrammedAutoRunMode.Setpoint)
            {
                setPoints[index] = detailsData.value;
            }
            else
            {
                fireRates[index] = detailsData.value;
            }
            holdTimes[index] = detailsData.holdTime;

            selectedCell.UpdateValueAndHoldTime(mode, detailsData.value, detailsData.holdTime);

            Navigation.PopAsync();
        }

        private string GetAutoRunCommandString()
        {
            // Builds an object with keys m, sot, rc and p, where p is an array holding one object
            // with v and ht per point. With the defaults this gives m "sp", sot 10, rc 5 and three
            // points, each with v 100 and ht 5.
            IList<string> commandStringBlocks = new List<string>();
            IList<string> pointStringBlocks = new List<string>();

            // This local mode holds the wire text "sp" or "fr"; the enum field is reached through
            // this.mode.
            var mode = "sp";
            if (this.mode == ProgrammedAutoRunMode.FireRate)
            {
                mode = "fr";
            }
            commandStringBlocks.Add(JsonBluetoothReader.JsonKVP("m", mode, false));
            commandStringBlocks.Add(JsonBluetoothReader.JsonKVP("sot", sequencOffTime.ToString(), false));
            commandStringBlocks.Add(JsonBluetoothReader.JsonKVP("rc", repeatCount.ToString(), false));

            for (int i = 0; i < numberOfPoints; i++)
            {
                IList<string> stringBlocks = new List<string>();

                var holdTime = holdTimes[i];
                var value = setPoints[i];
                if (this.mode == ProgrammedAutoRunMode.FireRate)
                {
                    value = fireRates[i];
                }

                stringBlocks.Add(JsonBluetoothReader.JsonKVP("v", value.ToString(), false));
                stringBlocks.Add(JsonBluetoothReader.JsonKVP("ht", holdTime.ToString(), false));

                pointStringBlocks.Add(JsonBluetoothReader.FormattedJsonObject(stringBlocks));
            }

            var pointString = JsonBluetoothReader.FormattedJsonArray(pointStringBlocks);
            // p is added last, with the formatted array string as its value.
            commandStringBlocks.Add(JsonBluetoothReader.JsonKVP("p", pointString, true));         

            var finalCommand = JsonBluetoothReader.FormattedJsonObject(commandStringBlocks);
            return finalCommand;
        }

        private void ShowMainStack()
        {
            // The main view is built once; later calls only reattach it as the page content.
            if(mainStack == null)
            {
                mainStack = new StackLayout { Spacing = 0 };

                // SEGMENT CONTROL : MODE
                var modeCell = CellFactory.SegmentCell(GetTerm("sm"), new Dictionary<string, int>
                {
                    { GetTerm("sp"), 0 },
                    { GetTerm("fr"), 1 }
                }, 0, OnModeSegmentSelected);

                mainStack.Children.Add(modeCell);
                mainStack.Children.Add(CellFactory.CellDivider());

                // INCREMENT / DECREMENT CONTROL : NUMBER OF POINTS
                int min = 1;
                // A range of 1 to 10 keeps every point index within the ten-slot arrays.
                int max = 10;
                var numberOfPointsCell = CellFactory.IncDecCell(GetTerm("nop"), min, max, numberOfPoints, OnNumberOfPointsIncDecValueChanged);

                mainStack.Children.Add(numberOfPointsCell);

                // NAVIGATOR VIEW : POINTS
                pointsStack = new StackLayout { Spacing = 0 };

                mainStack.Children.Add(pointsStack);

                // INCREMENT / DECREMENT CONTROL : SEQUENCE OFF TIME
                var sequenceOffTimeCell = CellFactory.DynamicSecondsEntryCell(new JsonControlListSeconds
                {
                    t = GetTerm("sot"), 
                    min = 0, 
                    max = 60, 
                    v = sequencOffTime, 
                    id = null }, 
                OnSequenceOffTimeValueChanged);

                mainStack.Children.Add(sequenceOffTimeCell);
                mainStack.Children.Add(CellFactory.CellDivider());

                // INCREMENT / DECREMENT CONTROL : REPEAT COUNT
                var repeatCountCell = CellFactory.DynamicIntEntryCell(new JsonControlListInt
                {
                    t = GetTerm("rc"), 
                    min = 0, 
                    max = 999, 
                    v = repeatCount, 
                    id = null }, 
                    null, OnRepeatCountValueChanged);

                mainStack.Children.Add(repeatCountCell);
                mainStack.Children.Add(CellFactory.CellDivider());

                // RUN BUTTON
                var runButton = ButtonFactory.BottomButton(GetTerm("rn"), OnRunButtonPressed);
                mainStack.Children.Add(runButton);
            }

            Content = GetMainScrollView(mainStack);

            // Points are redrawn on every show so they reflect the current mode, count and stored
            // values.
            UpdatePointNavView(true);
        }

        private void ShowRunningStack()
        {
            if(runningStack == null)
            {
                // Built once. The top padding of 100 pushes the indicator and label down from the
                // top.
                runningStack = new StackLayout { Spacing = 0, Padding = new Thickness(0, 100, 0, 0) };

                var runningIndicator = new ActivityIndicator();
                runningIndicator.IsRunning = true;
                runningIndicator.HorizontalOptions = LayoutOptions.Center;
                runningIndicator.VerticalOptions = LayoutOptions.End;
                runningIndicator.Margin = new Thickness(0, 0, 0, 15);
                runningStack.Children.Add(runningIndicator);

                var runningLabel = LabelFactory.Black18(GetTerm("r"));
                runningLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                runningLabel.VerticalOptions = LayoutOptions.Center;
                runningStack.Children.Add(runningLabel);

                var stopButton = ButtonFactory.BottomButton(GetTerm("st"), OnStopButtonPressed);
                stopButton.BackgroundColor = Colors.red;
                runningStack.Children.Add(stopButton);
            }

            Content = GetMainScrollView(runningStack);
        }
    }

    /// <summary>
    /// One tappable row per point, showing its one-based title, the value with its unit, the hold
    /// time and a navigation chevron. index and tapGesture are public so the owning page can
    /// subscribe to taps and know which point was tapped.
    /// </summary>
    public class ProgrammedAutoRunCell : StackLayout
    {
        public int index;
        public TapGestureRecognizer tapGesture;

        private Label valueLabel;
        private Label holdTimeLabel;

        public ProgrammedAutoRunCell(int idx, ProgrammedAutoRunMode mode, int value, int holdTime)
        {
            index = idx;
            tapGesture = new TapGestureRecognizer();
            GestureRecognizers.Add(tapGesture);

            Orientation = StackOrientation.Horizontal;
            Padding = new Thickness(25, 0, 25, 0);
            HeightRequest = 60;
            BackgroundColor = Colors.white;

            var label = LabelFactory.GetLabel("Point  " + (idx + 1), 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            label.HorizontalOptions = LayoutOptions.StartAndExpand;

            valueLabel = LabelFactory.GetLabel("", 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            valueLabel.WidthRequest = 50;
            valueLabel.HorizontalOptions = LayoutOptions.End;

            holdTimeLabel = LabelFactory.GetLabel("", 16, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            holdTimeLabel.WidthRequest = 50;
            holdTimeLabel.HorizontalOptions = LayoutOptions.End;

            var chevron = ImageFactory.NavigationChevron();
            chevron.HorizontalOptions = LayoutOptions.End;

            Children.Add(label);
            Children.Add(valueLabel);
            Children.Add(holdTimeLabel);
            Children.Add(chevron);

            UpdateValueAndHoldTime(mode, value, holdTime);
        }

        public void UpdateValueAndHoldTime(ProgrammedAutoRunMode mode, int value, int holdTime)
        {
            var valueString = value.ToString();
            // Setpoints get a degree sign and fire rates a percent sign. For example, setpoint 100
            // shows as "100°", fire rate 50 as "50﹪", and a hold time of 5 as "5 s".
            if (mode == ProgrammedAutoRunMode.Setpoint)
            {
                valueString += "°";
            }
            else
            {
                valueString += "﹪";
            }
            valueLabel.Text = valueString;

            string holdTimeString = holdTime.ToString() + " s";
            holdTimeLabel.Text = holdTimeString;
        }
    }
}

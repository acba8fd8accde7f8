/*
 * Builds the diagnostic pages. Each page sets a page ID in its constructor. When its JSON arrives
 * through the OnJsonStringRecieved override, the page deserializes it into a page-specific object,
 * configures itself with ConfigureWithBaseJson and builds Xamarin.Forms cells, sliders and buttons
 * inside GetMainScrollViewWithJson. Control IDs read from that JSON are kept in fields, so the
 * later toggle, slider and button handlers can send them back through user.SendJsonControlCommand.
 * ProgrammedAutoRunDetailsPage takes no JSON: its owner calls SetValuesAndDraw, the page keeps the
 * user's edits in fields, and pressing Set hands them to IDetailPageParent as a
 * ProgrammedAutoRunDetailsData.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using SelteTec.Constants;
using SelteTec.Contracts;
using SelteTec.UI.Animations;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.Cells;
using SelteTec.Data;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.DisplayMeter;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.Diagnostics;
using SelteTec.Styles;
using SelteTec.UI.Factories.SliderView;

namespace SelteTec.Pages.Diagnostics
{
    /// <summary>
    /// Shows a spark switch and a meter for "sc". It adds an igniter solenoid switch only when the
    /// terms list has a "riso" label for this page. The whole content is rebuilt on every JSON
    /// string received.
    /// </summary>
    public class IgnitionPage : BasePage
    {
        /// <summary>
        /// Assigned from json.spcid on each JSON load; OnRunIgnitionSparkToggled sends the switch
        /// state to this ID.
        /// </summary>
        private string sparkControlID;
        private string solenoidControlID;
        /// <summary>
        /// Kept as a field so UpdateSparkMeterViewVisibility can reach the meter after the content
        /// is built; it stays null until the first JSON load.
        /// </summary>
        private DisplayMeterView meterView;

        public IgnitionPage() : base("Ignition Page")
        {
            SetPageID("di_43");
            pageDataShouldRefresh = true;
        }
        protected override void OnJsonStringRecieved(string jsonString)
        {
            // The same object feeds ConfigureWithBaseJson, the page-specific cells and
            // GetMainScrollViewWithJson, so no second deserialize is needed here.
            var json = JsonConvert.DeserializeObject<JsonIgnitionPage>(jsonString);
            ConfigureWithBaseJson(json);

            var sparkCell = CellFactory.SwitchCell(GetTerm("risp"), json.risp, OnRunIgnitionSparkToggled);
            sparkControlID = json.spcid;

            meterView = new DisplayMeterView();
            meterView.SetValuesAndDraw(json.sc, 2, null, GetTerm("sc"), GetTerm("v"));

            var sp = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Children = {
                        sparkCell,
                        meterView,
                        CellFactory.CellDivider()
                    }
                };

            // Ignitor Solenoid is controllable if it's shown in the terms list.
            if (terms.HasLabelTextForPage(pageID, "riso")) {
                // The solenoid ID is read only in this branch. When the term is absent, no
                // solenoid switch exists and solenoidControlID keeps whatever value it held
                // before.
                var igniterSolCell = CellFactory.SwitchCell(GetTerm("riso"), json.riso, OnRunIgniterSolenoidToggled);
                solenoidControlID = json.socid;

                sp.Children.Add(igniterSolCell);
                sp.Children.Add(CellFactory.CellDivider());
            }

            // Replacing Content outright means every refresh recreates the switches, so their
            // initial states come from the latest json.risp and json.riso.
            Content = GetMainScrollViewWithJson(json, sp);

        }

        /// <summary>
        /// The new switch position is sent as a bool; sender is expected to be the Switch created
        /// by CellFactory.SwitchCell.
        /// </summary>
        void OnRunIgnitionSparkToggled(Object sender, ToggledEventArgs args)
        {
            var sw = sender as Xamarin.Forms.Switch;

            user.SendJsonControlCommand(sparkControlID, sw.IsToggled);
        }

        void OnRunIgniterSolenoidToggled(Object sender, ToggledEventArgs args)
        {
            var sw = sender as Xamarin.Forms.Switch;

            user.SendJsonControlCommand(solenoidControlID, sw.IsToggled);
        }

        /// <summary>
        /// Works only after OnJsonStringRecieved has created meterView; on a later JSON load the
        /// meter is recreated with its default visibility.
        /// </summary>
        void UpdateSparkMeterViewVisibility(bool isVisible)
        {
            if (isVisible)
            {
                meterView.IsVisible = true;
            }
            else
            {
                meterView.IsVisible = false;
            }
        }

	}

    /// <summary>
    /// Shows a single pump switch. It sets no pageDataShouldRefresh flag, unlike the other pages
    /// here.
    /// </summary>
    public class InternalPumpPage : BasePage
    {
        private string pumpSwitchControlID;

        public InternalPumpPage() : base("Internal Pump Page")
        {
            SetPageID("di_44");

        }
        protected override void OnJsonStringRecieved(string jsonString)
        {
            // The same string is deserialized twice: once as JsonCustomPage for the shared page
            // setup, then as JsonInternalPumpPage for the switch value v and control ID cid.
            var baseJson = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(baseJson);

            var json = JsonConvert.DeserializeObject<JsonInternalPumpPage>(jsonString);

            var cell1 = CellFactory.SwitchCell(GetTerm("ep"), json.v, OnSwitchToggled);
            pumpSwitchControlID = json.cid;

            var sp = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                        cell1
					}

            };

            // The pump-specific object, not baseJson, is the one passed here.
            Content = GetMainScrollViewWithJson(json, sp);
        }

        /// <summary>
        /// Sends the toggled bool to pumpSwitchControlID, captured from json.cid.
        /// </summary>
        void OnSwitchToggled(Object sender, ToggledEventArgs args)
        {
            var sw = sender as Xamarin.Forms.Switch;

            user.SendJsonControlCommand(pumpSwitchControlID, sw.IsToggled);
        }
    }

    /// <summary>
    /// Adds only a page ID and the refresh flag; list loading and display come from
    /// BaseDataListPage.
    /// </summary>
    public class IPNetworkPage : BaseDataListPage
    {
        public IPNetworkPage() : base("IP Network Communication Page")
        {
            SetPageID("di_61");
            pageDataShouldRefresh = true;
        }
    }

	/// <summary>
	/// Builds its layout once, on the first JSON load. Every load after that only rewrites the
	/// manual-mode button text and swaps the data list, so the fire-rate slider and its event
	/// subscriptions stay in place.
	/// </summary>
	public class ManualRunPage : BasePage
	{
        private Button manualModeButton;
        private string manualModeControlID;
        private string fireRateControlID;
        /// <summary>
        /// Holds only the current data list; its children are cleared and replaced on each JSON
        /// load.
        /// </summary>
        private StackLayout dataListStackContainer;


		public ManualRunPage() : base("Manual Run Page")
		{
            pageDataShouldRefresh = true;
            SetPageID("di_1");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
            var json = JsonConvert.DeserializeObject<JsonManualRunPage>(jsonString);

            // Everything in this block runs only while the base flag pageContentLoaded is false.
            // Later loads skip it and go straight to the button and list updates below.
            if (!pageContentLoaded)
            {
                ConfigureWithBaseJson(json);

                manualModeControlID = json.mmcid;
                fireRateControlID = json.frcid;

                var slider = new SliderView();
                slider.VerticalOptions = LayoutOptions.CenterAndExpand;
                slider.ControlID = json.frcid;
                slider.DrawSlider(json.min, json.max, json.fr, 0, "%", false, GetTerm("fr"));
                slider.SliderValueChanged += OnSliderValueChanged;
                // Focusing the slider pauses the base refresh polls and unfocusing resumes them,
                // so no poll runs while the user is dragging.
                slider.SliderFocused += PauseRefreshPolls;
                slider.SliderUnfocused += ResumeRefreshPolls;
                slider.Margin = new Thickness(0, 0, 0, 20);

                var sp = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = {
                            slider
                    }
                };

                dataListStackContainer = new StackLayout() { Spacing = 0, VerticalOptions = LayoutOptions.End };

                // Created with empty text; the real text is set just below, on this load and every
                // later one.
                manualModeButton = ButtonFactory.BottomButton("", OnManualModeButtonPressed);
                manualModeButton.VerticalOptions = LayoutOptions.End;

                var pageLayout = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(0, 0, 0, 50),
                    Children = { sp, dataListStackContainer, manualModeButton }
                };


                Content = GetMainScrollViewWithJson(json, pageLayout);
            }

            // The text follows the unit's state: "xmm" while in manual mode, otherwise "emm". Both
            // are upper-cased. This relies on manualModeButton having been built by the first-load
            // block.
            var buttonText = GetTerm("emm");
            if(user.currentUnit.isInManualMode) {
                buttonText = GetTerm("xmm");
            }
            manualModeButton.Text = buttonText.ToUpper();

			// Clearing first keeps exactly one list; without it, every refresh would stack another
			// list under the previous ones.
			dataListStackContainer.Children.Clear();
			var dataList = SelteTec.UI.Factories.ListFactory.DataList(json.l);
			dataListStackContainer.Children.Add(dataList);
            Trace("Manual Run Page: Unit says: " + user.currentUnit.isInManualMode.ToString());

		}

        void OnSliderValueChanged(Object sender, EventArgs args)
        {
            var slider = sender as SliderView;

            var stringValue = slider.StringValue;

            // Sends the slider's string value. OnIncDecChanged sends a double to the same
            // fireRateControlID.
            user.SendJsonControlCommand(fireRateControlID, stringValue);
        }

        void OnIncDecChanged(Object sender, EventArgs args)
        {
            var incDec = sender as IncDecView;

            var doubleValue = incDec.Value;

            user.SendJsonControlCommand(fireRateControlID, doubleValue);

        }

        /// <summary>
        /// Toggles the mode on the unit. The alert appears only when entering manual mode. The
        /// button text is not changed here; it follows isInManualMode on the next JSON load.
        /// </summary>
        void OnManualModeButtonPressed(Object sender, EventArgs args)
        {
            if (user.currentUnit.isInManualMode)
            {
                user.ActivateManualMode(false);
                return;
            }

            user.ActivateManualMode(true);
            DisplayAlert(GetTerm("eat"), GetTerm("eam"), "Ok");
        }

        /// <summary>
        /// With the default false, the button shows the "emm" term; with true it shows "xmm". It
        /// needs manualModeButton to exist already.
        /// </summary>
        public void UpdateButtonText(bool sayExit = false)
        {
            Trace("Update the text: " + sayExit.ToString());
            var buttonText = "emm";
            if (sayExit)
            {
                buttonText = "xmm";
            }
            manualModeButton.Text = GetTerm(buttonText).ToUpper();
        }
	}


    /// <summary>
    /// Shows a data list, a time label and two test buttons. Each button's text, disabled state and
    /// control ID come from json.tb and json.thb.
    /// </summary>
    public class OnAERPage : BasePage
    {
        private string testControlID;
        private string testHeartbeatControlID;
        private AEBottomButton testButton;
        private AEBottomButton testHeartbeatButton;

        public OnAERPage() : base("onAER Communication Page")
        {
            SetPageID("di_63");
            pageDataShouldRefresh = true;
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var json = JsonConvert.DeserializeObject<JsonOnAERPage>(jsonString);
            ConfigureWithBaseJson(json);

            var dataDictionary = new Dictionary<string, string>();

            foreach (JsonDataListItem listItem in json.l)
            {
                // Dictionary.Add throws ArgumentException when two items share the same t, so the
                // list titles must be unique. The same holds on PreStartUpPage.
                dataDictionary.Add(listItem.t, listItem.v);
            }

            var dataList = ListFactory.DataList(dataDictionary);

            var expTimeLabel = LabelFactory.GetLabel(json.ot, 14, Colors.textGrey, SelteTec.UI.Factories.CustomFont.Helvetica_55_Roman);
            expTimeLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            expTimeLabel.Margin = new Thickness(25, 35, 25, 50);

            testButton = ButtonFactory.BottomButton(json.tb.t, OnTestButtonPressed);
            testButton.Margin = new Thickness(20, 0, 20, 0);
            testButton.VerticalOptions = LayoutOptions.End;
            // The disabled state comes from json.tb.d, so a refresh can re-enable a button that a
            // press deactivated.
            testButton.SetIsDeactivated(json.tb.d);
            testControlID = json.tb.cid;

            testHeartbeatButton = ButtonFactory.BottomButton(json.thb.t, OnTestHeartbeatButtonPressed);
            testHeartbeatButton.VerticalOptions = LayoutOptions.End;
            testHeartbeatButton.SetIsDeactivated(json.thb.d);
            testHeartbeatControlID = json.thb.cid;

            var sp = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children =
                {
                    dataList,
                    expTimeLabel,
                    testButton,
                    testHeartbeatButton
                }
            };

            Content = GetMainScrollViewWithJson(json, sp);
		}

        /// <summary>
        /// Sends the test command with a null value, then deactivates both buttons. They stay
        /// inactive until a later JSON rebuild sets them from the d flags.
        /// </summary>
        void OnTestButtonPressed(Object sender, EventArgs args)
        {
            user.SendJsonControlCommand(testControlID, null);
            DeactivateBothTestButtons();
        }

        void OnTestHeartbeatButtonPressed(Object sender, EventArgs args)
        {
            user.SendJsonControlCommand(testHeartbeatControlID, null);
            DeactivateBothTestButtons();
        }

        /// <summary>
        /// Both buttons are fields assigned on every load, so this acts on the most recently built
        /// pair.
        /// </summary>
        void DeactivateBothTestButtons() {
            testButton.Deactivate();
            testHeartbeatButton.Deactivate();
        }
    }

    /// <summary>
    /// Shows a data list and a bottom run/stop button. isRunning tracks the device state reported
    /// in json.psuir and is flipped locally when the button is pressed.
    /// </summary>
    public class PreStartUpPage : BasePage
    {
        private string runNowControlID;
        private bool isRunning;

        public PreStartUpPage() : base("Pre-Startup Page")
        {
            SetPageID("di_52");
            pageDataShouldRefresh = true;
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var json = JsonConvert.DeserializeObject<JsonPreStartUpPage>(jsonString);
            ConfigureWithBaseJson(json);
            // Reset from the JSON on every load, so any local change made in SendRunCommand is
            // replaced by the device's reported state on the next refresh.
            isRunning = json.psuir;

            var dataDictionary = new Dictionary<string, string>();

            foreach (JsonDataListItem listItem in json.l)
            {
                dataDictionary.Add(listItem.t, listItem.v);
            }

            var dataList = ListFactory.DataList(dataDictionary);

            // bb is optional; when it is null, runNowControlID keeps its previous value.
            if(json.bb != null) {
                runNowControlID = json.bb.cid;
            }

            Content = GetMainScrollViewWithJson(json, dataList, OnTestButtonPressed);

            // Runs after the content is built, so the bottom button starts out showing "st" in red
            // when psuir is true, or "rn" in green when it is false.
            UpdateRunButtonUI();
        }

        void OnTestButtonPressed(Object sender, EventArgs args)
        {
            if(isRunning) {
                SendRunCommand(true);
            } else {
                SendRunCommand();
            }
        }

        /// <summary>
        /// For example, with isRunning true a press calls this with stopRunning true: it sends 0,
        /// sets isRunning false and the button turns into a green "rn". From false it sends 1 and
        /// shows a red "st". The state changes at once, without waiting for the device to confirm.
        /// </summary>
        void SendRunCommand(bool stopRunning = false) {
            if(stopRunning) {
                user.SendJsonControlCommand(runNowControlID, 0);
                isRunning = false;
            } else {
                user.SendJsonControlCommand(runNowControlID, 1);
                isRunning = true;
            }
            UpdateRunButtonUI();
        }

        void UpdateRunButtonUI() {
            if(isRunning) {
                bottomButton.Text = GetTerm("st").ToUpper();
                bottomButton.BackgroundColor = Colors.red;
            } else {
                bottomButton.Text = GetTerm("rn").ToUpper();
                bottomButton.BackgroundColor = Colors.green;    
            }
        }
    }

    /// <summary>
    /// A detail editor for one programmed auto-run step. It is not driven by JSON; the owner must
    /// set parentPage and call SetValuesAndDraw.
    /// </summary>
    public class ProgrammedAutoRunDetailsPage : BasePage
    {
        public IDetailPageParent parentPage;

        private int index;
        private int value;
        private int holdTime;

        public ProgrammedAutoRunDetailsPage() : base("Programmed Auto Run Detail Page")
        {

        }

        /// <summary>
        /// The mode decides the value cell. Setpoint mode gets a temperature entry limited to
        /// 0–200; any other mode gets a percentage entry limited to 0–100. The hold time entry is
        /// limited to 0–120. index is stored only so it can be returned with the edits.
        /// </summary>
        public void SetValuesAndDraw(ProgrammedAutoRunMode mode, int i, int v, int ht, string pageTitle, string valueTitle, string holdTimeTitle, string setTitle) {
            Title = pageTitle;
            index = i;
            value = v;
            holdTime = ht;

            Trace("Value:" + v + "  Hold Time:" + ht);

            var sp = new StackLayout() { Spacing = 0 };

            if(mode == ProgrammedAutoRunMode.Setpoint) {
                var tempDetail = CellFactory.DynamicTemperatureEntryCell(new JsonControlListTemperature { t = valueTitle, min = 0, max = 200, v = value}, OnValueChanged);
                sp.Children.Add(tempDetail);
            } else {
                var percentDetail = CellFactory.DynamicPercentageEntryCell(new JsonControlListPercentage { t = valueTitle, min = 0, max = 100, v = value }, OnValueChanged);
                sp.Children.Add(percentDetail);
            }

            sp.Children.Add(CellFactory.CellDivider());

            var holdTimeDetail = CellFactory.DynamicSecondsEntryCell(new JsonControlListSeconds { t = holdTimeTitle, v = holdTime, min = 0, max = 120 }, OnHoldTimeChanged);
            sp.Children.Add(holdTimeDetail);

            sp.Children.Add(CellFactory.CellDivider());

            var setButton = ButtonFactory.BottomButton(setTitle, OnSetButtonPressed);

            sp.Children.Add(setButton);

            Content = GetMainScrollView(sp);
        }

        /// <summary>
        /// Both change handlers copy the cell's current Value into a field. The edits live in this
        /// page until Set is pressed.
        /// </summary>
        void OnValueChanged(Object sender, EventArgs args){
            DynamicIntCell cell = sender as DynamicIntCell;

            value = cell.Value;
        }

        void OnHoldTimeChanged(Object sender, EventArgs args){
            DynamicIntCell cell = sender as DynamicIntCell;

            holdTime = cell.Value;
        }

        /// <summary>
        /// Packs the current index, value and hold time and hands them to the parent. When
        /// parentPage is null, the press does nothing.
        /// </summary>
        void OnSetButtonPressed(Object sender, EventArgs args){
            if(parentPage != null) {
                ProgrammedAutoRunDetailsData details = new ProgrammedAutoRunDetailsData(index, value, holdTime);
                parentPage.OnDetailDataReady(details);
            }
        }
    }

    /// <summary>
    /// A plain carrier for one edited step, built by OnSetButtonPressed and passed to
    /// IDetailPageParent.OnDetailDataReady.
    /// </summary>
    public class ProgrammedAutoRunDetailsData {
        public int index;
        public int value;
        public int holdTime;

        public ProgrammedAutoRunDetailsData(int i, int v, int ht) {
            index = i;
            value = v;
            holdTime = ht;
        }
    }
}

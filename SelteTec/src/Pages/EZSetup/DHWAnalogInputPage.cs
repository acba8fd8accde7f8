/*
 * The domestic hot water version of the analog input page. The base class drives the input UI and
 * calls the three save hooks, which route the device id, signal type and two chart points into the
 * DHW fields of the setup helper. On Next the stored values are logged and the route is chosen:
 * the other-operation page when "other" is selected, the DHW priority page when the base says so,
 * otherwise the config is saved to the unit.
 */
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.TemperatureXYChart;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Contracts.EZSetup;
using SelteTec.Classes.EZSetup;

namespace SelteTec.Pages.EZSetup
{
    public class DHWAnalogInputPage : AnalogInputsBase
    {
        public DHWAnalogInputPage() : base("Domestic Hot Water Analog Input Page")
        {
            SetPageID("ez_3221");
        }

        //
        // Abstract Overrides
        //
        protected override void SaveInputDevice(JsonEZSetupAnalogInputDevice device)
        {
            user.eZSetupHelper.SetDHWInputDeviceID(device.id);
        }

        protected override void SaveSignalType(AnalogInputSignalType signalType)
        {
            user.eZSetupHelper.SetDHWAnalogSignalType(signalType);
        }

        protected override void SaveGraphPointValues(XYChartPoint point1, XYChartPoint point2)
        {
            // Passes both X values first, then both Y values.
            user.eZSetupHelper.SetDHWAnalogInputData(point1.X, point2.X, point1.Y, point2.Y);
        }

        //
        // Next Button
        //
        protected override void OnNextButtonPressed()
        {
            TraceEZData();

            // we call next on the other operation page unless it is the logic
            if (user.eZSetupHelper.OtherSelected())
            {
                Navigation.PushAsync(new OtherOperationModePage());
                return;
            }

            // Checked only after the "other" test, so that route wins when both apply.
            if (ShouldShowDHWPriorityScreens())
            {
                Navigation.PushAsync(new DHWPriorityPage());
                return;
            }

            // Last resort: with no further page to show, the collected setup is sent to the unit.
            SaveEZConfigDataToUnit();
        }

        void TraceEZData()
        {
            Trace("Input Device: " + user.eZSetupHelper.dhwInputDeviceID);

            Trace($"Signal Type: {user.eZSetupHelper.dhwAnalogSignalType}");

            AnalogInputData data = user.eZSetupHelper.dhwAnalogInputData;
            // No chart data may be stored yet. In that case only the device and signal type are
            // logged.
            if (data == null)
                return;
            
            Trace($"Signal Level Low: {data.SignalLevelLow} High: {data.SignalLevelHigh}");
            Trace($"Parameter Level Low: {data.ParameterLevelLow} High: {data.ParameterLevelHigh}");
        }
    }
}

/*
 * Provides the analog input step for the "other" application in the EZ setup flow. It extends
 * AnalogInputsBase by supplying the three save hooks, which put the chosen device ID, the signal
 * type and the two chart points into user.eZSetupHelper. Next logs those values and then opens the
 * DHW priority page when ShouldShowDHWPriorityScreens allows. Otherwise it saves the configuration
 * to the unit.
 */
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.UI.Factories;
using SelteTec.UI.TemperatureXYChart;
using Newtonsoft.Json;
using Xamarin.Forms;
using static SelteTec.Pages.EZSetup.Base.AnalogInputsBase;

namespace SelteTec.Pages.EZSetup
{
    public class OtherAnalognInputPage : AnalogInputsBase
    {
        public OtherAnalognInputPage() : base("Other Analog Input Page")
        {
            SetPageID("ez_3321", true);
        }
        
        protected override void SaveInputDevice(JsonEZSetupAnalogInputDevice device)
        {
            user.eZSetupHelper.SetOtherInputDeviceID(device.id);
        }
        
        protected override void SaveSignalType(AnalogInputSignalType signalType)
        {
            user.eZSetupHelper.SetOtherAnalogSignalType(signalType);
        }
        
        /// <summary>
        /// The two X values go in as the first pair and the two Y values as the second pair, each
        /// ordered point1 then point2.
        /// </summary>
        protected override void SaveGraphPointValues(XYChartPoint point1, XYChartPoint point2)
        {
            // Here we use switched X/Y's to match the underlying parameters
            user.eZSetupHelper.SetOtherAnalogInputData(point1.X, point2.X, point1.Y, point2.Y);
        }


        protected override void OnNextButtonPressed()
        {
            TraceEZData();

            if (ShouldShowDHWPriorityScreens())
            {
                Navigation.PushAsync(new DHWPriorityPage());
            }
            else
            {
                SaveEZConfigDataToUnit();
            }
        }
        
        private void TraceEZData()
        {
            Trace("Input Device: " + user.eZSetupHelper.otherInputDeviceID);
            Trace("Signal Type: " + user.eZSetupHelper.otherAnalogSignalType);

            Classes.EZSetup.AnalogInputData aD = user.eZSetupHelper.otherAnalogInputData;
            // The analog data may not be set yet; in that case only the device and signal type are
            // logged.
            if(aD == null)
            {
                return;
            }

            Trace("Signal Level Low: " + aD.SignalLevelLow + " High: " + aD.SignalLevelHigh);
            Trace("Parameter Level Low: " + aD.ParameterLevelLow + " High: " + aD.ParameterLevelHigh);
        }
    }
}

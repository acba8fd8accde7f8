/*
 * Supplies the space heating storage hooks for AnalogInputsBase and decides where Next leads after
 * the analog input step. Device ID, signal type and the two chart points all go into the setup
 * helper's space heating fields. Next traces them, then moves to DHW, to other, or saves the
 * configuration when neither remains.
 */
using System;
using SelteTec.Classes.EZSetup;
using SelteTec.Contracts.EZSetup;
using SelteTec.Data.JsonObjects.EZSetup.Base;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.UI.TemperatureXYChart;
using Xamarin.Forms;

namespace SelteTec.Pages.EZSetup
{
    /// <summary>
    /// Analog input page reached on the remote setpoint path. These overrides record the choices in
    /// the helper.
    /// </summary>
    public class SpaceHeatingAnalogInputPage : AnalogInputsBase
    {
        public SpaceHeatingAnalogInputPage() : base("Space Heating Analog Input Page")
        {
            SetPageID("ezd_31121", true);
        }

        protected override void SaveInputDevice(JsonEZSetupAnalogInputDevice device) {
            user.eZSetupHelper.SetSpaceHeatingInputDeviceID(device.id);
        }

        protected override void SaveSignalType(AnalogInputSignalType signalType)
        { 
            user.eZSetupHelper.SetSpaceHeatingAnalogSignalType(signalType);
        }

        protected override void SaveGraphPointValues(XYChartPoint point1, XYChartPoint point2)
        {
            // Passes both X values, then both Y values: points (2, 20) and (10, 80) become (2, 10,
            // 20, 80), so swapping point1 and point2 reverses each pair.
            user.eZSetupHelper.SetSpaceHeatingAnalogInputData(point1.X, point2.X, point1.Y, point2.Y);
        }

        protected override void OnNextButtonPressed()
        {
            TraceEZData();

            if (user.eZSetupHelper.DomesticHotWaterSelected())
            {
                Navigation.PushAsync(new DHWOperationModePage());
            }
            else if (user.eZSetupHelper.OtherSelected())
            {
                Navigation.PushAsync(new OtherOperationModePage());
            }
            else
            {
                SaveEZConfigDataToUnit();
            }
        }

        private void TraceEZData() {
            Trace("Input Device: " + user.eZSetupHelper.spaceHeatingInputDeviceID);
            Trace("Signal Type: " + user.eZSetupHelper.spaceHeatingAnalogSignalType);

            AnalogInputData data = user.eZSetupHelper.spaceHeatingAnalogInputData;
            // Null means no graph values were saved yet; the device and signal type are still
            // traced above.
            if (data == null) {
                return;
            }
            Trace("Signal Level Low: " + data.SignalLevelLow + " High: " + data.SignalLevelHigh );
            Trace("Parameter Level Low: " + data.ParameterLevelLow + " High: " + data.ParameterLevelHigh);
        }
    }
}

/*
 * Remote fire rate counterpart of the space heating analog input page. The same AnalogInputsBase
 * hooks write device ID, signal type and chart points into the same space heating fields of the
 * setup helper, so whichever page runs last owns those values. It is pushed from
 * SpaceHeatingRFRSignalTypePage when Analog is chosen, and Next continues to DHW, to other, or
 * saves the configuration.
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
    public class SpaceHeatingRFRAnalogInputPage : AnalogInputsBase
    {
        public SpaceHeatingRFRAnalogInputPage() : base("Space Heating Remote Fire RateAnalog Input Page")
        {
            SetPageID("ez_3141", true);
        }

        protected override void SaveInputDevice(JsonEZSetupAnalogInputDevice device)
        {
            user.eZSetupHelper.SetSpaceHeatingInputDeviceID(device.id);
        }

        protected override void SaveSignalType(AnalogInputSignalType signalType)
        {
            user.eZSetupHelper.SetSpaceHeatingAnalogSignalType(signalType);
        }

        protected override void SaveGraphPointValues(XYChartPoint point1, XYChartPoint point2)
        {
            // Both X values come first, then both Y values, so the helper receives (point1.X,
            // point2.X, point1.Y, point2.Y).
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
            } else
            {
                SaveEZConfigDataToUnit();
            }
        }

        private void TraceEZData()
        {
            Trace("Input Device: " + user.eZSetupHelper.spaceHeatingInputDeviceID);
            Trace("Signal Type: " + user.eZSetupHelper.spaceHeatingAnalogSignalType);

            AnalogInputData data = user.eZSetupHelper.spaceHeatingAnalogInputData;
            // Without saved chart data, only the device and signal type lines are traced.
            if (data == null)
            {
                return;
            }
            Trace("Signal Level Low: " + data.SignalLevelLow + " High: " + data.SignalLevelHigh);
            Trace("Parameter Level Low: " + data.ParameterLevelLow + " High: " + data.ParameterLevelHigh);
        }
    }
}

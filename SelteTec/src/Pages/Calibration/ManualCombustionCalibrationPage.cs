/*
 * Combustion calibration page bound to page ID ca_211, with false passed to SetPageID; layout and
 * JSON handling come from CombustionCalibrationBasePage.
 */
using SelteTec.Pages.Calibration.Base;

namespace SelteTec.Pages.Calibration
{
    public class ManualCombustionCalibrationPage : CombustionCalibrationBasePage
    {
        public ManualCombustionCalibrationPage() : base("Manual Combustion Calibration")
        {
            SetPageID("ca_211", false);
        }
    }
}

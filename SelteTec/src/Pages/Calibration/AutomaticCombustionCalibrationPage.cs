/*
 * Combustion calibration page bound to page ID ca_111; all JSON handling and layout come from
 * CombustionCalibrationBasePage.
 */
using SelteTec.Pages.Calibration.Base;

namespace SelteTec.Pages.Calibration
{
    public class AutomaticCombustionCalibrationPage : CombustionCalibrationBasePage
    {
        public AutomaticCombustionCalibrationPage() : base("Automatic Combustion Calibration")
        {
            SetPageID("ca_111", true);
        }
    }
}

/*
 * Calibration root page that only sets its title and shows a placeholder view made by
 * TestPlaceholder.
 */
using Xamarin.Forms;

namespace SelteTec.Pages.Calibration
{
    public class CalibrationRootPage : BasePage
    {

        // Constructor
        public CalibrationRootPage() : base("Calibration Root")
        {
            Title = "Calibration";
            Content = TestPlaceholder("Calibration Placeholder");
        }
    }
}

/*
 * Page titled "Unit Status Root" that turns on bottom navigation, registers page ID us_0 and
 * writes a trace message when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using SelteTec.Pages.UnitStatus.Base;

namespace SelteTec.Pages.UnitStatus
{
    public class UnitStatusRootPage : UnitStatusBasePage
    {
        public UnitStatusRootPage() : base("Unit Status Root")
        {
            canShowBottomNavigation = true;
            SetPageID("us_0");
            Trace("UNIT ONE");
        }
    }
}

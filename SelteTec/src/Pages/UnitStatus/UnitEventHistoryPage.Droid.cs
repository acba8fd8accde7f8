/*
 * Unit-level event history list: isPlantOverviewPage stays false, so rows remain selectable and
 * open event details, and the page ID is us_12.
 */
using SelteTec.Pages.UnitStatus.Base;
using Newtonsoft.Json;
using SelteTec.Data.JsonObjects.UnitStatus;
using Xamarin.Forms;
using SelteTec.UI.Factories;

using SelteTec.Structs;

namespace SelteTec.Pages.UnitStatus
{
    public class UnitEventHistoryPage : EventHistoryListBase
    {

        public UnitEventHistoryPage() : base("Unit Event History")
        {
            isPlantOverviewPage = false;
            SetPageID("us_12");
        }
    }
}

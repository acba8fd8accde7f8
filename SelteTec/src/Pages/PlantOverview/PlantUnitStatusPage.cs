/*
 * The unit status page. Its page id is "po_1", with the device item id appended for test units, so
 * "3" gives "po_1_3". Test units also get the test events list. Bottom navigation is off, and the
 * unit model is requested from the JSON.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.Pages.UnitStatus;
using SelteTec.Data.JsonObjects;
using SelteTec.UI.UnitStatus;
using SelteTec.Pages.UnitStatus.Base;

namespace SelteTec.Pages.PlantOverview {
    public class PlantUnitStatusPage : UnitStatusBasePage {

        public PlantUnitStatusPage(string deviceItemID) : base("Unit Status Root") {
            canShowBottomNavigation = false;
            needsUnitModelFromJSON = true;

			string pageID = "po_1";
            if (user.currentUnit.IsTestUnit())
            {
                pageID = $"{pageID}_{deviceItemID}";
                showTestEventsListView = true;
            }
            SetPageID(pageID, false);
            SetDeviceItemID(deviceItemID);
        }
    }
}

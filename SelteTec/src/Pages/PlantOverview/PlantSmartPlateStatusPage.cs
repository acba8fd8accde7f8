/*
 * The smart plate status page. Its page id is "po_50", and for a test unit the device item id is
 * appended, so device "7" gives "po_50_7". Bottom navigation is turned off and the page is flagged
 * as a smart plate.
 */
using Xamarin.Forms;
using SelteTec.Pages.UnitStatus.Base;
using SelteTec.Data.JsonObjects;
using SelteTec.UI.UnitStatus;

namespace SelteTec.Pages.PlantOverview
{
	public class PlantSmartPlateStatusPage : UnitStatusBasePage
    {
		public PlantSmartPlateStatusPage(string deviceItemID) : base("Smart Plate Status Root")
        {
            canShowBottomNavigation = false;
			isSmartPlate = true;

			string pageID = "po_50";
			if (user.currentUnit.IsTestUnit()) {
				pageID = $"{pageID}_{deviceItemID}";
			}
			SetPageID(pageID, false);
			SetDeviceItemID(deviceItemID);
        }
    }
}

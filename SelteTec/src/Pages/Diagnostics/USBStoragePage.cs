/*
 * Defines a data list page registered with ID "di_65" that also turns page data refresh on.
 */
using SelteTec.Data.JsonObjects;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace SelteTec.Pages.Diagnostics
{

    public class USBStoragePage : BaseDataListPage
    {
        public USBStoragePage() : base("USB Storage Communication Page")
        {
            SetPageID("di_65", true);

            pageDataShouldRefresh = true;
        } 
    }

}

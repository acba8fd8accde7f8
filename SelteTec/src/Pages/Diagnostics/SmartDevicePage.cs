/*
 * Defines a data list page registered with ID "di_64"; all list behavior comes from
 * BaseDataListPage.
 */
using SelteTec.Data.JsonObjects;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace SelteTec.Pages.Diagnostics
{

    public class SmartDevicePage : BaseDataListPage
    {
        public SmartDevicePage() : base("Smart Device Communication Page")
        {
            SetPageID("di_64", true);
        } 
    }

}

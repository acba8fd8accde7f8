/*
 * Defines a data list page registered with ID "di_53"; its content comes from BaseDataListPage.
 */
using SelteTec.Data.JsonObjects;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace SelteTec.Pages.Diagnostics
{

    public class VersionInformationPage : BaseDataListPage
    {
        public VersionInformationPage() : base("Version Information Page")
        {
            SetPageID("di_53", true);
        } 
    }

}

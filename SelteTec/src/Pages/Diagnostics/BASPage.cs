/*
 * A data list page for BAS communication, with ID di_62 and data refresh switched on.
 */
using SelteTec.Constants;

namespace SelteTec.Pages.Diagnostics
{
    public class BASPage : BaseDataListPage
    {
        public BASPage() : base("BAS Communication Page")
        {
            SetPageID("di_62", true);
            pageDataShouldRefresh = true;
        }
    }
}

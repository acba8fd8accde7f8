/*
 * Adds nothing to MasterDetailPage; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class CustomMasterDetailsPage : MasterDetailPage
    {
        public CustomMasterDetailsPage() : base()
        {
        }
    }
}

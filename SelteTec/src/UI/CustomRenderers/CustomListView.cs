/*
 * Adds nothing to ListView; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class CustomListView : ListView
    {
        public CustomListView() : base()
        {
        }
    }
}

/*
 * Routing effect that Xamarin.Forms resolves to the platform effect registered under its ID.
 */
using Xamarin.Forms;

namespace SelteTec.UI.Effects
{
    public class ListViewNoScrolling : RoutingEffect
    {
        public ListViewNoScrolling() : base("SelteTecEffects.ListViewNoScrolling")
        {
        }
    }
}

/*
 * NavigationPage subtype that only passes its root page to the base constructor.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {

        }
    }
}

/*
 * Adds nothing to ScrollView; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace SelteTec.UI.CustomRenderers
{
    public class ScrollViewNoBars : ScrollView
    {
        public ScrollViewNoBars() : base()
        {
        }
    }
}

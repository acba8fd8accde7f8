/*
 * Defines a page that only passes its title to BasePage and paints its background red, adding no
 * content of its own.
 */
using Xamarin.Forms;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.Pages.UnitStatus;
using SelteTec.Structs;
using SelteTec.UI.Factories.RadioSelection;

namespace SelteTec.Pages
{
    public class BlankTestPage : BasePage
    {
        public BlankTestPage() : base("Blank Test Page")
        {
            BackgroundColor = Color.Red;
            
        }



    }
}

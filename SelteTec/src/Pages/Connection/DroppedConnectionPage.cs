/*
 * Defines a page titled "Dropped Connection" with no content of its own; all layout and behavior
 * come from BasePage.
 */
using Xamarin.Forms;
using SelteTec.Contracts;
using SelteTec.Structs;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using Newtonsoft.Json;

namespace SelteTec.Pages.Connection
{
	public class DroppedConnectionPage : BasePage
    {
        public DroppedConnectionPage() : base("Dropped Connection")
        {
         
        }
	}
}

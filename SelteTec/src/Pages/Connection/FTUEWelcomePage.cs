/*
 * Defines a page titled "FTUE Welcome" with an empty constructor body; its layout and behavior
 * come entirely from BasePage.
 */
using Xamarin.Forms;
using SelteTec.Contracts;
using SelteTec.Structs;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using Newtonsoft.Json;
using SelteTec.UI.CustomRenderers;

namespace SelteTec.Pages.Connection
{
	public class FTUEWelcomePage : BasePage
    {
        public FTUEWelcomePage() : base("FTUE Welcome")
        {
           
        }
	}
}

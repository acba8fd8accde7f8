/*
 * Defines a page titled "FTUE Instructions" with an empty constructor body, so all of its layout
 * and behavior come from BasePage.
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
	public class FTUEInstructionsPage : BasePage
    {
        public FTUEInstructionsPage() : base("FTUE Instructions")
        {
           
        }
	}
}

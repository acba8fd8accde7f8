/*
 * Defines a page titled "Event Details" that registers page ID us_121 when constructed and adds
 * nothing else to BasePage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.Styles;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.UnitStatus.Base
{
    public class EventDetailsBasePage : BasePage
    {
        public EventDetailsBasePage() : base("Event Details")
        {
            SetPageID("us_121");
        }
    }   
}

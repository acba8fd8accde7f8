/*
 * A fixed menu with two links, to RelaysPage and AnalogOutputsPage, titled from the page terms.
 * Every time the page appears it also starts a one-second timer. That timer keeps running while
 * the page is attached and on stage, and does nothing else.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Structs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.Pages.Diagnostics
{
    public class AnalogOutputsRelaysMenu : BaseNavigationPage
    {
        public AnalogOutputsRelaysMenu() : base("Analog Outputs and Relays Menu")
        {
            SetPageID("di_3", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonCustomPage page = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(page);

            //No dynamic links for this page
            Dictionary<string, Type> pageNameClassDictionary = new Dictionary<string, Type>
            {
                { GetTerm("rel"), typeof(RelaysPage) },
                { GetTerm("ao"), typeof(AnalogOutputsPage) }
            };

            List<NavLink> links = StaticNavLinkList(pageNameClassDictionary);
            drawNavigation(links);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Device.StartTimer calls testLoop once a second for as long as it returns true. Each
            // OnAppearing starts one more such timer.
            Device.StartTimer(TimeSpan.FromSeconds(1), testLoop);
        }

        bool testLoop()
        {
            // Returning false ends the timer once the page has no parent or is no longer on stage.
            if (Parent == null || !isOnStage)
            {
                return false;
            }

            return true;
        }
    }
}

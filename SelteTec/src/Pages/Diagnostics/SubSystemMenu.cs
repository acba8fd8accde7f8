/*
 * Builds a static menu linking to AirFuelValveStepperMotorPage, BlowerPage and IgnitionPage. The
 * titles are looked up as terms after page JSON arrives and configures the base.
 */
using System;
using Xamarin.Forms;
using SelteTec.Styles;
using System.Collections.Generic;
using SelteTec.Structs;
using SelteTec.Constants;
using Newtonsoft.Json;
using SelteTec.UI.Factories;
using SelteTec.Data.JsonObjects;

namespace SelteTec.Pages.Diagnostics
{
    public class SubSystemMenu : BaseNavigationPage
    {
        public SubSystemMenu() : base("Sub System Menu")
        {
            SetPageID("di_4", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var json = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(json);

            // Term texts are the dictionary keys, so two terms with the same text would throw
            // ArgumentException.
            var pairs = new Dictionary<string, Type>
            {
                { GetTerm("asm"), typeof(AirFuelValveStepperMotorPage) },
                { GetTerm("bl"), typeof(BlowerPage) },
                { GetTerm("ign"), typeof(IgnitionPage) }
            };

            var navLinks = StaticNavLinkList(pairs);

            drawNavigation(navLinks);

        }
    }
}

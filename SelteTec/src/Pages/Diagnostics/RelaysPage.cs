/*
 * Shows a relay control list that refreshes from construction. Each received JSON is read twice:
 * once as a custom page for base configuration, and once as a relays page whose cl items become a
 * control list that replaces the page content.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.Diagnostics;

namespace SelteTec.Pages.Diagnostics
{
	public class RelaysPage : BasePage
    {
        public RelaysPage() : base("Relays Page")
        {
            
            SetPageID("di_31", true);

            // Refresh is on from the start with a rate of 5.0.
            pageDataShouldRefresh = true;
            dataRefreshRate = 5.0;
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var json = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(json);

            var relaysJson = JsonConvert.DeserializeObject<JsonRelaysPage>(jsonString);
           
            var relaysList = new List<JObject>();
            // Each cl item is cast to JObject; an item that is not a JSON object throws
            // InvalidCastException.
            foreach (JObject item in relaysJson.cl)
            {
                relaysList.Add(item);
            }

            var relaysStackView = ListFactory.ControlList(relaysList);


            Content = GetMainScrollViewWithJson(relaysJson, relaysStackView);
        }
    }
}

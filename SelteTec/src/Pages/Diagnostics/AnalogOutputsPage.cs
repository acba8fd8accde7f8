/*
 * Lists the unit's analog outputs as navigation links. The base page settings are applied first.
 * The same JSON string is then read again as JsonAnalogOutputsPage, and each item in its l list
 * becomes a static link to AnalogOutputDetailsPage, carrying the item's did as the device item ID.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.Diagnostics;
using SelteTec.Structs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelteTec.Pages.Diagnostics
{
    public class AnalogOutputsPage : BaseNavigationPage
    {
        public AnalogOutputsPage() : base("Relays Page")
        {
            SetPageID("di_32", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonCustomPage page = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(page);
            // Any exception while reading the list or drawing the links is caught and only traced.
            // If l is missing, for instance, the foreach throws, and no links are drawn even
            // though the base settings are already applied.
            try
            {
                JsonAnalogOutputsPage analogOutputs = JsonConvert.DeserializeObject<JsonAnalogOutputsPage>(jsonString);
                List<NavLink> links = new List<NavLink>();

                foreach (JsonAnalogOutputItem item in analogOutputs.l)
                {
                    // Links appear in the same order as the items in l.
                    links.Add(new NavLink
                    {
                        Title = item.t,
                        DeviceItemID = item.did,
                        LinkType = NavLinkType.Static,
                        PageClass = typeof(AnalogOutputDetailsPage)
                    });
                }

                drawNavigation(links);
            }
            catch
            {
                Trace("Couldn't Parse JSON");
            }
        }
    }
}

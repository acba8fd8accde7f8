/*
 * A fixed communications menu with five static links: IPNetworkPage, BASPage, OnAERPage,
 * SmartDevicePage and USBStoragePage. Their titles come from the page terms. Apart from the base
 * page settings, nothing in the JSON changes the links.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Structs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelteTec.Pages.Diagnostics
{
    public class CommunicationsMenuPage : BaseNavigationPage
    {
        public CommunicationsMenuPage() : base("Communications Menu")
        {
            SetPageID("di_6", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonCustomPage page = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(page);

            // The list is built by hand, so the links keep this order, and equal titles cause no
            // error.
            List<NavLink> links = new List<NavLink> {
                new NavLink {
                    Title = GetTerm("ipn"),
                    LinkType = NavLinkType.Static,
                    PageClass = typeof(IPNetworkPage)
                },
                new NavLink {
                    Title = GetTerm("bas"),
                    LinkType = NavLinkType.Static,
                    PageClass = typeof(BASPage)
                },
                new NavLink {
                    Title = GetTerm("oa"),
                    LinkType = NavLinkType.Static,
                    PageClass = typeof(OnAERPage)
                },
                new NavLink {
                    Title = GetTerm("sd"),
                    LinkType = NavLinkType.Static,
                    PageClass = typeof(SmartDevicePage)
                },
                new NavLink {
                    Title = GetTerm("usb"),
                    LinkType = NavLinkType.Static,
                    PageClass = typeof(USBStoragePage)
                }
            };

            drawNavigation(links);
        }
    }
}

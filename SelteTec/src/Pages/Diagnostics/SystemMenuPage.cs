/*
 * Builds a static menu once page JSON configures the base. It always links to PreStartUpPage and
 * VersionInformationPage, and adds ProgrammedAutoRunPage only when the page's terms provide its
 * label.
 */
using System.Collections.Generic;
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Structs;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace SelteTec.Pages.Diagnostics
{
    public class SystemMenuPage : BaseNavigationPage
    {
        public SystemMenuPage() : base("System Menu")
        {
            SetPageID("di_5", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var json = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(json);

            var links = new List<NavLink>();
            // The programmed auto run link is added first and only when the terms have a "par"
            // label for this page; the other two links always follow in this order.
            if (terms.HasLabelTextForPage(pageID, "par"))
            {
                links.Add(new NavLink
                {
                    Title = GetTerm("par"),
                    LinkType = NavLinkType.Static,
                    PageClass = typeof(ProgrammedAutoRunPage)
                });
            }
    
            links.Add(new NavLink
            {
                Title = GetTerm("psu"),
                LinkType = NavLinkType.Static,
                PageClass = typeof(PreStartUpPage)
            });

            links.Add(new NavLink
            {
                Title = GetTerm("vi"),
                LinkType = NavLinkType.Static,
                PageClass = typeof(VersionInformationPage)
            });

            drawNavigation(links);

        }
    }
}

/*
 * Builds the Advanced Setup menu page. The constructor sets the title and passes five links to
 * drawNavigation from the base class. Every link is a dynamic link with page ID "test_03", so all
 * five entries open the same dynamic page.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using SelteTec.Constants;
using SelteTec.Structs;

namespace SelteTec.Pages.AdvancedSetup
{
    public class AdvancedSetupRootPage : BaseNavigationPage
    {
        // Constructor
        public AdvancedSetupRootPage() : base("Advanced Setup Root")
        {
            Title = "Advanced Setup";

            List<NavLink> advancedSetupLinks = new List<NavLink>{
                new NavLink { Title = "Unit", LinkType = NavLinkType.Dynamic, DynamicPageID = "test_03" },
                new NavLink { Title = "WHM or BST Cascade", LinkType = NavLinkType.Dynamic, DynamicPageID = "test_03" },
                new NavLink { Title = "Comm & Network", LinkType = NavLinkType.Dynamic, DynamicPageID = "test_03" },
                new NavLink { Title = "Ancillary Device", LinkType = NavLinkType.Dynamic, DynamicPageID = "test_03" },
                new NavLink { Title = "Performance", LinkType = NavLinkType.Dynamic, DynamicPageID = "test_03" }
            };
            drawNavigation(advancedSetupLinks);
        }

        /// <summary>
        /// Adds nothing to the base behaviour; it only forwards to base.OnAppearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}

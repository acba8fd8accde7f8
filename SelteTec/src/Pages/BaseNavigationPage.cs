/*
 * Turns navigation links into a selectable list and opens the chosen page. Links come either from
 * a title-to-type dictionary (static) or from JSON groups (dynamic). On selection, a static link
 * creates its page type and a dynamic one creates a DynamicPage with its page ID. The page is then
 * shown modally or pushed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;

using SelteTec.Data.JsonObjects;
using SelteTec.Structs;
using SelteTec.Constants;
using SelteTec.UI;
using SelteTec.UI.Factories;
using SelteTec.Services;

namespace SelteTec.Pages
{
    public class BaseNavigationPage : BasePage
    {
		public BaseNavigationPage(string pageName) : base(pageName)
		{
        }

        /// <summary>
        /// Replaces the whole page content with the new list, wiring selection to
        /// OnNavigationItemSelected.
        /// </summary>
        public void drawNavigation(List<NavLink> navLinks)
        {
            var nav = ListFactory.NavigationList(navLinks, OnNavigationItemSelected);
          
            var container = new StackLayout();
            container.Children.Add(nav);

            Content = GetMainScrollView(container);
        }

        /// <summary>
        /// Selected items must be ListViewNavLink values, or the unboxing cast throws. A null
        /// selection, such as the one left by clearing below, returns at once.
        /// </summary>
        private void OnNavigationItemSelected(object sender, EventArgs args)
        {
            var list = sender as ListView;
            if (list.SelectedItem == null)
                return;
            
            var listItem = ((ListViewNavLink)list.SelectedItem);
            
            BasePage page;
            if (listItem.LinkType == NavLinkType.Static)
            {
                Trace("selected hard-coded link: " + listItem.PageClass);

				// PageClass needs a parameterless constructor. The device item ID is passed on
				// only when one is set.
				page = Activator.CreateInstance(listItem.PageClass) as BasePage;
                if (listItem.DeviceItemID != null)
                {
                    page.SetDeviceItemID(listItem.DeviceItemID);
                }
            }
            else
            {
                Trace("selected dynamic link: " + listItem.PageClass);

                page = new DynamicPage();
                page.SetPageID(listItem.DynamicPageID);
            }

			// Clearing the selection lets the same row be chosen again later.
			list.SelectedItem = null;

            if (listItem.OpenModally)
            {
				RootPage.Instance.DisplayModalPage(page);
            }
            else
            {
				Navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// Each entry becomes one static link titled by its key. Order follows the dictionary's
        /// enumeration, and flags such as OpenModally stay false.
        /// </summary>
        protected List<NavLink> StaticNavLinkList(Dictionary<string, Type> linkDictionary)
        {
            var links = new List<NavLink>();

            foreach (var item in linkDictionary)
            {
                var link = new NavLink()
                {
                    Title = item.Key,
                    LinkType = NavLinkType.Static,
                    PageClass = item.Value
                };

                links.Add(link);
            }

            return links;
        }

		/// <summary>
		/// Flattens every group's items into one list of dynamic links, with t as the title and pid
		/// as the page ID. Any exception is caught, and the links gathered so far are returned. If
		/// the second group's l is null, only the first group's links come back. Unparsable JSON
		/// gives an empty list.
		/// </summary>
		protected List<NavLink> NavLinksWithJsonString(string jsonString)
        {
			var navList = new List<NavLink>();

			try
			{
	            var pageObject = JsonConvert.DeserializeObject<JsonNavigationPage>(jsonString);


				foreach (var group in pageObject.ng)
	            {

					foreach (var item in group.l)
	                {
						var navLink = new NavLink()
						{
							Title = item.t,
							LinkType = NavLinkType.Dynamic,
							DynamicPageID = item.pid
						};

						navList.Add(navLink);
	                }
	            }
			}
			catch
			{

			}

			return navList;
        }
    }
}

/*
 * Turns navigation JSON into dynamic links. Every item of every group becomes one NavLink whose
 * DynamicPageID is the item's pid, and the flattened list goes to drawNavigation. Group boundaries
 * are dropped, so the links follow group order, then item order.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Structs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelteTec.Pages.AdvancedSetup
{
	public class JsonTestNavigationPage : BaseNavigationPage
	{
		public JsonTestNavigationPage() : base("JSON Navigation Test")
		{

			SetPageID("test_02");
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonNavigationPage json = JsonConvert.DeserializeObject<JsonNavigationPage>(jsonString);
			ConfigureWithBaseJson(json);

			var links = new List<NavLink>();

			foreach (JsonNavGroup g in json.ng)
			{
				foreach (JsonNavItem i in g.l)
				{
					links.Add(new NavLink() { Title = i.t, LinkType = NavLinkType.Dynamic, DynamicPageID = i.pid });
				}
			}

			drawNavigation(links);
		}
	}
}

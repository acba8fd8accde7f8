/*
 * Builds a list page from one JSON string, parsed twice. The first parse, as the shared page
 * shape, configures the base page. The second, as the list shape, turns its l entries into a stack
 * layout, which is wrapped in the page's main scroll view.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Newtonsoft.Json;

using SelteTec.Data.JsonObjects;
using SelteTec.UI;
using SelteTec.UI.Factories;
using SelteTec.Services;

namespace SelteTec.Pages
{
    public class BaseDataListPage : BasePage
    {
		public BaseDataListPage(string pageName) : base(pageName)
		{
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
            var rootObject = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(rootObject);
            
            var dataListObject = JsonConvert.DeserializeObject<JsonDataListPage>(jsonString);
            // A null l list throws.
            StackLayout dataList = ListFactory.DataList(dataListObject.l);
            Content = GetMainScrollViewWithJson(dataListObject, dataList);
		}
    }
}

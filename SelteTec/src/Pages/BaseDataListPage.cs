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
            // The same JSON is parsed twice: once for the common page fields and once for the
            // data-list entries.
            var rootObject = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
            ConfigureWithBaseJson(rootObject);
            
            var dataListObject = JsonConvert.DeserializeObject<JsonDataListPage>(jsonString);
            var valuesDict = new Dictionary<string, string>();

            foreach (var item in dataListObject.l)
            {
                // An item whose title repeats an earlier one is skipped, and a null title is stored
                // as an empty one. A null l list throws in the foreach.
                string title = item.t ?? "";
                if (!valuesDict.ContainsKey(title))
                    valuesDict.Add(title, item.v);
            }

            StackLayout dataList = ListFactory.DataList(valuesDict);
            Content = GetMainScrollViewWithJson(dataListObject, dataList);
		}
    }
}

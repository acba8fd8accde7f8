/*
 * Shows runtime statistics as a colored hex icon, followed by one label-value cell for each entry
 * in the page JSON's skv data, with a divider after each cell.
 */
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using System;

namespace SelteTec.Pages.UnitStatus
{
    public class RuntimeStatisicsPage : BasePage
    {
        public RuntimeStatisicsPage() : base("Runtime Statistics Page")
        {
            SetPageID("us_11");
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var jsonData = JsonConvert.DeserializeObject<JsonRuntimeStatisticsPage>(jsonString);
            ConfigureWithBaseJson(jsonData);

            // Without skv the method returns before setting Content, so the page draws nothing
            // here.
            if (jsonData.skv == null)
                return;

            var root = new StackLayout() { Spacing = 0 };

            var hexImage = new Image() { Source = "icon_hex_runtime_stats_green.png" };
            hexImage.Margin = new Thickness(0, 45, 0, 30);

            // ic is compared case-insensitively: red and yellow pick their matching icons, and any
            // other value, or none, keeps the green one.
            if (jsonData.ic != null)
            {
                var colorString = jsonData.ic.ToLower();
                if (colorString == "red")
                    hexImage.Source = "icon_hex_runtime_stats_red.png";
                else if (colorString == "yellow")
                    hexImage.Source = "icon_hex_runtime_stats_yellow.png";
            }

            root.Children.Add(hexImage);
            root.Children.Add(CellFactory.CellDivider());

            var dictionary = new KeyValueStore(jsonData.skv);

            // Each entry becomes a data cell followed by a divider, so dividers appear both above
            // and below every cell.
            foreach (KeyValuePair<string, string> kvp in dictionary.dictionary)
            {
                var cell = CellFactory.DataCell(kvp.Key, kvp.Value);
                root.Children.Add(cell);
                root.Children.Add(CellFactory.CellDivider());
            }

            Content = GetMainScrollViewWithJson(jsonData, root);
        }
    }
}

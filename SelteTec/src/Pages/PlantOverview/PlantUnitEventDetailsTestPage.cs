/*
 * Shows an EventDetailsView for the given JSON and test unit, placed at the top of a filling stack
 * with a 30-unit top margin. The page title is json.fc converted to text. Everything is built in
 * the constructor.
 */
using Xamarin.Forms;
using SelteTec.Data.JsonObjects;
using SelteTec.UI.UnitStatus;
using SelteTec.Classes;
using SelteTec.Pages.UnitStatus.Base;
using SelteTec.UI.Factories;

namespace SelteTec.Pages.PlantOverview
{
    public class PlantUnitEventDetailsTestPage : BasePage
    {
		public PlantUnitEventDetailsTestPage(JsonViewEventDetailsView json, Unit testUnit) : base("Plant Unit Event Details Test Page")
		{
			Title = json.fc.ToString();

			// Content
			EventDetailsView tView = new EventDetailsView(json, testUnit);
			tView.VerticalOptions = LayoutOptions.Start;
			tView.Margin = new Thickness(0, 30, 0, 0);

			StackLayout stack = new StackLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stack.Children.Add(tView);
			Content = stack;
		}
    }
}
